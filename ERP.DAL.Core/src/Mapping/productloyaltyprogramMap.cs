/*
 * Maps productloyaltyprogram in dbo for Entity Framework Core. Each row links an articulo, by its
 * string productId, to a fideprograma, and carries an active flag and a companyId.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    public class productloyaltyprogramMap : IEntityTypeConfiguration<productloyaltyprogram>
    {
        public void Configure(EntityTypeBuilder<productloyaltyprogram> builder)
        {
            builder.ToTable("productloyaltyprogram", "dbo");
            builder.HasKey(x => x.Id).IsClustered().HasName("PK_productloyaltyprogram");
            builder.Property(x => x.Id).HasColumnName("Id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn();
            builder.Property(x => x.companyId).HasColumnName("companyId").HasColumnType("int").IsRequired();
            builder.Property(x => x.loyaltyprogramId).HasColumnName("loyaltyprogramId").HasColumnType("int").IsRequired();
            builder.Property(x => x.productId).HasColumnName("productId").HasColumnType("nvarchar(35)").IsRequired().HasMaxLength(35);
            // active is stored as a required bit, so it is never null.
            builder.Property(x => x.active).HasColumnName("active").HasColumnType("bit").IsRequired();

            // Both relationships use ClientSetNull, so deleting an articulo or a fideprograma does
            // not cascade to these rows.
            builder.HasOne(a => a.articulo).WithMany(b => b.productloyaltyprograms).HasForeignKey(c => c.productId).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_productloyaltyprogram_Product");
            builder.HasOne(a => a.fideprograma).WithMany(b => b.productloyaltyprograms).HasForeignKey(c => c.loyaltyprogramId).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_productloyaltyprogram_LoyaltyProgram");


            // The unique index lets a product be linked to a given program only once per
            // companyId. Inserting a second row with the same three values fails.
            builder.HasIndex(x => new {x.companyId,x.loyaltyprogramId,x.productId}).HasName("IXU_productloyaltyprogram").IsUnique();

        }
    }
}
