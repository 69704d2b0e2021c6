/*
 * Maps itemscambio to dbo.itemscambio, keyed on id, and ties each row to an articulo, a bodega, a
 * documento and an empresa, all of which list their rows in itemscambios.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class itemscambioMap : IEntityTypeConfiguration<itemscambio>
    {
        public void Configure(EntityTypeBuilder<itemscambio> builder)
        {
            builder.ToTable("itemscambio", "dbo");
            builder.HasKey(x => x.id).HasName("PK_itemscambio");
            builder.HasOne(a => a.articulo).WithMany(b => b.itemscambios).HasForeignKey(c => c.articuloID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_itemscambio_articulo");
            builder.HasOne(a => a.bodega).WithMany(b => b.itemscambios).HasForeignKey(c => c.bodegaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_itemscambio_bodega");
            // No cascade is declared here: when a documento is deleted, EF clears documentID on
            // the tracked rows rather than removing them.
            builder.HasOne(a => a.documento).WithMany(b => b.itemscambios).HasForeignKey(c => c.documentID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_itemscambio_documento");
            builder.HasOne(a => a.empresa).WithMany(b => b.itemscambios).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_itemscambio_empresa");
        }
    }
}
