/*
 * Maps artgrupodimalmacenamientoconfig to a table in dbo holding per-dimension settings for an
 * artgrupodimalmacenamiento. Each row names a dimension by dimensionid, carries a line number, and
 * holds a set of required bit flags that describe how that dimension is used.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.DAL.Core.Mapping
{
    public class artgrupodimalmacenamientoconfigMap : IEntityTypeConfiguration<artgrupodimalmacenamientoconfig>
    {
        public void Configure(EntityTypeBuilder<artgrupodimalmacenamientoconfig> builder)
        {
            builder.ToTable("artgrupodimalmacenamientoconfig", "dbo");
			builder.HasKey(x => x.id).HasName("PK_artgrupodimalmacenamientoconfig").IsClustered(true);
			builder.Property(x => x.id).HasColumnName("id").HasColumnType("bigint").UseIdentityColumn(1, 1).IsRequired(true).ValueGeneratedOnAdd();
			builder.Property(x => x.grupodimalmacenamientoID).HasColumnName("grupodimalmacenamientoID").HasColumnType("bigint").IsRequired(true);
			// This mapping gives dimensionid no foreign key or navigation, so here it is a plain
			// int.
			builder.Property(x => x.dimensionid).HasColumnName("dimensionid").HasColumnType("int").IsRequired(true);
			// No index covers grupodimalmacenamientoID together with numerolinea or dimensionid,
			// so this mapping does not stop one group from repeating a line number or a dimension.
			builder.Property(x => x.numerolinea).HasColumnName("numerolinea").HasColumnType("int").IsRequired(true);
			// Every flag column is NOT NULL bit, so a row cannot be saved with any flag left null.
			builder.Property(x => x.activo).HasColumnName("activo").HasColumnType("bit").IsRequired(true);
			builder.Property(x => x.recepcionblanco).HasColumnName("recepcionblanco").HasColumnType("bit").IsRequired(true);
			builder.Property(x => x.salidablanco).HasColumnName("salidablanco").HasColumnType("bit").IsRequired(true);
			builder.Property(x => x.inventariofisico).HasColumnName("inventariofisico").HasColumnType("bit").IsRequired(true);
			builder.Property(x => x.inventariofinanciero).HasColumnName("inventariofinanciero").HasColumnType("bit").IsRequired(true);
			builder.Property(x => x.plancoberturadimension).HasColumnName("plancoberturadimension").HasColumnType("bit").IsRequired(true);
			builder.Property(x => x.preciocompra).HasColumnName("preciocompra").HasColumnType("bit").IsRequired(true);
			builder.Property(x => x.precioventa).HasColumnName("precioventa").HasColumnType("bit").IsRequired(true);
			// Config rows depend on their group through a required key, and under ClientSetNull,
			// deleting the group does not cascade to them.
			builder.HasOne(a => a.artgrupodimalmacenamiento).WithMany(b => b.artgrupodimalmacenamientoconfigs).HasForeignKey(c => c.grupodimalmacenamientoID).HasConstraintName("FK_artgrupodimalmacenamientoconfig_artgrupodimalmacenamiento").OnDelete(DeleteBehavior.ClientSetNull);
		}
    }
}
