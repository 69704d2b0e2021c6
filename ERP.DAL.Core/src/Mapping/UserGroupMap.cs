/*
 * Maps the UserGroup entity to lic.UserGroup: each group belongs to one required user account and
 * has an integer group type, a name and an optional description. Permission rows may reference a
 * group through their nullable UserGroupId.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class UserGroupMap : IEntityTypeConfiguration<UserGroup>
    {
        public void Configure(EntityTypeBuilder<UserGroup> builder)
        {
            builder.ToTable("UserGroup", "lic");
            builder.HasKey(x => x.Id).IsClustered().HasName("PK_UserGroup");

            builder.Property(x => x.Id).HasColumnName("Id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1,1);
            builder.Property(x => x.UserAccountId).HasColumnName("UserAccountId").HasColumnType("int").IsRequired();
            builder.Property(x => x.GroupType).HasColumnName("GroupType").HasColumnType("int").IsRequired();

            // Name is limited to 50 non-Unicode characters; Description below uses the same
            // encoding with no length limit.
            builder.Property(x => x.Name).HasColumnName("Name").HasColumnType("varchar(50)").IsRequired().IsUnicode(false).HasMaxLength(50);
            builder.Property(x => x.Description).HasColumnName("Description").HasColumnType("varchar(max)").IsRequired(false).IsUnicode(false);

            builder.HasOne(a => a.UserAccount).WithMany(b => b.Usergroups).HasForeignKey(c => c.UserAccountId).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_UserGroup_UserAccount");
        }
    }
}
