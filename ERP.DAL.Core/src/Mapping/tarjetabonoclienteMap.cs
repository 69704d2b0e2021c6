/*
 * Maps tarjetabonocliente to dbo.tarjetabonocliente, keyed on id. Each row ties a cliente and a
 * tarjeta within an empresa, and all three principals list their rows in tarjetabonoclientes.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class tarjetabonoclienteMap : IEntityTypeConfiguration<tarjetabonocliente>
    {
        public void Configure(EntityTypeBuilder<tarjetabonocliente> builder)
        {
            builder.ToTable("tarjetabonocliente", "dbo");
            builder.HasKey(x => x.id).HasName("PK_tarjetabonocliente");
            builder.HasOne(a => a.cliente).WithMany(b => b.tarjetabonoclientes).HasForeignKey(c => c.clienteID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_tarjetabonocliente_cliente");
            builder.HasOne(a => a.empresa).WithMany(b => b.tarjetabonoclientes).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_tarjetabonocliente_empresa");
            // Deleting a tarjeta does not cascade to these rows; EF clears tarjetaID only on rows
            // it is tracking.
            builder.HasOne(a => a.tarjeta).WithMany(b => b.tarjetabonoclientes).HasForeignKey(c => c.tarjetaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_tarjetabonocliente_tarjeta");
        }
    }
}
