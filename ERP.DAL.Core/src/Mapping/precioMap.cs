/*
 * Maps the precio entity onto dbo.precio for EF Core, declaring column types, three indexes and
 * foreign keys to articulo, empresa, listprecio and presentacion. Each row is keyed by an identity
 * id, while a separate unique index stops business combinations from repeating.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping;

public class precioMap : IEntityTypeConfiguration<precio>
{
    public void Configure(EntityTypeBuilder<precio> builder)
    {
        builder.ToTable("precio", "dbo");
        // The key constraint is named PK_precio_1 because the unique index below uses the name
        // PK_precio, and two indexes on one table cannot share a name.
        builder.HasKey(x => x.id).HasName("PK_precio_1");
        // map
        builder.Property(x => x.id).HasColumnType("int").HasColumnName("id").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn();
        builder.Property(x => x.articuloID).HasColumnType("nvarchar(35)").HasColumnName("articuloID").IsRequired().HasMaxLength(35);
        builder.Property(x => x.presentacionID).HasColumnType("int").HasColumnName("presentacionID");
        builder.Property(x => x.listprecioID).HasColumnType("nvarchar(6)").HasColumnName("listprecioID").HasMaxLength(6);
        // numeric(15,2) holds thirteen integer digits and two decimals, for example
        // 1234567890123.45, and cantidad, valor and valormiva all use this scale.
        builder.Property(x => x.cantidad).HasColumnType("numeric(15,2)").HasColumnName("cantidad").IsRequired();
        builder.Property(x => x.valor).HasColumnType("numeric(15,2)").HasColumnName("valor").IsRequired();
        builder.Property(x => x.espos).HasColumnType("bit").HasColumnName("espos").IsRequired();
        builder.Property(x => x.fcreo).HasColumnType("datetime").HasColumnName("fcreo");
        builder.Property(x => x.modifipor).HasColumnType("nvarchar(25)").HasColumnName("modifipor").HasMaxLength(25);
        builder.Property(x => x.creadopor).HasColumnType("nvarchar(25)").HasColumnName("creadopor").HasMaxLength(25);
        builder.Property(x => x.fupdate).HasColumnType("datetime").HasColumnName("fupdate");
        // Both putilidadauto columns are numeric(12,2), up to 9,999,999,999.99, and are required,
        // so every insert must supply them.
        builder.Property(x => x.putilidadauto).HasColumnType("numeric(12,2)").HasColumnName("putilidadauto").IsRequired();
        builder.Property(x => x.putilidadauto2).HasColumnType("numeric(12,2)").HasColumnName("putilidadauto2").IsRequired();
        builder.Property(x => x.restric).HasColumnType("bit").HasColumnName("restric").IsRequired();
        builder.Property(x => x.valormiva).HasColumnType("numeric(15,2)").HasColumnName("valormiva").IsRequired();
        builder.Property(x => x.empresaID).HasColumnType("int").HasColumnName("empresaID").IsRequired();
        // indexes
        builder.HasIndex(x => new { x.articuloID, x.espos }).HasDatabaseName("idx3");
        builder.HasIndex(x => x.listprecioID).HasDatabaseName("IX_listprecioID");
        // Only one row may exist per article, presentation, list, quantity and espos. A second row
        // matching all five with cantidad 10 fails on insert, while the same row with cantidad 12
        // is accepted.
        builder.HasIndex(x => new { x.articuloID, x.presentacionID, x.listprecioID, x.cantidad, x.espos }).IsUnique().HasDatabaseName("PK_precio");
        // associations
        builder
            .HasOne<articulo>(a => a.articulo)
            .WithMany(b => b.precios)
            .HasForeignKey(c => c.articuloID)
            .HasConstraintName("FK_precio_articulo");
        // The articulo link above sets no OnDelete, so EF's default applies, which is Cascade for
        // the required articuloID. This link and the next two use ClientSetNull, so the database
        // refuses to delete a company, list or presentation that still has price rows.
        builder
            .HasOne<empresa>(a => a.empresa)
            .WithMany(b => b.precios)
            .HasForeignKey(c => c.empresaID)
            .OnDelete(DeleteBehavior.ClientSetNull)
            .HasConstraintName("FK_precio_empresa");
        builder
            .HasOne<listprecio>(a => a.listprecio)
            .WithMany(b => b.precios)
            .HasForeignKey(c => c.listprecioID)
            .OnDelete(DeleteBehavior.ClientSetNull)
            .HasConstraintName("FK_precio_listprecio");
        // presentacionID and listprecioID are nullable, so a price need not name a presentation or
        // list, and EF can null these keys on tracked prices when the principal is deleted.
        builder
            .HasOne<presentacion>(a => a.presentacion)
            .WithMany(b => b.precios)
            .HasForeignKey(c => c.presentacionID)
            .OnDelete(DeleteBehavior.ClientSetNull)
            .HasConstraintName("FK_precio_presentacion");
    }
}
