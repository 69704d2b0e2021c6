/*
 * Maps AppVersion to the lic.AppVersion table for EF Core, with a clustered identity key and a
 * unique index over version and application.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping;

public class AppVersionMap : IEntityTypeConfiguration<AppVersion>
{
    public void Configure(EntityTypeBuilder<AppVersion> builder)
    {
        builder.ToTable("AppVersion", "lic");

        builder.HasKey(x => x.Id)
            .IsClustered()
            .HasName("PK_AppVersion");

        builder.Property(x => x.Id).HasColumnName("Id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn();
        builder.Property(x => x.Version).HasColumnName("Version").HasColumnType("nvarchar(50)").IsRequired().HasMaxLength(50);
        builder.Property(x => x.ApplicationId).HasColumnName("ApplicationId").HasColumnType("int").IsRequired();

        // Uniqueness covers the pair, so version "1.0" may exist once for application 1 and once
        // for application 2, but a second "1.0" for application 1 fails on save.
        builder.HasIndex(x => new {x.Version, x.ApplicationId}).IsUnique().HasName("IXU_AppVersion_Version");
    }
}
