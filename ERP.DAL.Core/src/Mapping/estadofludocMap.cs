/*
 * Maps estadofludoc to dbo.estadofludoc, with an identity key, a nullable nombre, a required
 * cierradocumento flag, observac text of up to 4000 characters and a nullable enviaemail flag.
 * Each row belongs to one empresa through a required empresaID, and empresa lists these rows in
 * estadofludocs.
 */
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    using ERP.Entities;

    public class estadofludocMap : IEntityTypeConfiguration<estadofludoc>
    {
        public void Configure(EntityTypeBuilder<estadofludoc> builder)
        {
            // Primary Key
            builder.ToTable("estadofludoc", "dbo");
            // The unique index IX_nombre covers nombre alone, so two rows with the same nombre are
            // rejected even when they belong to different empresa values. Because nombre is
            // nullable, the SQL Server provider filters the index it creates to non-null values,
            // so many rows may leave nombre empty.
            builder.HasKey(x => x.id).HasName("PK_estadofludoc").IsClustered();

            // Properties
            // Column id
            builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().UseIdentityColumn();

            // Column nombre
            builder.Property(x => x.nombre).HasColumnName(@"nombre").HasColumnType("nvarchar(50)").IsRequired(false).HasMaxLength(50);

            // Column cierradocumento
            builder.Property(x => x.cierradocumento).HasColumnName(@"cierradocumento").HasColumnType("bit").IsRequired();

            // Column observac
            builder.Property(x => x.observac).HasColumnName(@"observac").HasColumnType("nvarchar(4000)").IsRequired(false).HasMaxLength(4000);

            // Column enviaemail
            builder.Property(x => x.enviaemail).HasColumnName(@"enviaemail").HasColumnType("bit").IsRequired(false);

            // Column empresaID
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();

            // Foreign keys
            builder.HasOne(a => a.empresa)
                   .WithMany(b => b.estadofludocs)
                   .HasForeignKey(c => c.empresaID)
                   .OnDelete(DeleteBehavior.ClientSetNull)
                   .HasConstraintName("FK_estadofludoc_empresa");

            // Indexes
            builder.HasIndex(x => x.nombre).IsUnique().HasName("IX_nombre");
        }
    }
}
