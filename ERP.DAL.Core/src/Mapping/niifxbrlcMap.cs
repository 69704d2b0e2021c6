/*
 * Maps niifxbrlc to dbo.niifxbrlc with a clustered identity key, a required codigo, an optional
 * referencia and a required link to empresa, and makes codigo unique within each company.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class niifxbrlcMap : IEntityTypeConfiguration<niifxbrlc>
    {
        public void Configure(EntityTypeBuilder<niifxbrlc> builder)
        {
            builder.ToTable("niifxbrlc", "dbo");
            builder.HasKey(x => x.id).HasName("PK_niifxbrlc").IsClustered(true);
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").ValueGeneratedOnAdd().UseIdentityColumn(1, 1).IsRequired();
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.codigo).HasColumnName("codigo").HasColumnType("nvarchar(250)").HasMaxLength(250).IsRequired();
            builder.Property(x => x.referencia).HasColumnName("referencia").HasColumnType("nvarchar(300)").HasMaxLength(300).IsRequired(false);
            builder.HasOne(a => a.empresa).WithMany(b => b.niifxbrlcs).HasForeignKey(c => c.empresaID).HasConstraintName("FK_niifxbrlc_empresa").OnDelete(DeleteBehavior.ClientSetNull);
            // Uniqueness covers the pair, so companies 1 and 2 may both hold codigo "A", but
            // company 1 cannot hold "A" twice; the second insert fails with a duplicate-key error.
            builder.HasIndex(x => new { x.empresaID, x.codigo }).HasName("IX_niifxbrlc_codigo").IsUnique();
        }
    }
}
