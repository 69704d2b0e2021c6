/*
 * Maps actiecon to dbo.actiecon with a clustered key on codigo, which the application must supply
 * because it is never generated, and ties each row to one empresa.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class actieconMap: IEntityTypeConfiguration<actiecon>
    {
        public void Configure(EntityTypeBuilder<actiecon> builder)
        {
            // Table info
            builder.ToTable("actiecon", "dbo");

            // Primary Key
            builder.HasKey(x => x.codigo)
                .IsClustered().HasName("PK_actiecon");
            // Properties
            builder.Property(x => x.codigo).HasColumnName("codigo").HasColumnType("nvarchar(4)").IsRequired().HasMaxLength(4).ValueGeneratedNever();
            builder.Property(x => x.nombre).HasColumnName("nombre").HasColumnType("nvarchar(200)").IsRequired().HasMaxLength(200);
            // numeric(5,2) keeps two decimals and at most three integer digits, so values run from
            // -999.99 to 999.99.
            builder.Property(x => x.pretecree).HasColumnName("pretecree").HasColumnType("numeric(5,2)").IsRequired();
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();

            // ClientSetNull gives the database constraint no cascade; EF acts only on dependents
            // it has loaded.
            builder.HasOne(a => a.empresa).WithMany(b => b.actiecones)
                .HasForeignKey(c => c.empresaID)
                .HasConstraintName("FK_actiecon_empresa").OnDelete(DeleteBehavior.ClientSetNull);
            
        }
    }
}
