/*
 * Maps the niiftaxonomia entity to dbo.niiftaxonomia for Entity Framework Core, setting each
 * column's SQL type, length and nullability, an identity key, three required foreign keys and a
 * lookup index. EF Core runs Configure while building the model, so these settings shape both the
 * SQL it generates for queries and any schema created from the model.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping{
    public class niiftaxonomiaMap : IEntityTypeConfiguration<niiftaxonomia>
    {
        public void Configure(EntityTypeBuilder<niiftaxonomia> builder)
        {
            builder.ToTable("niiftaxonomia", "dbo");
            builder.HasKey(x => x.id).HasName("PK_niiftaxonomia");
            // Identity with seed 1 and step 1 means the database assigns 1, 2, 3 and so on, and EF
            // reads the value back after insert, so new entities are added without setting id.
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").ValueGeneratedOnAdd().UseIdentityColumn(1, 1).IsRequired();
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.taxocomponenteID).HasColumnName("taxocomponenteID").HasColumnType("int").IsRequired();
            builder.Property(x => x.idx).HasColumnName("idx").HasColumnType("int").IsRequired();
            // The only optional integer column here, so a row can be stored with no value in
            // idxpadreID.
            builder.Property(x => x.idxpadreID).HasColumnName("idxpadreID").HasColumnType("int").IsRequired(false);
            builder.Property(x => x.xbrlcID).HasColumnName("xbrlcID").HasColumnType("int").IsRequired();
            builder.Property(x => x.nombre).HasColumnName("nombre").HasColumnType("nvarchar(300)").HasMaxLength(300).IsRequired();
            builder.Property(x => x.prefijo).HasColumnName("prefijo").HasColumnType("nvarchar(10)").HasMaxLength(10).IsRequired(false);
            builder.Property(x => x.tipo).HasColumnName("tipo").HasColumnType("nvarchar(50)").HasMaxLength(50).IsRequired();
            // ClientSetNull leaves the database constraint without cascade, so SQL Server rejects
            // deleting an empresa, niiftaxocomponente or niifxbrlc row while rows here still
            // reference it.
            builder.HasOne(a => a.empresa).WithMany(b => b.niiftaxonomias).HasForeignKey(c => c.empresaID).HasConstraintName("FK_niiftaxonomia_empresa").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.niiftaxocomponente).WithMany(b => b.niiftaxonomias).HasForeignKey(c => c.taxocomponenteID).HasConstraintName("FK_niiftaxonomia_niiftaxocomponente").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.niifxbrlc).WithMany(b => b.niiftaxonomias).HasForeignKey(c => c.xbrlcID).HasConstraintName("FK_niiftaxonomia_niifxbrlc").OnDelete(DeleteBehavior.ClientSetNull);
            // The index is not unique and idx is its leading column, so it serves filters on idx,
            // alone or with the other two columns, but not on empresaID alone.
            builder.HasIndex(x => new { x.idx, x.taxocomponenteID, x.empresaID }).HasName("IX_niiftaxonomia_idx");
        }
    }
}
