/*
 * Maps artcostoarticulo onto dbo.artcostoarticulo. Each row holds a vrcostopromedio value for one
 * article and company over a fechadesde–fechahasta range, and is linked to both its articulo and
 * its empresa. Two indexes support searches by start date and keep the same range from being
 * stored twice for one article.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class artcostoarticuloMap : IEntityTypeConfiguration<artcostoarticulo>
    {
        public void Configure(EntityTypeBuilder<artcostoarticulo> builder)
        {
            builder.ToTable("artcostoarticulo", "dbo");
      		builder.HasKey(x => x.id).IsClustered().HasName("PK_artcostoarticulo");

			builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
			builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();
			// articuloID is a string of up to 35 characters, so the articulo key it references is
			// textual, not numeric.
			builder.Property(x => x.articuloID).HasColumnName("articuloID").HasColumnType("nvarchar(35)").IsRequired().HasMaxLength(35);
			builder.Property(x => x.fechadesde).HasColumnName("fechadesde").HasColumnType("date").IsRequired();
			builder.Property(x => x.fechahasta).HasColumnName("fechahasta").HasColumnType("date").IsRequired();
			// numeric(15,2) holds at most 13 digits before the decimal point and 2 after it.
			builder.Property(x => x.vrcostopromedio).HasColumnName("vrcostopromedio").HasColumnType("numeric(15,2)").IsRequired();
			builder.Property(x => x.fupdate).HasColumnName("fupdate").HasColumnType("datetime").IsRequired();

			// Foreign keys

			builder.HasOne(a => a.articulo).WithMany(b => b.artcostoarticulos).HasForeignKey(c => c.articuloID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_artcostoarticulo_articulo");
 
			builder.HasOne(a => a.empresa).WithMany(b => b.artcostoarticulos).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_artcostoarticulo_empresa");
 

            builder.HasIndex(x => x.fechadesde).HasName("IX_artcostoarticulo_fechadesde");
            // The unique index compares exact bounds only: a company and article cannot repeat an
            // identical fechadesde and fechahasta pair, but overlapping ranges with different
            // bounds are not blocked here.
            builder.HasIndex(x => new { x.empresaID, x.articuloID, x.fechadesde, x.fechahasta }).HasName("IXU_artcostoarticulo_articulofecha").IsUnique();
        }
    }
}
