/*
 * Maps the seguimientoruta entity onto the dbo.seguimientoruta table for Entity Framework Core.
 * Configure names the table, sets an identity key, fixes each column's SQL type, length and
 * nullability, and wires four foreign keys plus one lookup index. Nothing here runs queries: EF
 * Core invokes Configure while building its model, and the resulting metadata shapes the SQL and
 * migrations it generates.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class seguimientorutaMap : IEntityTypeConfiguration<seguimientoruta>
    {
        public void Configure(EntityTypeBuilder<seguimientoruta> builder)
        {
            builder.ToTable("seguimientoruta", "dbo");

            builder.HasKey(x => x.id).HasName("PK_seguimientoruta").IsClustered();

            // The database assigns id on insert, starting at 1 and stepping by 1, so the value is
            // only known after SaveChanges reads back the generated key.
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
            builder.Property(x => x.fechahora).HasColumnName("fechahora").HasColumnType("datetime").IsRequired();
            builder.Property(x => x.geocoordenada).HasColumnName("geocoordenada").HasColumnType("nvarchar(50)").IsRequired(false).HasMaxLength(50);
            builder.Property(x => x.terceroID).HasColumnName("terceroID").HasColumnType("nvarchar(20)").IsRequired().HasMaxLength(20);
            builder.Property(x => x.vendedorID).HasColumnName("vendedorID").HasColumnType("nvarchar(20)").IsRequired().HasMaxLength(20);
            builder.Property(x => x.observacion).HasColumnName("observacion").HasColumnType("nvarchar(1000)").IsRequired().HasMaxLength(1000);
            builder.Property(x => x.tipo).HasColumnName("tipo").HasColumnType("nvarchar(4)").IsRequired(false).HasMaxLength(4);
            builder.Property(x => x.numero).HasColumnName("numero").HasColumnType("nvarchar(10)").IsRequired(false).HasMaxLength(10);
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.geocoordenadarv).HasColumnName("geocoordenadarv").HasColumnType("nvarchar(50)").IsRequired(false).HasMaxLength(50);
            builder.Property(x => x.origen).HasColumnName("origen").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            builder.Property(x => x.extraruta).HasColumnName("extraruta").HasColumnType("bit").IsRequired();
            // Nullable column, so the link to rutavenprogramacion below is optional and a row can
            // exist with no rutavenprogramacion at all.
            builder.Property(x => x.rutavenprogramacionID).HasColumnName("rutavenprogramacionID").HasColumnType("int").IsRequired(false);

            builder.HasOne(a => a.empresa).WithMany(b => b.seguimientorutas).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_seguimientoruta_empresa");
            // Because this key is optional, ClientSetNull clears rutavenprogramacionID on tracked
            // rows when their rutavenprogramacion is deleted. The database constraint itself does
            // not cascade, so untracked rows that still reference it block the delete.
            builder.HasOne(a => a.rutavenprogramacion).WithMany(b => b.seguimientorutas).HasForeignKey(c => c.rutavenprogramacionID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_seguimientoruta_rutavenprogramacion");
            builder.HasOne(a => a.tercero_terceroID).WithMany(b => b.seguimientorutas_terceroID).HasForeignKey(c => c.terceroID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_seguimientoruta_tercero");
            builder.HasOne(a => a.vendedor).WithMany(b => b.seguimientorutas_vendedorID).HasForeignKey(c => c.vendedorID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_seguimientoruta_vendedor");

            // Non-unique composite index. Lookups filtering on terceroID, or on terceroID and
            // vendedorID, can seek on it, while one filtering only on tipo or numero cannot.
            builder.HasIndex(x => new { x.terceroID, x.vendedorID, x.tipo, x.numero}).HasName("IX_seguimientoruta_tervendtipnum");
        }
    }
}
