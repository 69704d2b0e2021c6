/*
 * Maps unidadorganizativa in the th schema for Entity Framework Core as a tree of units keyed by a
 * short code. Each unit belongs to one empresa, may name a tercero as its responsable, and may
 * point to a parent unit through codigopadre. The parent link is a self-reference, so one table
 * holds the whole hierarchy.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class unidadorganizativaMap : IEntityTypeConfiguration<unidadorganizativa>
    {
        public void Configure(EntityTypeBuilder<unidadorganizativa> builder)
        {
            builder.ToTable("unidadorganizativa", "th");
            builder.HasKey(x => x.codigo).HasName("PK_unidadorganizativa").IsClustered();

            // The key is a code of at most 4 characters, and the caller must supply it because it
            // is never generated.
            builder.Property(x => x.codigo).HasColumnName(@"codigo").HasColumnType("nvarchar(4)").IsRequired().HasMaxLength(4).ValueGeneratedNever();
            builder.Property(x => x.codigopadre).HasColumnName(@"codigopadre").HasColumnType("nvarchar(4)").IsRequired(false).HasMaxLength(4);
            builder.Property(x => x.nombre).HasColumnName(@"nombre").HasColumnType("nvarchar(50)").IsRequired().HasMaxLength(50);
            builder.Property(x => x.responsableID).HasColumnName("responsableID").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);
            builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();

            // Foreign keys
            builder.HasOne(a => a.empresa).WithMany(b => b.unidadorganizativas).HasForeignKey(c => c.empresaID).HasConstraintName("FK_unidadorganizativa_empresa").OnDelete(DeleteBehavior.ClientSetNull); // FK_unidadorganizativa_empresa
            builder.HasOne(a => a.tercero).WithMany(b => b.unidadorganizativas).HasForeignKey(c => c.responsableID).HasConstraintName("FK_areaorganizativa_tercero").OnDelete(DeleteBehavior.ClientSetNull); // FK_areaorganizativa_tercero
            // Self-reference: codigopadre holds another row's codigo, or null for a top unit, and
            // the parent's unidadorganizativas collection lists its children.
            builder.HasOne(a => a.unidadorganizativa_codigopadre).WithMany(b => b.unidadorganizativas).HasForeignKey(c => c.codigopadre).HasConstraintName("FK_areaorganizativa_areaorganizativa").OnDelete(DeleteBehavior.ClientSetNull); // FK_areaorganizativa_areaorganizativa
        }
    }
}
