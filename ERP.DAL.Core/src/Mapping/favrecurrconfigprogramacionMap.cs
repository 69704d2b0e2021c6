/*
 * Maps the favrecurrconfigprogramacion entity onto the dbo table of the same name for Entity
 * Framework Core. It fixes each column's SQL type, length and nullability, and wires eight foreign
 * keys to their principals. Configure does all of this when the configuration is applied to a
 * model builder, and it keeps no state between calls. The relationships are declared only here,
 * from the dependent side, so the inverse collections on the principal entities get their mapping
 * from this method.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class favrecurrconfigprogramacionMap : IEntityTypeConfiguration<favrecurrconfigprogramacion>
    {
        public void Configure(EntityTypeBuilder<favrecurrconfigprogramacion> builder)
        {
            builder.ToTable("favrecurrconfigprogramacion", "dbo");
            // The clustered key has an explicit constraint name, so migrations and scripts that
            // refer to PK_favrecurrconfigprogramacion keep matching.
            builder.HasKey(x => x.id).HasName("PK_favrecurrconfigprogramacion").IsClustered();
                   
            // SQL Server generates id as an identity with seed 1 and step 1, so the first inserted
            // row gets 1 and the next gets 2; EF reads the generated value back into the entity
            // after SaveChanges.
            builder.Property(x => x.id)
                .HasColumnName(@"id")
                .HasColumnType("int")
                .IsRequired()
                .ValueGeneratedOnAdd()
                .UseIdentityColumn(1,1);
            builder.Property(x => x.activo)
                .HasColumnName(@"activo")
                .HasColumnType("bit")
                .IsRequired();
            // clienteID is the key of the tercero relationship declared at the end, not a column
            // named after that navigation, and it is capped at 20 characters.
            builder.Property(x => x.clienteID)
                .HasColumnName(@"clienteID")
                .HasColumnType("nvarchar(20)")
                .IsRequired()
                .HasMaxLength(20);
            builder.Property(x => x.condipagoID)
                .HasColumnName(@"condipagoID")
                .HasColumnType("nvarchar(4)")
                .IsRequired()
                .HasMaxLength(4);
            builder.Property(x => x.favrecurrplantillaID)
                .HasColumnName(@"favrecurrplantillaID")
                .HasColumnType("int")
                .IsRequired();
            builder.Property(x => x.tipoprogramacion)
                .HasColumnName(@"tipoprogramacion")
                .HasColumnType("int")
                .IsRequired();
            builder.Property(x => x.frecuencia)
                .HasColumnName(@"frecuencia")
                .HasColumnType("int")
                .IsRequired();
            builder.Property(x => x.cada)
                .HasColumnName(@"cada")
                .HasColumnType("int")
                .IsRequired();
            builder.Property(x => x.diames)
                .HasColumnName(@"diames")
                .HasColumnType("int")
                .IsRequired();
            // Unlike the four required int columns above, mes may be NULL.
            builder.Property(x => x.mes)
                .HasColumnName(@"mes")
                .HasColumnType("int")
                .IsRequired(false);
            // Both bounds use the SQL date type, so any time part of the CLR value is dropped on
            // save: 14:30 on a given day is stored as that day alone.
            builder.Property(x => x.fechadesde)
                .HasColumnName(@"fechadesde")
                .HasColumnType("date")
                .IsRequired();
            builder.Property(x => x.fechahasta)
                .HasColumnName(@"fechahasta")
                .HasColumnType("date")
                .IsRequired();
            // distribucionfact holds up to 2000 characters and may be NULL, while observac below
            // is nvarchar(max) with no length cap.
            builder.Property(x => x.distribucionfact)
                .HasColumnName(@"distribucionfact")
                .HasColumnType("nvarchar(2000)")
                .IsRequired(false)
                .HasMaxLength(2000);
            builder.Property(x => x.fideprogramaID)
                .HasColumnName(@"fideprogramaID")
                .HasColumnType("int")
                .IsRequired(false);
            builder.Property(x => x.tareteID)
                .HasColumnName(@"tareteID")
                .HasColumnType("nvarchar(3)")
                .IsRequired(false)
                .HasMaxLength(3);
            builder.Property(x => x.taricaID)
                .HasColumnName(@"taricaID")
                .HasColumnType("nvarchar(3)")
                .IsRequired(false)
                .HasMaxLength(3);
            builder.Property(x => x.tareteivaID)
                .HasColumnName(@"tareteivaID")
                .HasColumnType("nvarchar(3)")
                .IsRequired(false)
                .HasMaxLength(3);
            builder.Property(x => x.observac)
                .HasColumnName(@"observac")
                .HasColumnType("nvarchar(max)")
                .IsRequired(false);
            builder.Property(x => x.taretecreeID)
                .HasColumnName(@"taretecreeID")
                .HasColumnType("nvarchar(3)")
                .IsRequired(false)
                .HasMaxLength(3);
            // Every relationship here uses ClientSetNull. EF sets the key to null only on tracked
            // dependents when a principal is deleted, and the database gets no cascade. For the
            // required keys clienteID, condipagoID and favrecurrplantillaID, deleting a principal
            // that rows still reference therefore fails instead of clearing those rows.
            builder.HasOne(a => a.condipago).WithMany(b => b.favrecurrconfigprogramaciones).HasForeignKey(c => c.condipagoID).HasConstraintName("FK_favrecurrconfigprogramacion_condipago").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.favrecurrplantilla).WithMany(b => b.favrecurrconfigprogramaciones).HasForeignKey(c => c.favrecurrplantillaID).HasConstraintName("FK_favrecurrconfigprogramacion_favrecurrplantilla").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.fideprograma).WithMany(b => b.favrecurrconfigprogramaciones).HasForeignKey(c => c.fideprogramaID).HasConstraintName("FK_favrecurrconfigprogramacion_fideprograma").OnDelete(DeleteBehavior.ClientSetNull);
            // The three nvarchar(3) keys tareteID, taretecreeID and tareteivaID each have their
            // own navigation and their own inverse collection. A rename on either side here must
            // match the property names on the related entities.
            builder.HasOne(a => a.tarete_tareteID).WithMany(b => b.favrecurrconfigprogramaciones_tareteID).HasForeignKey(c => c.tareteID).HasConstraintName("FK_favrecurrconfigprogramacion_tarete").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.taretecree).WithMany(b => b.favrecurrconfigprogramaciones_taretecreeID).HasForeignKey(c => c.taretecreeID).HasConstraintName("FK_favrecurrconfigprogramacion_taretecree").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.tareteiva).WithMany(b => b.favrecurrconfigprogramaciones_tareteivaID).HasForeignKey(c => c.tareteivaID).HasConstraintName("FK_favrecurrconfigprogramacion_tareteiva").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.tarica).WithMany(b => b.favrecurrconfigprogramaciones).HasForeignKey(c => c.taricaID).HasConstraintName("FK_favrecurrconfigprogramacion_tarica").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.tercero).WithMany(b => b.favrecurrconfigprogramaciones).HasForeignKey(c => c.clienteID).HasConstraintName("FK_favrecurrconfigprogramacion_cliente").OnDelete(DeleteBehavior.ClientSetNull);
        }
    }
}
