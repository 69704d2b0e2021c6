/*
 * Maps metaitem to dbo.metaitem with an identity int key, a required date range and four
 * numeric(24,8) amounts. It also sets six foreign keys to articulo, empresa, grupo, marca, meta
 * and tercero. articuloID, grupoID and marcaID are nullable, while a composite unique index allows
 * one row per combination of all scoping columns and dates. EF Core runs Configure while building
 * the model.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class metaitemMap : IEntityTypeConfiguration<metaitem>
    {

        public void Configure(EntityTypeBuilder<metaitem> builder)
        {
            builder.ToTable("metaitem", "dbo")
           .HasKey(x => x.id).HasName("PK_metaitem").IsClustered(true);
            builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd()
            .UseIdentityColumn(seed: 1, increment: 1);
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.metaID).HasColumnName(@"metaID").HasColumnType("int").IsRequired();
            // vendedorID is required and is the foreign key to tercero, so every row must
            // reference an existing tercero.
            builder.Property(x => x.vendedorID).HasColumnName(@"vendedorID").HasColumnType("nvarchar(20)").IsRequired().HasMaxLength(20);
            builder.Property(x => x.articuloID).HasColumnName(@"articuloID").HasColumnType("nvarchar(35)").IsRequired(false).HasMaxLength(35);
            builder.Property(x => x.grupoID).HasColumnName(@"grupoID").HasColumnType("nvarchar(8)").IsRequired(false).HasMaxLength(8);
            builder.Property(x => x.marcaID).HasColumnName(@"marcaID").HasColumnType("nvarchar(8)").IsRequired(false).HasMaxLength(8);
            // Both dates are SQL date columns, so any time of day in the DateTime values is not
            // stored.
            builder.Property(x => x.fdesde).HasColumnName(@"fdesde").HasColumnType("date").IsRequired();
            builder.Property(x => x.fhasta).HasColumnName(@"fhasta").HasColumnType("date").IsRequired();
            // numeric(24,8) holds up to 16 digits before the point and 8 after; all four amounts
            // use this same type.
            builder.Property(x => x.valormeta).HasColumnName(@"valormeta").HasColumnType("numeric(24,8)").IsRequired();
            builder.Property(x => x.valorcumplido).HasColumnName(@"valorcumplido").HasColumnType("numeric(24,8)").IsRequired();
            builder.Property(x => x.porcencumplimiento).HasColumnName(@"porcencumplimiento").HasColumnType("numeric(24,8)").IsRequired();
            builder.Property(x => x.valorpendiente).HasColumnName(@"valorpendiente").HasColumnType("numeric(24,8)").IsRequired();
            // All six relationships use ClientSetNull, so the database has no cascade delete.
            // Removing a referenced articulo, grupo, marca, meta, tercero or empresa does not
            // remove its metaitem rows.
            builder.HasOne(a => a.articulo).WithMany(b => b.metaitems).HasConstraintName("FK_metaitem_articulo").HasForeignKey(c => c.articuloID).OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.empresa).WithMany(b => b.metaitems).HasConstraintName("FK_metaitem_empresa").HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.grupo).WithMany(b => b.metaitems).HasConstraintName("FK_metaitem_grupo").HasForeignKey(c => c.grupoID).OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.marca).WithMany(b => b.metaitems).HasConstraintName("FK_metaitem_marca").HasForeignKey(c => c.marcaID).OnDelete(DeleteBehavior.ClientSetNull);
            // The constraint is named FK_metaitem_metanombre although the navigation is meta.
            // Migrations and database errors report this name.
            builder.HasOne(a => a.meta).WithMany(b => b.metaitems).HasConstraintName("FK_metaitem_metanombre").HasForeignKey(c => c.metaID).OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.tercero).WithMany(b => b.metaitems).HasConstraintName("FK_metaitem_tercero").HasForeignKey(c => c.vendedorID).OnDelete(DeleteBehavior.ClientSetNull);
            // Unique over eight columns, so two rows may share company, meta, vendedor and dates
            // only if they differ in articuloID, grupoID or marcaID. A second row equal in all
            // eight columns is rejected by the database at SaveChanges.
            builder.HasIndex(x => new { empresaID = x.empresaID, metaID = x.metaID, vendedorID = x.vendedorID, fdesde = x.fdesde, fhasta = x.fhasta, articuloID = x.articuloID, grupoID = x.grupoID, marcaID = x.marcaID }).IsUnique().HasName("IXU_metaitem");
        }
    }
}
