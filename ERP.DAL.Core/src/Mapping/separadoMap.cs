/*
 * Maps the separado entity onto dbo.separado for EF Core, giving it an identity key, a
 * four-decimal quantity, a row-version column for optimistic concurrency and three foreign keys.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class separadoMap : IEntityTypeConfiguration<separado>
    {
        public void Configure(EntityTypeBuilder<separado> builder)
        {
            builder.ToTable("separado", "dbo");

            builder.HasKey(x => x.id).HasName("PK_separado").IsClustered();

            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
            builder.Property(x => x.articuloID).HasColumnName("articuloID").HasColumnType("nvarchar(35)").IsRequired().HasMaxLength(35);
            builder.Property(x => x.bodegaID).HasColumnName("bodegaID").HasColumnType("nvarchar(6)").IsRequired().HasMaxLength(6);
            builder.Property(x => x.cantidad).HasColumnName("cantidad").HasColumnType("decimal(15,4)").IsRequired();
            // SQL Server sets versionfila on every write, and EF Core adds it to the WHERE clause
            // of updates and deletes. If another writer changed the row first, no row matches and
            // EF Core throws DbUpdateConcurrencyException.
            builder.Property(x => x.versionfila).HasColumnName("versionfila").HasColumnType("timestamp(8)").IsRequired().HasMaxLength(8).IsFixedLength().IsRowVersion();
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();

            // No OnDelete is given here, so EF Core's default for this required key applies, which
            // is cascade: deleting an articulo also deletes its separado rows.
            builder.HasOne(a => a.articulo).WithMany(b => b.separados).HasForeignKey(c => c.articuloID).HasConstraintName("FK_separado_articulo");
            builder.HasOne(a => a.bodega).WithMany(b => b.separados).HasForeignKey(c => c.bodegaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_separado_bodega");
            builder.HasOne(a => a.empresa).WithMany(b => b.separados).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_separado_empresa");
            // Unique index: the database rejects a second row with the same articuloID, bodegaID
            // and empresaID.
            builder.HasIndex(x => new { x.articuloID, x.bodegaID, x.empresaID}).HasName("IX_separado_artbod").IsUnique();
        }
    }
}
