/*
 * Configures the EF Core mapping for artgrupodimalmacenamiento, a company-scoped group with a
 * short name and a description, stored in dbo.artgrupodimalmacenamiento. Its id is the target of
 * the grupodimalmacenamientoID foreign keys in the article-link and config mappings.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.DAL.Core.Mapping
{
    public class artgrupodimalmacenamientoMap : IEntityTypeConfiguration<artgrupodimalmacenamiento>
    {
        public void Configure(EntityTypeBuilder<artgrupodimalmacenamiento> builder)
        {
            builder.ToTable("artgrupodimalmacenamiento", "dbo");
			builder.HasKey(x => x.id).HasName("PK_artgrupodimalmacenamiento").IsClustered(true);
			// The key is a bigint identity starting at 1, which matches the bigint
			// grupodimalmacenamientoID columns that point to it.
			builder.Property(x => x.id).HasColumnName("id").HasColumnType("bigint").UseIdentityColumn(1, 1).IsRequired(true).ValueGeneratedOnAdd();
			builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired(true);
			builder.Property(x => x.nombre).HasColumnName("nombre").HasColumnType("nvarchar(10)").IsRequired(true).HasMaxLength(10);
			builder.Property(x => x.descripcion).HasColumnName("descripcion").HasColumnType("nvarchar(60)").IsRequired(true).HasMaxLength(60);
			builder.HasOne(a => a.empresa).WithMany(b => b.artgrupodimalmacenamientos).HasForeignKey(c => c.empresaID).HasConstraintName("FK_artgrupodimalmacenamiento_empresa").OnDelete(DeleteBehavior.ClientSetNull);
			// The unique index covers nombre and empresaID together, so a name may repeat across
			// companies but not within one company.
			builder.HasIndex(x => new { x.nombre, x.empresaID }).HasName("IX_artgrupodimalmacenamiento_nombre").IsUnique(true);
		
		}
    }
}
