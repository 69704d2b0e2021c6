/*
 * Maps lic.UserAccountResourceCompany, which ties one user account resource to one company record.
 * Its primary key is also the foreign key to UserAccountResource, so each resource has at most one
 * such row, while a company may have many.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class UserAccountResourceCompanyMap : IEntityTypeConfiguration<UserAccountResourceCompany>
    {
        public void Configure(EntityTypeBuilder<UserAccountResourceCompany> builder)
        {
            builder.ToTable("UserAccountResourceCompany", "lic");
            builder.HasKey(x => x.Id).IsClustered().HasName("PK_UserAccountResourceCompany");

            // No value generation: the caller must set Id to the owning resource's Id, so resource
            // 7 gets the company row with Id 7.
            builder.Property(x => x.Id).HasColumnName("Id").HasColumnType("int").IsRequired().ValueGeneratedNever();
            builder.Property(x => x.CompanyInformationId).HasColumnName("CompanyInformationId").HasColumnType("int").IsRequired();


            builder.HasOne(a => a.CompanyInformation).WithMany(b => b.Useraccountresourcecompanis).HasForeignKey(c => c.CompanyInformationId).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_UserAccountResourceCompany_CompanyInformation");
            builder.HasOne(a => a.UserAccountResource).WithOne(b => b.UserAccountResourceCompany).HasForeignKey<UserAccountResourceCompany>(c => c.Id).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_UserAccountResourceCompany_UserAccountResource");
            // Non-unique, so many resources may share one company; it serves lookups by company,
            // which the Id key cannot.
            builder.HasIndex(x => x.CompanyInformationId).HasName("IX_UserAccountResourceCompany_CompanyInformationId");
        }
    }
}
