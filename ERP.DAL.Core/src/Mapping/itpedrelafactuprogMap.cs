/*
 * Maps itpedrelafactuprog in dbo, where each row relates an itped to an itprefactura, an
 * itfactura, or both, together with a factordistrib value. All three references are optional and
 * do not cascade on delete. A unique index keeps each pair of itpedID and itprefacturaID to a
 * single row.
 */
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations.Schema;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
    using ERP.Entities;
    public class itpedrelafactuprogMap : IEntityTypeConfiguration<itpedrelafactuprog>
    {
        public void Configure(EntityTypeBuilder<itpedrelafactuprog> builder)
        {
            builder.ToTable("itpedrelafactuprog", "dbo");

            // Primary Key
            builder.HasKey(x => x.id).IsClustered().HasName("PK_itpedrelafactuprog") ;

            // Indexes
            builder.HasIndex(x => new
            {
                x.itpedID,
                x.itprefacturaID
            })
                .IsUnique().HasName("IX_itpedrelafactuprog_itpeditprefactuID");


            // Properties
            builder.Property(x => x.id).HasColumnType("int").HasColumnName("id").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
            builder.Property(x => x.itpedID).HasColumnType("int").HasColumnName("itpedID").IsRequired(false);
            builder.Property(x => x.itprefacturaID).HasColumnType("int").HasColumnName("itprefacturaID").IsRequired(false);
            builder.Property(x => x.itfacturaID).HasColumnType("int").HasColumnName("itfacturaID").IsRequired(false);
            // numeric(5,4) keeps four decimals and one integer digit, so the value can go up to
            // 9.9999. For example, 0.25 is stored as 0.2500, and 10 does not fit.
            builder.Property(x => x.factordistrib).HasColumnType("numeric(5,4)").HasColumnName("factordistrib").IsRequired();

            // Relationships
            builder.HasOne(a => a.itfactura).WithMany(b => b.itpedrelafactuprogs_itfacturaID).HasForeignKey(c => c.itfacturaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_itpedrelafactuprog_itfactura");
            builder.HasOne(a => a.itped).WithMany(b => b.itpedrelafactuprogs_itpedID).HasForeignKey(c => c.itpedID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_itpedrelafactuprog_itpedido");
            builder.HasOne(a => a.itprefactura).WithMany(b => b.itpedrelafactuprogs_itprefacturaID).HasForeignKey(c => c.itprefacturaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_itpedrelafactuprog_itprefactura");
            
        }
    }
}
