/*
 * Maps artgrupodimseguimientoconfig onto dbo.artgrupodimseguimientoconfig. Its rows hang off an
 * artgrupodimseguimiento through grupodimseguimientoID, each naming a dimensionid and a
 * numerolinea and carrying required bit flags. It follows the artgrupodimarticuloconfig mapping
 * but has eleven flags instead of three. Configure declares the table, key, columns and the single
 * group relation, then calls OnConfigurePartial.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping;

public partial class artgrupodimseguimientoconfigMap : IEntityTypeConfiguration<artgrupodimseguimientoconfig>
{
    public void Configure(EntityTypeBuilder<artgrupodimseguimientoconfig> builder)
    {
        builder.ToTable("artgrupodimseguimientoconfig", "dbo");
        // IsClustered makes the primary key the clustered index on SQL Server, so rows are stored
        // in id order.
        builder.HasKey(x => x.id).HasName("PK_artgrupodimseguimientoconfig").IsClustered();

        builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("bigint").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
        builder.Property(x => x.grupodimseguimientoID).HasColumnName(@"grupodimseguimientoID").HasColumnType("bigint").IsRequired();
        builder.Property(x => x.dimensionid).HasColumnName(@"dimensionid").HasColumnType("int").IsRequired();
        builder.Property(x => x.numerolinea).HasColumnName(@"numerolinea").HasColumnType("int").IsRequired();
        // Every flag column is bit NOT NULL. Adding a flag needs a property on the entity, a line
        // here and a matching column in the table.
        builder.Property(x => x.activo).HasColumnName(@"activo").HasColumnType("bit").IsRequired();
        builder.Property(x => x.activoprecioventa).HasColumnName(@"activoprecioventa").HasColumnType("bit").IsRequired();
        builder.Property(x => x.existenciaprincipales).HasColumnName(@"existenciaprincipales").HasColumnType("bit").IsRequired();
        builder.Property(x => x.recepcionblanco).HasColumnName(@"recepcionblanco").HasColumnType("bit").IsRequired();
        builder.Property(x => x.salidablanco).HasColumnName(@"salidablanco").HasColumnType("bit").IsRequired();
        builder.Property(x => x.inventariofisico).HasColumnName(@"inventariofisico").HasColumnType("bit").IsRequired();
        builder.Property(x => x.inventariofinanciero).HasColumnName(@"inventariofinanciero").HasColumnType("bit").IsRequired();
        builder.Property(x => x.plancoberturadimension).HasColumnName(@"plancoberturadimension").HasColumnType("bit").IsRequired();
        builder.Property(x => x.preciocompra).HasColumnName(@"preciocompra").HasColumnType("bit").IsRequired();
        builder.Property(x => x.precioventa).HasColumnName(@"precioventa").HasColumnType("bit").IsRequired();
        builder.Property(x => x.transferir).HasColumnName(@"transferir").HasColumnType("bit").IsRequired();

        // Foreign keys
        builder.HasOne(a => a.artgrupodimseguimiento).WithMany(b => b.artgrupodimseguimientoconfigs).OnDelete(DeleteBehavior.ClientSetNull).HasForeignKey(c => c.grupodimseguimientoID).HasConstraintName("FK_artgrupodimseguimientoconfig_artgrupodimseguimiento");

        // Called last, so a partial implementation can adjust or override anything set above. A
        // partial void method with no implementing declaration makes this call do nothing.
        OnConfigurePartial(builder);
    }

    partial void OnConfigurePartial(EntityTypeBuilder<artgrupodimseguimientoconfig> builder);
}
