/*
 * Maps imagenarticulo to table dbo.imagenarticulo, storing one required binary image per row,
 * linked to an articulo by a string key and to an empresa by an integer key.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
	public class imagenarticuloMap
		: IEntityTypeConfiguration<imagenarticulo>
	{

		public void Configure(EntityTypeBuilder<imagenarticulo> builder)
		{
			builder.ToTable("imagenarticulo", "dbo");

			builder.HasKey(x => x.id)
				.IsClustered()
				.HasName("PK_imagenarticulo");

			builder.Property(x => x.id)
				.IsRequired()
				.HasColumnName("id")
				.HasColumnType("int")
				.ValueGeneratedOnAdd()
				.UseIdentityColumn(seed: 1, increment: 1);

			// articuloID is a string foreign key of at most 35 characters, so the articulo key it
			// targets must be a string as well.
			builder.Property(x => x.articuloID)
				.IsRequired()
				.HasMaxLength(35)
				.HasColumnName("articuloID")
				.HasColumnType("nvarchar(35)");

			// The maximum length is set to int.MaxValue, 2147483647.
			builder.Property(x => x.imagen)
				.IsRequired()
				.HasMaxLength(2147483647)
				.HasColumnName("imagen")
				.HasColumnType("image(2147483647)");

			builder.Property(x => x.empresaID)
				.IsRequired()
				.HasColumnName("empresaID")
				.HasColumnType("int");

			// With NoAction, deleting an articulo or empresa that still has images here fails at
			// the foreign key.
			builder.HasOne(a => a.articulo)
					.WithMany(b => b.imagenarticulos)
					.HasForeignKey(c => c.articuloID)
					.OnDelete(DeleteBehavior.NoAction)
					.HasConstraintName("FK_imagenarticulo_articulo");

			builder.HasOne(a => a.empresa)
					.WithMany(b => b.imagenarticulos)
					.HasForeignKey(c => c.empresaID)
					.OnDelete(DeleteBehavior.NoAction)
					.HasConstraintName("FK_imagenarticulo_empresa");

		}
	}
}
