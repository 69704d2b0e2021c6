/*
 * Maps the Tenant entity to table lic.Tenant for Entity Framework Core, which calls Configure once
 * while building its model. It ties each tenant one-to-one to a user account resource, and a
 * unique index on that foreign key keeps two tenants from sharing one resource.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping 
{
    public class TenantMap : IEntityTypeConfiguration<Tenant>
    {
        public void Configure(EntityTypeBuilder<Tenant> builder) 
        {
            builder.ToTable("Tenant", "lic");
            builder.HasKey(x => x.Id).HasName("PK_Tenant").IsClustered();

            // The key is filled by the database from the sequence [lic].[TenantSeq] when no value
            // is supplied, not by an identity column.
            builder.Property(x => x.Id).HasColumnType("int").HasColumnName(@"Id").IsRequired().HasDefaultValueSql(@"NEXT VALUE FOR [lic].[TenantSeq]");
            builder.Property(x => x.UserAccountResourceId).HasColumnType("int").HasColumnName(@"UserAccountResourceId").IsRequired();


            // Foreign keys
            builder.HasOne<ERP.Entities.UserAccountResource>(a => a.UserAccountResource).WithOne(b => b.Tenant).HasForeignKey<ERP.Entities.Tenant>(c => c.UserAccountResourceId).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_Tenant_UserAccountResource");

            // Indexes
            builder.HasIndex(x => x.UserAccountResourceId).HasName("IKU_Tenant").IsUnique();
            builder.HasIndex(x => x.UserAccountResourceId).HasName("IX_Tenant_UserAccountResourceId");
        }
    }
}
