/*
 * Maps the WebhookEventStatus entity to dbo.WebhookEventStatus for EF Core, fixing each property's
 * column name, SQL type, length and nullability. Id is a clustered identity primary key. Of the
 * mapped columns, only ProcessedAt, ResponseCode and ResponseContent accept null. A unique index
 * over TenantId, CreatedAt, TableId and ChangeOperation means no two rows may share all four
 * values.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping;

public class WebhookEventStatusMap : IEntityTypeConfiguration<WebhookEventStatus>
{
    public void Configure(EntityTypeBuilder<WebhookEventStatus> builder)
    {
        builder.ToTable("WebhookEventStatus", "dbo");

        builder.HasKey(x => x.Id)
               .HasName("PK_WebhookEventStatus")
               .IsClustered(true);

        // The database assigns Id on insert, so a new entity is saved without one and EF reads the
        // generated value back.
        builder.Property(x => x.Id)
               .HasColumnName("Id")
               .HasColumnType("int")
               .IsRequired()
               .ValueGeneratedOnAdd()
               .UseIdentityColumn();

        builder.Property(x => x.TenantId)
               .HasColumnName("TenantId")
               .HasColumnType("int")
               .IsRequired();

        builder.Property(x => x.CreatedAt)
               .HasColumnName("CreatedAt")
               .HasColumnType("datetime")
               .IsRequired();

        builder.Property(x => x.TableId)
               .HasColumnName("TableId")
               .HasColumnType("int")
               .IsRequired();

        // A fixed-length nchar(2) column pads a one-character value with a trailing space when SQL
        // Server stores it.
        builder.Property(x => x.ChangeOperation)
               .HasColumnName("ChangeOperation")
               .HasColumnType("nchar(2)")
               .IsRequired()
               .IsFixedLength()
               .HasMaxLength(2);

        builder.Property(x => x.WebhookUrl)
               .HasColumnName("WebhookUrl")
               .HasColumnType("nvarchar(500)")
               .IsRequired()
               .HasMaxLength(500);

        builder.Property(x => x.Status)
               .HasColumnName("Status")
               .HasColumnType("int")
               .IsRequired();

        builder.Property(x => x.ProcessedAt)
               .HasColumnName("ProcessedAt")
               .HasColumnType("datetime")
               .IsRequired(false);

        // The column holds at most three characters, enough for a three-digit code such as 404.
        builder.Property(x => x.ResponseCode)
               .HasColumnName("ResponseCode")
               .HasColumnType("nvarchar(3)")
               .IsRequired(false)
               .HasMaxLength(3);

        builder.Property(x => x.ResponseContent)
               .HasColumnName("ResponseContent")
               .HasColumnType("nvarchar(500)")
               .IsRequired(false)
               .HasMaxLength(500);

        // RetryCount is required, so every row must carry a count, including zero.
        builder.Property(x => x.RetryCount)
               .HasColumnName("RetryCount")
               .HasColumnType("int")
               .IsRequired();

        // CreatedAt is a datetime column, whose precision is about 3 ms, so two events that close
        // together for the same tenant, table and operation count as duplicates under this index.
        builder.HasIndex(x => new 
        { 
            x.TenantId,
            x.CreatedAt,
            x.TableId,
            x.ChangeOperation
        })
               .HasName("IXU_WebhookEventStatus_TenantCreaTableChange")
               .IsUnique();
    }
}
