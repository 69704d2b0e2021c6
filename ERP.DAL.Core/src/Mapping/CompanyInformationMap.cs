/*
 * Maps the CompanyInformation entity onto the lic.CompanyInformation table when EF Core applies
 * this configuration while building its model. It declares the columns, an identity key, and two
 * required links to Country and Language. All the setup lives in Configure, and the class keeps no
 * state.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class CompanyInformationMap : IEntityTypeConfiguration<CompanyInformation>
    {
        public void Configure(EntityTypeBuilder<CompanyInformation> builder)
        {
            builder.ToTable("CompanyInformation", "lic");
            builder.HasKey(x => x.Id).HasName("PK_CompanyInformation").IsClustered();
            // Id is a SQL Server identity column that starts at 1 and steps by 1, so rows get 1,
            // 2, 3 and so on. EF reads the value back after the insert, so callers should leave Id
            // unset.
            builder.Property(x => x.Id).HasColumnName(@"Id").ValueGeneratedOnAdd().IsRequired().HasColumnType("int").UseIdentityColumn(1, 1);
            builder.Property(x => x.IdentificationNumber).HasColumnName(@"IdentificationNumber").IsRequired().HasMaxLength(50).HasColumnType("nvarchar(50)");
            builder.Property(x => x.CompanyName).HasColumnName(@"CompanyName").IsRequired().HasMaxLength(200).HasColumnType("nvarchar(200)");
            builder.Property(x => x.PhoneNumber).HasColumnName(@"PhoneNumber").IsRequired().HasMaxLength(50).HasColumnType("nvarchar(50)");
            builder.Property(x => x.CountryId).HasColumnName(@"CountryId").IsRequired().HasColumnType("int");
            builder.Property(x => x.LanguageId).HasColumnName(@"LanguageId").IsRequired().HasColumnType("int");
            // Both foreign keys are non-nullable ints, so every row needs an existing Country and
            // an existing Language. ClientSetNull puts no cascade on the database, so deleting a
            // referenced country is left to EF's handling of tracked rows.
            builder.HasOne(a => a.Country).WithMany(b => b.Companyinformationes).HasForeignKey(c => c.CountryId).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_CompanyInformation_Country");
            builder.HasOne(a => a.Language).WithMany(b => b.Companyinformationes).HasForeignKey(c => c.LanguageId).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_CompanyInformation_Language");
        }
    }
}
