/*
 * Maps the tarjeta entity to dbo.tarjeta for Entity Framework Core, with an identity key, a
 * required name of up to 50 characters, an optional type and a required link to one empresa, which
 * can own many tarjeta rows.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping 
{
    public class tarjetaMap : IEntityTypeConfiguration<tarjeta>
    {
        public void Configure(EntityTypeBuilder<tarjeta> builder) 
        {
            builder.ToTable("tarjeta", "dbo");
            builder.HasKey(x => x.id).HasName("PK_Tarjeta").IsClustered();

            builder.Property(x => x.id).HasColumnType("int").HasColumnName(@"id").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn();
            builder.Property(x => x.nombre).HasColumnType("nvarchar(50)").HasColumnName(@"nombre").IsRequired().HasMaxLength(50);
            // IsRequired(false) makes tipo nullable, so a row may be saved with no type, but never
            // one longer than 10 characters.
            builder.Property(x => x.tipo).HasColumnType("nvarchar(10)").HasColumnName(@"tipo").IsRequired(false).HasMaxLength(10);
            builder.Property(x => x.empresaID).HasColumnType("int").HasColumnName(@"empresaID").IsRequired();


            // Foreign keys
            builder.HasOne<ERP.Entities.empresa>(a => a.empresa).WithMany(b => b.tarjetas).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_tarjeta_empresa");
        }
    }
}
