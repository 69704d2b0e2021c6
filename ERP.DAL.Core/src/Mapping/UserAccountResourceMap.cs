/*
 * Maps the UserAccountResource entity to lic.UserAccountResource: an identity key, the owning user
 * account, a name, a resource id, a state byte and free-form data text. It is the principal that
 * the permission, app version, company and module mappings point at through their
 * UserAccountResource keys.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class UserAccountResourceMap : IEntityTypeConfiguration<UserAccountResource>
    {
        public void Configure(EntityTypeBuilder<UserAccountResource> builder)
        {
            builder.ToTable("UserAccountResource", "lic");
            builder.HasKey(x => x.Id).IsClustered().HasName("PK_UserAccountResource");

            builder.Property(x => x.Id).HasColumnName("Id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1,1);
            builder.Property(x => x.UserAccountId).HasColumnName("UserAccountId").HasColumnType("int").IsRequired();

            builder.Property(x => x.Name).HasColumnName("Name").HasColumnType("nvarchar(50)").IsRequired().HasMaxLength(50);
            builder.Property(x => x.ResourceId).HasColumnName("ResourceId").HasColumnType("int").IsRequired();
            // tinyint holds 0 to 255, so every State value must fit in that range.
            builder.Property(x => x.State).HasColumnName("State").HasColumnType("tinyint").IsRequired();
            // Required yet nvarchar(max): text of any length is accepted, but the column rejects
            // null, so Data must be set before saving.
            builder.Property(x => x.Data).HasColumnName("Data").HasColumnType("nvarchar(max)").IsRequired();

            builder.HasOne(a => a.UserAccount).WithMany(b => b.Useraccountresources).HasForeignKey(c => c.UserAccountId).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_UserAccountResource_UserAccount");
        }
    }
}
