/*
 * Maps artopcionesvalortipoatributo onto dbo.artopcionesvalortipoatributo. Each row offers one
 * value under one attribute type for one company, and it also holds a required int orden and an
 * optional external code. The three foreign keys use ClientSetNull, and a unique index stops the
 * same value from being offered twice.
 */
using Microsoft.EntityFrameworkCore;
using ERP.Entities;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
	public class artopcionesvalortipoatributoMap : IEntityTypeConfiguration<artopcionesvalortipoatributo>
    {
        #region Configure
        public void Configure(EntityTypeBuilder<artopcionesvalortipoatributo> builder)
        {
            builder.ToTable("artopcionesvalortipoatributo", "dbo");
            builder.HasKey(x => x.id).HasName("PK_artopcionesvalortipoatributo").IsClustered();
            builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").UseIdentityColumn().IsRequired().ValueGeneratedOnAdd();
            builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
            builder.Property(x => x.valorID).HasColumnName("valorID").HasColumnType("int").IsRequired();
            builder.Property(x => x.tipoatributoID).HasColumnName("tipoatributoID").HasColumnType("int").IsRequired();
            builder.Property(x => x.orden).HasColumnName("orden").HasColumnType("int").IsRequired();
            // This column is optional and limited to 15 characters, by both the column type and
            // HasMaxLength.
            builder.Property(x => x.codigo_externo).HasColumnName("codigo_externo").HasColumnType("nvarchar(15)").IsRequired(false).HasMaxLength(15);

            builder.HasOne(a => a.arttipoatributo).WithMany(b => b.artopcionesvalortipoatributos).HasForeignKey(c => c.tipoatributoID).HasConstraintName("FK_artopcionesvalortipoatributo_tipoatributoID").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.artvalor).WithMany(b => b.artopcionesvalortipoatributos).HasForeignKey(c => c.valorID).HasConstraintName("FK_artopcionesvalortipoatributo_valorID").OnDelete(DeleteBehavior.ClientSetNull);
            builder.HasOne(a => a.empresa).WithMany(b => b.artopcionesvalortipoatributos).HasForeignKey(c => c.empresaID).HasConstraintName("FK_artopcionesvalortipoatributo_empresaID").OnDelete(DeleteBehavior.ClientSetNull);
            // Unique over company, attribute type and value. For example, company 1 with type 4
            // and value 9 can appear only once, while the same value under type 5 is a separate
            // row. Because the company column comes first, the index also serves lookups for one
            // company.
            builder.HasIndex(x => new { x.empresaID, x.tipoatributoID, x.valorID }).IsUnique().HasName("IXU_artopcionesvalortipoatributo");
        }
        #endregion
    }
}
