/*
 * Maps tasacambiopar to dbo.tasacambiopar, where each row gives a conversion factor from a foreign
 * to a local currency code for one empresa. Entity Framework Core reads Configure while building
 * its model, producing an identity key, required codes of up to five characters, a required
 * company link and a unique index over the company and both codes.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping 
{
    public class tasacambioparMap : IEntityTypeConfiguration<tasacambiopar>
    {
        public void Configure(EntityTypeBuilder<tasacambiopar> builder) 
        {
            builder.ToTable("tasacambiopar", "dbo");
            builder.HasKey(x => x.id).HasName("PK_tasacambiopar").IsClustered();

            builder.Property(x => x.id).HasColumnType("int").HasColumnName(@"id").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn();
            builder.Property(x => x.monedaext).HasColumnType("nvarchar(5)").HasColumnName(@"monedaext").IsRequired().HasMaxLength(5);
            builder.Property(x => x.monedaloc).HasColumnType("nvarchar(5)").HasColumnName(@"monedaloc").IsRequired().HasMaxLength(5);
            // decimal(12,5) keeps 7 digits before the point and 5 after, so the largest storable
            // factor is 9999999.99999.
            builder.Property(x => x.factor).HasColumnType("decimal(12,5)").HasColumnName(@"factor").IsRequired();
            // The unique index below covers the company and the two currency codes, so each pair
            // can appear only once per company.
            builder.Property(x => x.empresaID).HasColumnType("int").HasColumnName(@"empresaID").IsRequired();


            // Foreign keys
            builder.HasOne<ERP.Entities.empresa>(a => a.empresa).WithMany(b => b.tasacambiopares).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_tasacambiopar_empresa");

            // Indexes
            builder.HasIndex(x => new { x.empresaID, x.monedaext, x.monedaloc }).HasName("IX_tasacambiopar").IsUnique();
        }
    }
}
