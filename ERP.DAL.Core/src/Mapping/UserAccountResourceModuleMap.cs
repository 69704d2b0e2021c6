/*
 * Maps lic.UserAccountResourceModule, which lists the modules attached to a user account resource,
 * each with optional configuration text.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class UserAccountResourceModuleMap : IEntityTypeConfiguration<UserAccountResourceModule>
    {
        public void Configure(EntityTypeBuilder<UserAccountResourceModule> builder)
        {
            builder.ToTable("UserAccountResourceModule", "lic");
            builder.HasKey(x => x.Id).IsClustered().HasName("PK_UserAccountResourceModule");

            builder.Property(x => x.Id).HasColumnName("Id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1,1);
            builder.Property(x => x.UserAccountResourceId).HasColumnName("UserAccountResourceId").HasColumnType("int").IsRequired();
            // ModuleId is an int here, unlike the varchar ModuleId column in the permission table.
            builder.Property(x => x.ModuleId).HasColumnName("ModuleId").HasColumnType("int").IsRequired();

            // Optional and unbounded, so a row may carry no configuration or text of any length.
            builder.Property(x => x.ConfigData).HasColumnName("ConfigData").HasColumnType("nvarchar(max)").IsRequired(false);

            builder.HasOne(a => a.UserAccountResource).WithMany(b => b.Useraccountresourcemodules).HasForeignKey(c => c.UserAccountResourceId).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_UserAccountResourceModule_UserAccountResource");

            // Unique over the pair: resource 7 can hold module 3 once, a second insert of (7, 3)
            // is rejected by the database, and (8, 3) is still allowed.
            builder.HasIndex(x => new
            {
                UserAccountResourceId = x.UserAccountResourceId,
                ModuleId = x.ModuleId
            }).HasName("IXU_UserAccountResourceModule_UserResModuleId").IsUnique();
        }
    }
}
