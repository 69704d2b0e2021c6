/*
 * Maps the crmentidad entity to crm.crmentidad. It has an identity key, a required type label, a
 * free-text description, audit dates and user ids, an owning company and an optional responsableID
 * reference. A row version column gives optimistic concurrency. Each int reference column is
 * paired with a navigation in the foreign-key block at the end.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    #region crmentidadMap

    /// <summary>
    /// Class that represents the table mapping in the database for the entity <see cref="crmentidad"/>.
    /// </summary>
    public class crmentidadMap : IEntityTypeConfiguration<crmentidad>
    {
        public void Configure(EntityTypeBuilder<crmentidad> builder)
        {
            builder.ToTable("crmentidad", "crm");
            builder.HasKey(x => x.id).IsClustered(true).HasName("PK_crmentidad");
            
            builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().UseIdentityColumn(1, 1).ValueGeneratedOnAdd();
            // Both audit timestamps are nullable, so a row with no creation or change record loads
            // them as null. The SQL datetime type stores no time-zone offset.
            builder.Property(x => x.logfechacreo).HasColumnName(@"logfechacreo").HasColumnType("datetime").IsRequired(false);
            builder.Property(x => x.logfechamodi).HasColumnName(@"logfechamodi").HasColumnType("datetime").IsRequired(false);
            builder.Property(x => x.logusucreoID).HasColumnName(@"logusucreoID").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.logusumodificoID).HasColumnName(@"logusumodificoID").HasColumnType("int").IsRequired(false);
            // Required and capped at 30 characters. The length goes into the schema and parameter
            // size, so longer text is rejected by the database rather than checked before saving.
            builder.Property(x => x.tipocrmentidad).HasColumnName(@"tipocrmentidad").HasColumnType("nvarchar(30)").IsRequired().HasMaxLength(30);
            builder.Property(x => x.descripcion).HasColumnName(@"descripcion").HasColumnType("nvarchar(max)").IsRequired(false);
            // SQL Server changes the row version on every write. EF Core puts its original value
            // in the WHERE clause of UPDATE and DELETE. Saving a row that another writer changed
            // first therefore affects zero rows and throws DbUpdateConcurrencyException.
            builder.Property(x => x.versionfila).HasColumnName(@"versionfila").HasColumnType("timestamp(8)").HasMaxLength(8).IsFixedLength().IsRequired().IsRowVersion();
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.responsableID).HasColumnName(@"responsableID").HasColumnType("int").IsRequired(false);

            // Foreign keys

            builder.HasOne(a => a.empresa).WithMany(b => b.crmentidades).HasForeignKey(c => c.empresaID).HasConstraintName("FK_crmentidad_empresa").OnDelete(DeleteBehavior.ClientSetNull); // FK_crmentidad_empresa
            // The creator, modifier and responsable relationships each map to a different inverse
            // collection. This keeps EF Core from treating the three foreign keys as one
            // relationship.
            builder.HasOne(a => a.logusucreo).WithMany(b => b.crmentidades_logusucreoID).HasForeignKey(c => c.logusucreoID).HasConstraintName("FK_crmentidad_usuariocreo").OnDelete(DeleteBehavior.ClientSetNull); // FK_crmentidad_usuariocreo
            builder.HasOne(a => a.logusumodifico).WithMany(b => b.crmentidades_logusumodificoID).HasForeignKey(c => c.logusumodificoID).HasConstraintName("FK_crmentidad_usuariomodi").OnDelete(DeleteBehavior.ClientSetNull); // FK_crmentidad_usuariomodi
            builder.HasOne(a => a.responsable).WithMany(b => b.crmentidades_responsableID).HasForeignKey(c => c.responsableID).HasConstraintName("FK_crmentidad_usuariorespon").OnDelete(DeleteBehavior.ClientSetNull); // FK_crmentidad_usuariorespon
        }
    }
    #endregion
}
