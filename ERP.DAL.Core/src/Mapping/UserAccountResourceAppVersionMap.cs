/*
 * Maps the link table lic.UserAccountResourceAppVersion, which pairs a user account resource with
 * an app version; each row has its own identity Id plus one required key to each side.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class UserAccountResourceAppVersionMap : IEntityTypeConfiguration<UserAccountResourceAppVersion>
    {
        public void Configure(EntityTypeBuilder<UserAccountResourceAppVersion> builder)
        {
            builder.ToTable("UserAccountResourceAppVersion", "lic");
            builder.HasKey(x => x.Id).IsClustered().HasName("PK_UserAccountResourceAppVersion");

            builder.Property(x => x.Id).HasColumnName("Id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1,1);
            builder.Property(x => x.UserAccountResourceId).HasColumnName("UserAccountResourceId").HasColumnType("int").IsRequired();
            builder.Property(x => x.AppVersionId).HasColumnName("AppVersionId").HasColumnType("int").IsRequired();

            // Neither relationship cascades, so an app version or resource still listed here
            // cannot be deleted in the database until its link rows are removed or repointed
            // first.
            builder.HasOne(a => a.AppVersion).WithMany(b => b.Useraccountresourceappversiones).HasForeignKey(c => c.AppVersionId).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_UserAccountResourceAppVersion_AppVersion");
            builder.HasOne(a => a.UserAccountResource).WithMany(b => b.Useraccountresourceappversiones).HasForeignKey(c => c.UserAccountResourceId).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_UserAccountResourceAppVersion_UserAccountResource");
        }
    }
}
