/*
 * Maps the dpto entity to dbo.dpto, keyed by a text codigo that the caller supplies. Rows form a
 * tree through dptopadreID, which points at another dpto, and each row also belongs to a company
 * and a country. The versionfila rowversion makes EF Core check for concurrent edits when it
 * updates or deletes a row.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class dptoMap : IEntityTypeConfiguration<dpto>
    {
        public void Configure(EntityTypeBuilder<dpto> builder)
        {
            builder.ToTable("dpto", "dbo");

            builder.HasKey(x => x.codigo).IsClustered(true).HasName("PK_dpto");
            // With ValueGeneratedNever, EF Core sends codigo as given, so it must be set, at most
            // 5 characters long, before the row is added.
            builder.Property(x => x.codigo).IsRequired().ValueGeneratedNever().HasMaxLength(5).HasColumnName("codigo").HasColumnType("nvarchar(5)");
            builder.Property(x => x.nombre).IsRequired().HasMaxLength(50).HasColumnName("nombre").HasColumnType("nvarchar(50)");
            builder.Property(x => x.paisID).IsRequired().HasMaxLength(3).HasColumnName("paisID").HasColumnType("nvarchar(3)");
            // SQL Server rewrites this 8-byte value on every write. EF Core puts it in the WHERE
            // clause of updates and deletes and throws DbUpdateConcurrencyException when another
            // writer changed the row first.
            builder.Property(x => x.versionfila).IsRequired().IsFixedLength().HasMaxLength(8).IsRowVersion().HasColumnName("versionfila").HasColumnType("timestamp(8)");
            builder.Property(x => x.creadopor).IsRequired(false).HasMaxLength(25).HasColumnName("creadopor").HasColumnType("nvarchar(25)");
            builder.Property(x => x.fcreo).IsRequired(false).HasColumnName("fcreo").HasColumnType("datetime");
            builder.Property(x => x.modifipor).IsRequired(false).HasMaxLength(25).HasColumnName("modifipor").HasColumnType("nvarchar(25)");
            builder.Property(x => x.fupdate).IsRequired(false).HasColumnName("fupdate").HasColumnType("datetime");
            builder.Property(x => x.empresaID).IsRequired().HasColumnName("empresaID").HasColumnType("int");
            // id is neither the key nor generated here, but the unique IX_dpto_id index still
            // rejects two rows with the same value.
            builder.Property(x => x.id).IsRequired().HasColumnName("id").HasColumnType("bigint");
            builder.Property(x => x.dptopadreID).IsRequired(false).HasMaxLength(5).HasColumnName("dptopadreID").HasColumnType("nvarchar(5)");

            // A null dptopadreID marks a top-level department.
            builder.HasOne(a => a.dptopadre).WithMany(b => b.dptos).HasForeignKey(c => c.dptopadreID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_dpto_dptopadre");
            builder.HasOne(a => a.empresa).WithMany(b => b.dptos).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_dpto_empresa");
            builder.HasOne(a => a.pais).WithMany(b => b.dptos).HasForeignKey(c => c.paisID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_dpto_pais");

            builder.HasIndex(x => x.id).IsUnique().HasName("IX_dpto_id");
            builder.HasIndex(x => new { x.codigo, x.paisID }).IsUnique().HasName("IX_dpto_pais");
        }
    }
}
