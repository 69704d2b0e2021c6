/*
 * Maps articulobase onto dbo.articulobase for Entity Framework Core. It includes a self-reference:
 * articulobasepadreID points at another articulobase row, forming a parent–child tree whose
 * children appear in the parent's articulobases collection. Each row also belongs to an empresa,
 * and codigo is unique within each empresaID.
 */
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using ERP.Entities;

namespace ERP.DAL.Core.Mapping
{
	public class articulobaseMap : IEntityTypeConfiguration<articulobase>
		{
	
			public void Configure(EntityTypeBuilder<articulobase> builder)
		{
			// Table & Column Mappings
			builder.ToTable("articulobase", "dbo");

					//PK
			builder.HasKey(x => x.id)
			  .HasName("PK_articulobase")
			  .IsClustered();

			builder.Property(x => x.id)
			  .HasColumnName("id")
			  .HasColumnType("bigint")
			  .IsRequired()
			  .ValueGeneratedOnAdd()
			  .UseIdentityColumn(1L, 1);
			builder.Property(x => x.empresaID)
			  .HasColumnName("empresaID")
			  .HasColumnType("int")
			  .IsRequired();
			// This column is nullable, so a row with no parent is a root. It is bigint, matching
			// the type of id that it refers to.
			builder.Property(x => x.articulobasepadreID)
			  .HasColumnName("articulobasepadreID")
			  .HasColumnType("bigint")
			  .IsRequired(false);
			// codigo is optional but takes part in the unique index on codigo and empresaID below.
			builder.Property(x => x.codigo)
			  .HasColumnName("codigo")
			  .HasColumnType("nvarchar(35)")
			  .IsRequired(false)
				.HasMaxLength(35);
			// relacioninstanciatipo and tipoproducto are plain required ints; no range is enforced
			// by this mapping.
			builder.Property(x => x.relacioninstanciatipo)
			  .HasColumnName("relacioninstanciatipo")
			  .HasColumnType("int")
			  .IsRequired();
			builder.Property(x => x.tipoproducto)
			  .HasColumnName("tipoproducto")
			  .HasColumnType("int")
			  .IsRequired();
			builder.Property(x => x.nombrebusqueda)
			  .HasColumnName("nombrebusqueda")
			  .HasColumnType("nvarchar(60)")
			  .IsRequired()
				.HasMaxLength(60);
					// Foreign Keys
			builder.HasOne(a => a.articulobasepadre)
			   .WithMany(b => b.articulobases)
			   .HasForeignKey(c => c.articulobasepadreID)
			   .HasConstraintName("FK_articulobase_articulobasepadre")
			   .OnDelete(DeleteBehavior.NoAction);

			// With NoAction on both the parent and empresa relationships, the database rejects
			// deleting a parent that still has children or an empresa that still has rows. A tree
			// therefore has to be removed from the leaves up.
			builder.HasOne(a => a.empresa)
			   .WithMany(b => b.articulobases)
			   .HasForeignKey(c => c.empresaID)
			   .HasConstraintName("FK_articulobase_empresa")
			   .OnDelete(DeleteBehavior.NoAction);

					//Indexes
			builder.HasIndex(x=>x.articulobasepadreID).HasName("IX_articulobase_articulobasepadreID");
			// Two rows in the same empresaID cannot share a codigo. For example, codigo "A1" may
			// exist once for empresaID 1 and once for empresaID 2, but a second "A1" under
			// empresaID 1 fails.
			builder.HasIndex(x=>new{x.codigo,x.empresaID }).HasName("IX_articulobase_codigo").IsUnique();
		}
	}
}
