/*
 * Maps artgrupodimalmacenamientoarticulo, a link table in dbo that assigns an articulobase to an
 * artgrupodimalmacenamiento within an empresa. It configures three required foreign keys and no
 * unique index.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.DAL.Core.Mapping
{
    public class artgrupodimalmacenamientoarticuloMap : IEntityTypeConfiguration<artgrupodimalmacenamientoarticulo>
    {
        public void Configure(EntityTypeBuilder<artgrupodimalmacenamientoarticulo> builder)
        {
            builder.ToTable("artgrupodimalmacenamientoarticulo", "dbo");
			builder.HasKey(x => x.id).HasName("PK_artgrupodimalmacenamientoarticulo").IsClustered(true);
			builder.Property(x => x.id).HasColumnName("id").HasColumnType("bigint").UseIdentityColumn(1, 1).IsRequired(true).ValueGeneratedOnAdd();
			builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired(true);
			builder.Property(x => x.articulobaseID).HasColumnName("articulobaseID").HasColumnType("bigint").IsRequired(true);
			// This column must hold an existing artgrupodimalmacenamiento id, which that mapping
			// generates as a bigint identity.
			builder.Property(x => x.grupodimalmacenamientoID).HasColumnName("grupodimalmacenamientoID").HasColumnType("bigint").IsRequired(true);
			// There is no unique index over articulobaseID and grupodimalmacenamientoID, so this
			// mapping lets one article be linked to several groups, or to the same group more than
			// once.
			builder.HasOne(a => a.artgrupodimalmacenamiento).WithMany(b => b.artgrupodimalmacenamientoarticulos).HasForeignKey(c => c.grupodimalmacenamientoID).HasConstraintName("FK_artgrupodimalmacenamientoarticulo_artgrupodimalmacenamiento").OnDelete(DeleteBehavior.ClientSetNull);
			builder.HasOne(a => a.articulobase).WithMany(b => b.artgrupodimalmacenamientoarticulos).HasForeignKey(c => c.articulobaseID).HasConstraintName("FK_artgrupodimalmacenamientoarticulo_articulobase").OnDelete(DeleteBehavior.ClientSetNull);
			// This row's empresaID is stored apart from the group's own empresaID, and no
			// constraint here requires the two to match.
			builder.HasOne(a => a.empresa).WithMany(b => b.artgrupodimalmacenamientoarticulos).HasForeignKey(c => c.empresaID).HasConstraintName("FK_artgrupodimalmacenamientoarticulo_empresa").OnDelete(DeleteBehavior.ClientSetNull);
		}
    }
}
