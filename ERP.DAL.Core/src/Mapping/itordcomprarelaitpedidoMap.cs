/*
 * Maps itordcomprarelaitpedido, a link table in dbo that joins one itordcompra to one itped. It
 * has an identity key and a unique index on the pair.
 */
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations.Schema;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    using ERP.Entities;
    public class itordcomprarelaitpedidoMap : IEntityTypeConfiguration<itordcomprarelaitpedido>
    {
        public void Configure(EntityTypeBuilder<itordcomprarelaitpedido> builder)
        {
            builder.ToTable("itordcomprarelaitpedido", "dbo");

            // Primary Key
            builder.HasKey(x => x.id).IsClustered().HasName("PK_itordcomprarelaitpedido") ;

            // Indexes
            builder.HasIndex(x => new
            {
                x.itordcompraID,
                x.itpedID
            })
                .IsUnique().HasName("IXU_itordcomprarelaitpedido_itordcompraitpedID");


            // Properties
            builder.Property(x => x.id).HasColumnType("int").HasColumnName("id").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
            builder.Property(x => x.itordcompraID).HasColumnType("int").HasColumnName("itordcompraID").IsRequired();
            builder.Property(x => x.itpedID).HasColumnType("int").HasColumnName("itpedID").IsRequired();

            // Relationships
            builder.HasOne(a => a.itordcompra).WithMany(b => b.itordcomprarelaitpedidos_itordcompraID).HasForeignKey(c => c.itordcompraID).HasConstraintName("FK_itordcomprarelaitpedido_itordencompra");
            builder.HasOne(a => a.itped).WithMany(b => b.itordcomprarelaitpedidos_itpedID).HasForeignKey(c => c.itpedID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_itordcomprarelaitpedido_itpedido");
        }
    }
}
