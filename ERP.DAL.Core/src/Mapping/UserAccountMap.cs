/*
 * Maps the UserAccount entity onto the lic.UserAccount table for Entity Framework Core. It fixes
 * column types, lengths and nullability, links each account to a tercero through ThirdPartyId, and
 * adds unique indexes on email and web user id.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class UserAccountMap : IEntityTypeConfiguration<UserAccount>
    {
        public void Configure(EntityTypeBuilder<UserAccount> builder)
        {
            builder.ToTable("UserAccount", "lic");
            builder.HasKey(x => x.Id).HasName("PK_UserAccount").IsClustered();

            // Identity seed 1, step 1: the database assigns 1, 2, 3 and so on at insert time, and
            // EF reads the new value back into Id after SaveChanges.
            builder.Property(x => x.Id).HasColumnName(@"Id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
            builder.Property(x => x.Email).HasColumnName(@"Email").HasColumnType("nvarchar(100)").IsRequired().HasMaxLength(100);
            builder.Property(x => x.Name).HasColumnName(@"Name").HasColumnType("nvarchar(50)").IsRequired().HasMaxLength(50);
            builder.Property(x => x.Description).HasColumnName(@"Description").HasColumnType("nvarchar(250)").IsRequired(false).HasMaxLength(250);
            builder.Property(x => x.ThirdPartyId).HasColumnName(@"ThirdPartyId").HasColumnType("nvarchar(20)").IsRequired().HasMaxLength(20);
            builder.Property(x => x.WebUserId).HasColumnName(@"WebUserId").HasColumnType("uniqueidentifier").IsRequired(false);

            // Foreign keys
            builder.HasOne(a => a.tercero).WithMany(b => b.Useraccounts).HasForeignKey(c => c.ThirdPartyId).HasConstraintName("FK_UserAccount_Tercero").OnDelete(DeleteBehavior.ClientSetNull); // FK_UserAccount_Tercero

            // Indexes
            builder.HasIndex(x => x.WebUserId).HasDatabaseName("IX_UserAccount_WebUserId").IsUnique(true);
            // Both indexes are unique, so no two accounts can share an email. With the SQL Server
            // provider, EF filters a unique index on the nullable WebUserId to non-null values, so
            // many accounts may have no web user.
            builder.HasIndex(x => x.Email).HasDatabaseName("IXU_UserAccount_Email").IsUnique(true);
        }
    }
}
