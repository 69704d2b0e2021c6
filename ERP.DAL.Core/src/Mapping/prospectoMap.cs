/*
 * Maps prospect entities onto the SQL Server table crm.prospecto for EF Core, fixing each column's
 * type, length and nullability and five relationships. The id is never generated, because it is
 * also the foreign key to crmentidad, so each prospect shares its key with one crmentidad row
 * whose id must be set before saving. The links to campana, ciudad, estadocontacto and
 * origencontacto use nullable keys and may be left empty.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class prospectoMap : IEntityTypeConfiguration<ERP.Entities.prospecto>
    {
        public void Configure(EntityTypeBuilder<ERP.Entities.prospecto> builder)
        {
            // Primary Key
            builder.ToTable("prospecto", schema: "crm");
            // id is marked ValueGeneratedNever, so EF sends whatever value the entity holds. An id
            // left at 0 is inserted as 0 rather than replaced with a new number.
            builder.HasKey(x => x.id).HasName("PK_prospecto").IsClustered();

            // Columns
            builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().ValueGeneratedNever();
            builder.Property(x => x.saludo).HasColumnName(@"saludo").HasColumnType("nvarchar(15)").IsRequired(false).HasMaxLength(15);
            // Of the name parts, only nombre1 and apellido1 are required. nombre2 and apellido2
            // may be null.
            builder.Property(x => x.nombre1).HasColumnName(@"nombre1").HasColumnType("nvarchar(20)").IsRequired().HasMaxLength(20);
            builder.Property(x => x.nombre2).HasColumnName(@"nombre2").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            builder.Property(x => x.apellido1).HasColumnName(@"apellido1").HasColumnType("nvarchar(20)").IsRequired().HasMaxLength(20);
            builder.Property(x => x.apellido2).HasColumnName(@"apellido2").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            // ValueGeneratedOnAddOrUpdate makes EF leave nombrecompleto out of inserts and updates
            // and read it back from the database afterwards. Its 83-character limit equals the
            // four 20-character name columns plus three.
            builder.Property(x => x.nombrecompleto).HasColumnName(@"nombrecompleto").HasColumnType("nvarchar(83)").IsRequired(false).HasMaxLength(83).ValueGeneratedOnAddOrUpdate();
            builder.Property(x => x.telefono).HasColumnName(@"telefono").HasColumnType("nvarchar(22)").IsRequired(false).HasMaxLength(22);
            builder.Property(x => x.movil).HasColumnName(@"movil").HasColumnType("nvarchar(22)").IsRequired(false).HasMaxLength(22);
            builder.Property(x => x.email).HasColumnName(@"email").HasColumnType("nvarchar(50)").IsRequired(false).HasMaxLength(50);
            builder.Property(x => x.direccion).HasColumnName(@"direccion").HasColumnType("nvarchar(60)").IsRequired(false).HasMaxLength(60);
            builder.Property(x => x.direccion2).HasColumnName(@"direccion2").HasColumnType("nvarchar(60)").IsRequired(false).HasMaxLength(60);
            builder.Property(x => x.int_torr_bloq).HasColumnName(@"int_torr_bloq").HasColumnType("nvarchar(5)").IsRequired(false).HasMaxLength(5);
            builder.Property(x => x.casa_apart).HasColumnName(@"casa_apart").HasColumnType("nvarchar(5)").IsRequired(false).HasMaxLength(5);
            builder.Property(x => x.edificio_conjunto).HasColumnName(@"edificio_conjunto").HasColumnType("nvarchar(60)").IsRequired(false).HasMaxLength(60);
            builder.Property(x => x.comollegar).HasColumnName(@"comollegar").HasColumnType("nvarchar(250)").IsRequired(false).HasMaxLength(250);
            builder.Property(x => x.comollegar2).HasColumnName(@"comollegar2").HasColumnType("nvarchar(250)").IsRequired(false).HasMaxLength(250);
            // ciudadID is an eight-character string, and its type must match the key of ciudad,
            // which the relationship below links through it.
            builder.Property(x => x.ciudadID).HasColumnName(@"ciudadID").HasColumnType("nvarchar(8)").IsRequired(false).HasMaxLength(8);
            builder.Property(x => x.origencontactoID).HasColumnName(@"origencontactoID").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.estadocontactoID).HasColumnName(@"estadocontactoID").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.referidopor).HasColumnName(@"referidopor").HasColumnType("nvarchar(150)").IsRequired(false).HasMaxLength(150);
            builder.Property(x => x.campanaID).HasColumnName(@"campanaID").HasColumnType("int").IsRequired(false);
            // nodeseado is required, so every prospect stores an explicit true or false.
            builder.Property(x => x.nodeseado).HasColumnName(@"nodeseado").HasColumnType("bit").IsRequired();
            // observac is nvarchar(max) with no HasMaxLength, so the model places no length limit
            // on it.
            builder.Property(x => x.observac).HasColumnName(@"observac").HasColumnType("nvarchar(max)").IsRequired(false);
            builder.Property(x => x.empresac).HasColumnName(@"empresac").HasColumnType("nvarchar(100)").IsRequired(false).HasMaxLength(100);

            // Relationships
            builder.HasOne(a => a.campana).WithMany(b => b.prospectos).HasForeignKey(c => c.campanaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_prospecto_campana");
            // With ClientSetNull, when a tracked city, campaign, status or origin is deleted, EF
            // sets the matching key on loaded prospects to null instead of having the database
            // cascade the delete.
            builder.HasOne(a => a.ciudad).WithMany(b => b.prospectos).HasForeignKey(c => c.ciudadID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_prospecto_ciudad");
            // The key of prospecto doubles as its foreign key to crmentidad, which makes this a
            // one-to-one link where each crmentidad has at most one prospecto.
            builder.HasOne(a => a.crmentidad).WithOne(b => b.prospecto).HasForeignKey<ERP.Entities.prospecto>(c => c.id).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_prospecto_crmentidad");
            builder.HasOne(a => a.estadocontacto).WithMany(b => b.prospectos).HasForeignKey(c => c.estadocontactoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_prospecto_estadocontacto");
            builder.HasOne(a => a.origencontacto).WithMany(b => b.prospectos).HasForeignKey(c => c.origencontactoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_prospecto_origencontacto");
        }
    }
}
