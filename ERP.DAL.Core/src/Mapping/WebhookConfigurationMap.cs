/*
 * Tells EF Core how the WebhookConfiguration entity maps onto dbo.WebhookConfiguration: the column
 * names and SQL types, an identity primary key, and a unique index over CompanyId, TableType and
 * ChangeOperation.
 */
#pragma warning disable 1591

namespace ERP.DAL.Core.Mapping
{
    using System.Data.Common;
    using ERP.Entities;
    using ERP.Entities.Mobile;
    using System.ComponentModel.DataAnnotations.Schema;
    using Microsoft.EntityFrameworkCore;


    // WebhookConfiguration
    public class WebhookConfigurationMap : Microsoft.EntityFrameworkCore.IEntityTypeConfiguration<ERP.Entities.WebhookConfiguration>
    {
        public void Configure(Microsoft.EntityFrameworkCore.Metadata.Builders.EntityTypeBuilder<ERP.Entities.WebhookConfiguration> builder)
        {
            // Table & Column Mappings
            builder.ToTable("WebhookConfiguration", "dbo");
            builder.HasKey(x => x.Id).HasName("PK_WebhookConfiguration").IsClustered();

            // Id is an identity column, so EF leaves it out of INSERTs and copies the value the
            // database generates back into the entity after SaveChanges.
            builder.Property(x => x.Id).HasColumnName("Id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn();
            builder.Property(x => x.CompanyId).HasColumnName("CompanyId").HasColumnType("int").IsRequired();
            builder.Property(x => x.TableType).HasColumnName("TableType").HasColumnType("int").IsRequired();
            builder.Property(x => x.ChangeOperation).HasColumnName("ChangeOperation").HasColumnType("nvarchar(1)").IsRequired().HasMaxLength(1);
            builder.Property(x => x.WebhookUrl).HasColumnName("WebhookUrl").HasColumnType("nvarchar(200)").IsRequired().HasMaxLength(200);

            // The index is unique across the three columns together. Two rows with the same
            // CompanyId, TableType and ChangeOperation make SaveChanges fail at the database,
            // while rows that differ in any one of these values can coexist.
            builder.HasIndex(x => new { x.CompanyId, x.TableType, x.ChangeOperation }).IsUnique().HasName("IXU_WebhookConfiguration_TableChangeOperation");
        }
    }

}
