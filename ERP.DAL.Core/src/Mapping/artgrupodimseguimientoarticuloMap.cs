/*
 * Maps artgrupodimseguimientoarticulo onto dbo.artgrupodimseguimientoarticulo, with the same shape
 * as the artgrupodimarticuloarticulo mapping but for an artgrupodimseguimiento group: each row
 * ties one articulobase to one group inside one empresa. Configure declares the table, identity
 * key and the three required ID columns, then the three relations, then calls OnConfigurePartial.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping;

public partial class artgrupodimseguimientoarticuloMap : IEntityTypeConfiguration<artgrupodimseguimientoarticulo>
{
    public void Configure(EntityTypeBuilder<artgrupodimseguimientoarticulo> builder)
    {
        builder.ToTable("artgrupodimseguimientoarticulo", "dbo");
        builder.HasKey(x => x.id).HasName("PK_artgrupodimseguimientoarticulo").IsClustered();

        builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("bigint").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
        builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();
        builder.Property(x => x.articulobaseID).HasColumnName(@"articulobaseID").HasColumnType("bigint").IsRequired();
        builder.Property(x => x.grupodimseguimientoID).HasColumnName(@"grupodimseguimientoID").HasColumnType("bigint").IsRequired();

        // Foreign keys
        builder.HasOne(a => a.artgrupodimseguimiento).WithMany(b => b.artgrupodimseguimientoarticulos).OnDelete(DeleteBehavior.ClientSetNull).HasForeignKey(c => c.grupodimseguimientoID).HasConstraintName("FK_artgrupodimseguimientoarticulo_artgrupodimseguimiento");
        // Each WithMany names the collection on the principal type that holds these rows. For
        // example, articulobase.artgrupodimseguimientoarticulos lists every link of that
        // articulobase.
        builder.HasOne(a => a.articulobase).WithMany(b => b.artgrupodimseguimientoarticulos).OnDelete(DeleteBehavior.ClientSetNull).HasForeignKey(c => c.articulobaseID).HasConstraintName("FK_artgrupodimseguimientoarticulo_articulobase");
        // With ClientSetNull, only entities tracked by the context have the key cleared when a
        // principal is deleted; the database constraint itself takes no action.
        builder.HasOne(a => a.empresa).WithMany(b => b.artgrupodimseguimientoarticulos).OnDelete(DeleteBehavior.ClientSetNull).HasForeignKey(c => c.empresaID).HasConstraintName("FK_artgrupodimseguimientoarticulo_empresa");

        OnConfigurePartial(builder);
    }

    partial void OnConfigurePartial(EntityTypeBuilder<artgrupodimseguimientoarticulo> builder);
}
