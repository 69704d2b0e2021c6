/*
 * Maps WebhookEventStatusLog onto dbo.WebhookEventStatusLog with an identity key, required int
 * columns, an optional Message, and a required link to a WebhookEventStatus whose
 * Webhookeventstatuslogs collection lists these rows.
 */
#pragma warning disable 1591

namespace ERP.DAL.Core.Mapping
{
    using System.Data.Common;
    using ERP.Entities;
    using ERP.Entities.Mobile;
    using System.ComponentModel.DataAnnotations.Schema;
    using Microsoft.EntityFrameworkCore;


    // WebhookEventStatusLog
    public class WebhookEventStatusLogMap : Microsoft.EntityFrameworkCore.IEntityTypeConfiguration<ERP.Entities.WebhookEventStatusLog>
    {
        public void Configure(Microsoft.EntityFrameworkCore.Metadata.Builders.EntityTypeBuilder<ERP.Entities.WebhookEventStatusLog> builder)
        {
            // Table & Column Mappings
            builder.ToTable("WebhookEventStatusLog", "dbo");
            builder.HasKey(x => x.Id).HasName("PK_WebhookEventStatusLog").IsClustered();

            builder.Property(x => x.Id).HasColumnName("Id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn();
            // TenantId and RecordId are plain required ints, and no relationship is configured for
            // them here.
            builder.Property(x => x.TenantId).HasColumnName("TenantId").HasColumnType("int").IsRequired();
            // WebhookEventStatusId is the foreign key of the relationship configured below. It is
            // a required int, and under ClientSetNull EF does not cascade the deletion of a
            // WebhookEventStatus to its log rows.
            builder.Property(x => x.WebhookEventStatusId).HasColumnName("WebhookEventStatusId").HasColumnType("int").IsRequired();
            builder.Property(x => x.Status).HasColumnName("Status").HasColumnType("int").IsRequired();
            builder.Property(x => x.RecordId).HasColumnName("RecordId").HasColumnType("int").IsRequired();
            // Message is the only nullable column, and HasMaxLength(2000) matches the
            // nvarchar(2000) type so EF sizes its parameters to the column.
            builder.Property(x => x.Message).HasColumnName("Message").HasColumnType("nvarchar(2000)").IsRequired(false).HasMaxLength(2000);

            // Foreign keys
            builder.HasOne(a => a.WebhookEventStatus).WithMany(b => b.Webhookeventstatuslogs).HasForeignKey(c => c.WebhookEventStatusId).HasConstraintName("FK_WebhookEventStatusLog_WebhookEventStatus").OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.ClientSetNull);
        }
    }

}
