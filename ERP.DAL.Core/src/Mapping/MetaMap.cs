/*
 * Maps the meta entity onto the dbo.meta table for Entity Framework Core, setting each column's
 * SQL Server type, nullability and length, an identity key, the link to empresa and a unique
 * index. Configure runs when this configuration is applied to the model builder, and its settings
 * shape both queries and migrations.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;
using System.Text.Json;

namespace ERP.DAL.Core.Mapping
{
    public class metaMap : IEntityTypeConfiguration<meta>
    {
        public void Configure(EntityTypeBuilder<meta> builder)
        {
            builder.ToTable("meta", "dbo");
            builder.HasKey(x => x.id).HasName("PK_meta").IsClustered();

            builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().UseIdentityColumn().ValueGeneratedOnAdd();
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.activo).HasColumnName(@"activo").HasColumnType("bit").IsRequired();
            builder.Property(x => x.clasemeta).HasColumnName(@"clasemeta").HasColumnType("int").IsRequired();
            builder.Property(x => x.dimensionmeta).HasColumnName(@"dimensionmeta").HasColumnType("int").IsRequired();
            builder.Property(x => x.numperiodoventapromedio).HasColumnName(@"numperiodoventapromedio").HasColumnType("int").IsRequired();
            builder.Property(x => x.nombre).HasColumnName(@"nombre").HasColumnType("nvarchar(100)").IsRequired().HasMaxLength(100);
            builder.Property(x => x.codigoexterno).HasMaxLength(50).HasColumnType("nvarchar(50)").HasColumnName(@"codigoexterno").IsRequired(false); // Añade la propiedad codigoexterno
            builder.Property(x => x.observacion).HasMaxLength(250).HasColumnType("nvarchar(250)").HasColumnName(@"observacion").IsRequired(false); // Añade la propiedad observacion
            // ClientSetNull creates the database constraint without a cascade, so deleting an
            // empresa does not remove its meta rows on the server.
            builder.HasOne(a => a.empresa).WithMany(b => b.metas).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_meta_empresa");
            // Uniqueness spans all four columns. Two metas named Ventas in empresa 1 can coexist
            // only if their dimensionmeta or clasemeta differ. A row matching all four values is
            // rejected by the database.
            builder.HasIndex(x => new { x.empresaID, x.nombre, x.dimensionmeta, x.clasemeta }).IsUnique().HasName("IX_meta_nombre");
        }
    }

}
