/*
 * Maps favrecurrplantilladetalle, rows that each point at a favrecurrplantilla, to its dbo table.
 * Each row has an identity id, required template and articulo keys, a quantity and a value of
 * fixed precision, and an optional recursoID. The three relationships at the end tie each row to
 * its template, its articulo and its recurso.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class favrecurrplantilladetalleMap : IEntityTypeConfiguration<favrecurrplantilladetalle>
    {
        public void Configure(EntityTypeBuilder<favrecurrplantilladetalle> builder)
        {
            builder.ToTable("favrecurrplantilladetalle", "dbo");
            builder.HasKey(x => x.id).HasName("PK_favrecurrplantilladetalle").IsClustered();
                   
            builder.Property(x => x.id)
                .HasColumnName(@"id")
                .HasColumnType("int")
                .IsRequired()
                .ValueGeneratedOnAdd()
                .UseIdentityColumn(1,1);
            builder.Property(x => x.favrecurrplantillaID)
                .HasColumnName(@"favrecurrplantillaID")
                .HasColumnType("int")
                .IsRequired();
            builder.Property(x => x.articuloID)
                .HasColumnName(@"articuloID")
                .HasColumnType("nvarchar(35)")
                .IsRequired()
                .HasMaxLength(35);
            // numeric(15,4) allows 11 digits before the point and 4 after, so 12345678901.2345 is
            // the widest value that fits; valor below allows 13 digits and 2 decimals.
            builder.Property(x => x.cantidadpres)
                .HasColumnName(@"cantidadpres")
                .HasColumnType("numeric(15,4)")
                .IsRequired();
            builder.Property(x => x.valor)
                .HasColumnName(@"valor")
                .HasColumnType("numeric(15,2)")
                .IsRequired();
            builder.Property(x => x.recursoID)
                .HasColumnName(@"recursoID")
                .HasColumnType("nvarchar(35)")
                .IsRequired(false)
                .HasMaxLength(35);
            // Deleting a template or an articulo that still has detail rows is not cascaded: with
            // ClientSetNull on required keys the delete fails until those rows are removed. A
            // deleted recurso instead leaves its tracked rows with a null recursoID.
            builder.HasOne(a => a.articulo_articuloID).WithMany(b => b.favrecurrplantilladetalles_articuloID).HasForeignKey(c => c.articuloID).HasConstraintName("FK_favrecurrplantilladetalle_articulo").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.favrecurrplantilla).WithMany(b => b.favrecurrplantilladetalles).HasForeignKey(c => c.favrecurrplantillaID).HasConstraintName("FK_favrecurrplantilladetalle_favrecurrplantilla").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.recurso).WithMany(b => b.favrecurrplantilladetalles_recursoID).HasForeignKey(c => c.recursoID).HasConstraintName("FK_favrecurrplantilladetalle_recurso").OnDelete(DeleteBehavior.ClientSetNull);
        }
    }
}
