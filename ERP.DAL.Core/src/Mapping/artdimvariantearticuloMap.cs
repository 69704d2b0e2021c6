/*
 * Maps artdimvariantearticulo onto dbo.artdimvariantearticulo. Each row must reference an
 * articulobase and may reference an artestilo, arttamano, artconfiguracion and artcolor.
 * dimensionarticulo and relacioninstancia are plain required integers with no relationship
 * configured. Every link uses ClientSetNull, so the database itself takes no action when a
 * referenced row is deleted.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
    public class artdimvariantearticuloMap : IEntityTypeConfiguration<artdimvariantearticulo>
    {
        public void Configure(EntityTypeBuilder<artdimvariantearticulo> builder)
        {
            builder.ToTable("artdimvariantearticulo", "dbo");
      		builder.HasKey(x => x.id).IsClustered().HasName("PK_artdimvariantearticulo");

			builder.Property(x => x.id).HasColumnName("id").HasColumnType("bigint").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
			builder.Property(x => x.dimensionarticulo).HasColumnName("dimensionarticulo").HasColumnType("int").IsRequired();
			builder.Property(x => x.articulobaseID).HasColumnName("articulobaseID").HasColumnType("bigint").IsRequired();
			builder.Property(x => x.relacioninstancia).HasColumnName("relacioninstancia").HasColumnType("int").IsRequired();
			// The four dimension keys are nullable, so a variant can leave any of them unset;
			// colorID and configuracionID match the bigint keys of artcolor and artconfiguracion.
			builder.Property(x => x.estiloID).HasColumnName("estiloID").HasColumnType("bigint").IsRequired(false);
			builder.Property(x => x.tamanoID).HasColumnName("tamanoID").HasColumnType("bigint").IsRequired(false);
			builder.Property(x => x.configuracionID).HasColumnName("configuracionID").HasColumnType("bigint").IsRequired(false);
			builder.Property(x => x.colorID).HasColumnName("colorID").HasColumnType("bigint").IsRequired(false);

			// Foreign keys

			builder.HasOne(a => a.artcolor).WithMany(b => b.artdimvariantearticulos).HasForeignKey(c => c.colorID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_artdimvariantearticulo_artcolor");
 
			// Under ClientSetNull, EF Core clears configuracionID only on variant rows it is
			// tracking when their configuration is deleted. Untracked rows keep the reference, so
			// the database rejects that delete.
			builder.HasOne(a => a.artconfiguracion).WithMany(b => b.artdimvariantearticulos).HasForeignKey(c => c.configuracionID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_artdimvariantearticulo_artconfiguracion");
 
			builder.HasOne(a => a.artestilo).WithMany(b => b.artdimvariantearticulos).HasForeignKey(c => c.estiloID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_artdimvariantearticulo_artestilo");
 
			// articulobaseID is required and cannot be set to null, so deleting a base article
			// that still has variant rows fails instead.
			builder.HasOne(a => a.articulobase).WithMany(b => b.artdimvariantearticulos).HasForeignKey(c => c.articulobaseID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_artdimvariantearticulo_articulobase");
 
			builder.HasOne(a => a.arttamano).WithMany(b => b.artdimvariantearticulos).HasForeignKey(c => c.tamanoID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_artdimvariantearticulo_arttamano");
 

        }
    }
}
