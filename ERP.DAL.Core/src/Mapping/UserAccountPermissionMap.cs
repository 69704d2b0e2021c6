/*
 * Describes to EF Core how permission records are stored in lic.UserAccountPermission: column
 * names and SQL types, an identity key and four relationships. Configure runs when this
 * configuration is applied during model building and only records metadata. Only the user account
 * link is required, so a row can also point at a group, a guest user, a resource, any mix of them,
 * or none.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class UserAccountPermissionMap : IEntityTypeConfiguration<UserAccountPermission>
    {
        public void Configure(EntityTypeBuilder<UserAccountPermission> builder)
        {
            builder.ToTable("UserAccountPermission", "lic");
            builder.HasKey(x => x.Id).IsClustered().HasName("PK_UserAccountPermission");

            // Identity with seed 1 and step 1: the database assigns 1, 2, 3 and so on, and EF Core
            // reads the value back after insert.
            builder.Property(x => x.Id).HasColumnName("Id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1,1);
            builder.Property(x => x.UserAccountId).HasColumnName("UserAccountId").HasColumnType("int").IsRequired();
            builder.Property(x => x.UserGroupId).HasColumnName("UserGroupId").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.GuestUserId).HasColumnName("GuestUserId").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.UserAccountResourceId).HasColumnName("UserAccountResourceId").HasColumnType("int").IsRequired(false);

            // Module and operation ids are free text here, at most 50 non-Unicode characters, not
            // integer keys.
            builder.Property(x => x.ModuleId).HasColumnName("ModuleId").HasColumnType("varchar(50)").IsRequired(false).IsUnicode(false).HasMaxLength(50);
            builder.Property(x => x.OperationId).HasColumnName("OperationId").HasColumnType("varchar(50)").IsRequired(false).IsUnicode(false).HasMaxLength(50);

            // ClientSetNull gives the database constraint no delete action, so deleting a
            // referenced row fails while permission rows still point at it; EF Core clears the key
            // only on tracked dependents whose key is nullable.
            builder.HasOne(a => a.GuestUser).WithMany(b => b.Useraccountpermissiones).HasForeignKey(c => c.GuestUserId).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_UserAccountPermission_GuestUser");
            builder.HasOne(a => a.UserAccount).WithMany(b => b.Useraccountpermissiones).HasForeignKey(c => c.UserAccountId).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_UserAccountPermission_UserAccount");
            builder.HasOne(a => a.UserAccountResource).WithMany(b => b.Useraccountpermissiones).HasForeignKey(c => c.UserAccountResourceId).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_UserAccountPermission_UserAccountResource");
            builder.HasOne(a => a.UserGroup).WithMany(b => b.Useraccountpermissiones).HasForeignKey(c => c.UserGroupId).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_UserAccountPermission_UserGroup");
        }
    }
}
