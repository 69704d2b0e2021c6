/*
 * Configures how EF Core stores artgrupoctasvigencia rows in dbo.artgrupoctasvigencia. Each row
 * ties an articulo to a grupoctas for the span from fechadesde to fechahasta, with two audit
 * columns recording who created it and when.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.DAL.Core.Mapping
{
    public class artgrupoctasvigenciaMap : IEntityTypeConfiguration<artgrupoctasvigencia>
    {
        public void Configure(EntityTypeBuilder<artgrupoctasvigencia> builder)
        {
            builder.ToTable("artgrupoctasvigencia", "dbo");
			builder.HasKey(x => x.id).HasName("PK_artgrupoctasvigencia").IsClustered(true);
			builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").UseIdentityColumn(1, 1).IsRequired(true).ValueGeneratedOnAdd();
			// The foreign key to articulo is text, and HasMaxLength repeats the column's limit of
			// 35 so that EF's length and the schema agree.
			builder.Property(x => x.articuloID).HasColumnName("articuloID").HasColumnType("nvarchar(35)").IsRequired(true).HasMaxLength(35);
			builder.Property(x => x.grupoctasID).HasColumnName("grupoctasID").HasColumnType("nvarchar(6)").IsRequired(true).HasMaxLength(6);
			builder.Property(x => x.fechadesde).HasColumnName("fechadesde").HasColumnType("datetime").IsRequired(true);
			builder.Property(x => x.fechahasta).HasColumnName("fechahasta").HasColumnType("datetime").IsRequired(true);
			// Only the two audit columns are optional, and nothing in this mapping fills them, so
			// they stay null unless the caller sets them.
			builder.Property(x => x.creadopor).HasColumnName("creadopor").HasColumnType("nvarchar(50)").IsRequired(false).HasMaxLength(50);
			builder.Property(x => x.fechacreacion).HasColumnName("fechacreacion").HasColumnType("datetime").IsRequired(false);
			// Under ClientSetNull, the database constraint gets no cascade rule, so deleting an
			// articulo does not remove its period rows.
			builder.HasOne(a => a.articulo).WithMany(b => b.artgrupoctasvigencias).HasForeignKey(c => c.articuloID).HasConstraintName("FK_artgrupoctasvigencia_articulo").OnDelete(DeleteBehavior.ClientSetNull);
			builder.HasOne(a => a.grupoctas).WithMany(b => b.artgrupoctasvigencias).HasForeignKey(c => c.grupoctasID).HasConstraintName("FK_artgrupoctasvigencia_grupoctas").OnDelete(DeleteBehavior.ClientSetNull);
			// An article and group pair may have several rows only if each has a different
			// fechadesde, so two rows starting on the same day are rejected. Overlapping ranges
			// with different start dates are not checked here.
			builder.HasIndex(x => new { x.articuloID, x.grupoctasID, x.fechadesde }).HasName("IXU_artgrupoctasvigencia_articulogrupoctasID").IsUnique(true);
		
		}
    }
}
