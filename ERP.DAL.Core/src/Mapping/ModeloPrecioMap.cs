/*
 * Maps the modeloprecio entity onto dbo.modeloprecio for Entity Framework Core. It sets up an
 * identity clustered key, required text columns with fixed maximum lengths, an integer
 * factorredondeo and a required link to empresa. No unique index is declared, so the database does
 * not stop two rows with the same nombre in one empresa.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class modeloprecioMap : IEntityTypeConfiguration<modeloprecio>
    {
        public void Configure(EntityTypeBuilder<modeloprecio> builder)
        {
            builder.ToTable("modeloprecio", "dbo");
            builder.HasKey(x => x.id).HasName("PK_modeloprecio").IsClustered();

            builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().UseIdentityColumn().ValueGeneratedOnAdd();
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.nombre).HasColumnName(@"nombre").HasColumnType("nvarchar(50)").IsRequired().HasMaxLength(50);
            // The column holds at most 6 characters, and SQL Server rejects longer values when
            // they are saved.
            builder.Property(x => x.metodocalc).HasColumnName(@"metodocalc").HasColumnType("nvarchar(6)").IsRequired().HasMaxLength(6);
            builder.Property(x => x.tipocostobase).HasColumnName(@"tipocostobase").HasColumnType("nvarchar(15)").IsRequired().HasMaxLength(15);
            builder.Property(x => x.formularedondeo).HasColumnName(@"formularedondeo").HasColumnType("nvarchar(50)").IsRequired().HasMaxLength(50);
            builder.Property(x => x.factorredondeo).HasColumnName(@"factorredondeo").HasColumnType("int").IsRequired();
            // ClientSetNull leaves the server-side constraint without a cascade, so deleting an
            // empresa never removes its price models in the database.
            builder.HasOne(a => a.empresa).WithMany(b => b.modeloprecios).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_modeloprecio_empresa");
        }
    }
}
