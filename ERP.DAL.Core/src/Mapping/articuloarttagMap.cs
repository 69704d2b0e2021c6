/*
 * Maps articuloarttag onto dbo.articuloarttag for Entity Framework Core. Each row is a link
 * pairing one articuloID with one arttagID within an empresaID. A unique index on arttagID,
 * articuloID and empresaID lets a tag be attached to a given articulo only once per empresaID, so
 * a duplicate insert fails in the database.
 */
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
	public class articuloarttagMap : IEntityTypeConfiguration<articuloarttag>
		{
	
			public void Configure(EntityTypeBuilder<articuloarttag> builder)
		{
			// Table & Column Mappings
			builder.ToTable("articuloarttag", "dbo");

					//PK
			builder.HasKey(x => x.id)
			  .HasName("PK_articuloarttag")
			  .IsClustered();

			builder.Property(x => x.id)
			  .HasColumnName("id")
			  .HasColumnType("int")
			  .IsRequired()
			  .ValueGeneratedOnAdd()
			  .UseIdentityColumn(1L, 1);
			builder.Property(x => x.empresaID)
			  .HasColumnName("empresaID")
			  .HasColumnType("int")
			  .IsRequired();
			// articuloID is a required string of up to 35 characters and is the foreign key to
			// articulo.
			builder.Property(x => x.articuloID)
			  .HasColumnName("articuloID")
			  .HasColumnType("nvarchar(35)")
			  .IsRequired()
				.HasMaxLength(35);
			builder.Property(x => x.arttagID)
			  .HasColumnName("arttagID")
			  .HasColumnType("int")
			  .IsRequired();
			// fupdate is the only optional column. No default is configured here, so it holds
			// whatever the caller writes, or null.
			builder.Property(x => x.fupdate)
			  .HasColumnName("fupdate")
			  .HasColumnType("datetime")
			  .IsRequired(false);
					// Foreign Keys
			builder.HasOne(a => a.articulo)
			   .WithMany(b => b.articuloarttags)
			   .HasForeignKey(c => c.articuloID)
			   .HasConstraintName("FK_articuloarttag_articulo")
			   .OnDelete(DeleteBehavior.NoAction);

			// All three relationships use NoAction, so an articulo, arttag or empresa that is
			// still linked by a row here cannot be deleted until those rows are removed.
			builder.HasOne(a => a.arttag)
			   .WithMany(b => b.articuloarttags)
			   .HasForeignKey(c => c.arttagID)
			   .HasConstraintName("FK_articuloarttag_arttag")
			   .OnDelete(DeleteBehavior.NoAction);

			builder.HasOne(a => a.empresa)
			   .WithMany(b => b.articuloarttags)
			   .HasForeignKey(c => c.empresaID)
			   .HasConstraintName("FK_articuloarttag_empresa")
			   .OnDelete(DeleteBehavior.NoAction);

					//Indexes
			builder.HasIndex(x=>new{x.arttagID,x.articuloID,x.empresaID }).HasName("IX_articuloarttag_artIDarttagID").IsUnique();
		}
	}
}
