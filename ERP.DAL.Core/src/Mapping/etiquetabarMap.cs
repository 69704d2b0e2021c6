/*
 * Maps etiquetabar to dbo.etiquetabar, keyed on its nombre text rather than a numeric id. It has a
 * required diseno column of unbounded text and a required empresaID that links each row to one
 * empresa.
 */
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    using ERP.Entities;

    public class etiquetabarMap : IEntityTypeConfiguration<etiquetabar>
    {
        public void Configure(EntityTypeBuilder<etiquetabar> builder)
        {
            // Primary Key
            builder.ToTable("etiquetabar", "dbo");
            // Because the key is nombre with ValueGeneratedNever, the caller must supply a
            // non-null nombre of at most 30 characters before inserting. That nombre must be
            // unique across the whole table, not just within one empresa.
            builder.HasKey(x => x.nombre).HasName("PK_etiquetabar").IsClustered();

            // Properties
            // Column nombre
            builder.Property(x => x.nombre).HasColumnName(@"nombre").HasColumnType("nvarchar(30)").IsRequired().HasMaxLength(30).ValueGeneratedNever();

            // Column diseno
            builder.Property(x => x.diseno).HasColumnName(@"diseno").HasColumnType("nvarchar(max)").IsRequired();

            // Column empresaID
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();

            // Foreign keys
            builder.HasOne(a => a.empresa)
                   .WithMany(b => b.etiquetabares)
                   .HasForeignKey(c => c.empresaID)
                   .OnDelete(DeleteBehavior.ClientSetNull)
                   .HasConstraintName("FK_etiquetabar_empresa");
        }
    }
}
