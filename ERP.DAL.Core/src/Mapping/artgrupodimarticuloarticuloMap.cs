/*
 * Maps artgrupodimarticuloarticulo onto dbo.artgrupodimarticuloarticulo, where each row links one
 * articulobase to one artgrupodimarticulo within one empresa. Each of its three required foreign
 * keys has a navigation here and a collection on the principal side. Configure declares the table,
 * key and columns before the relations, and ends with OnConfigurePartial.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping;

public partial class artgrupodimarticuloarticuloMap : IEntityTypeConfiguration<artgrupodimarticuloarticulo>
{
    public void Configure(EntityTypeBuilder<artgrupodimarticuloarticulo> builder)
    {
        builder.ToTable("artgrupodimarticuloarticulo", "dbo");
        builder.HasKey(x => x.id).HasName("PK_artgrupodimarticuloarticulo").IsClustered();

        builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("bigint").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
        builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();
        // grupodimarticuloID is stored as bigint to match the bigint id of artgrupodimarticulo.
        // This row's empresaID is kept apart from the group's own empresaID, and nothing here
        // makes them agree.
        builder.Property(x => x.grupodimarticuloID).HasColumnName(@"grupodimarticuloID").HasColumnType("bigint").IsRequired();
        builder.Property(x => x.articulobaseID).HasColumnName(@"articulobaseID").HasColumnType("bigint").IsRequired();

        // Foreign keys
        builder.HasOne(a => a.artgrupodimarticulo).WithMany(b => b.artgrupodimarticuloarticulos).OnDelete(DeleteBehavior.ClientSetNull).HasForeignKey(c => c.grupodimarticuloID).HasConstraintName("FK_artgrupodimarticuloarticulo_artgrupodimarticulo");
        builder.HasOne(a => a.articulobase).WithMany(b => b.artgrupodimarticuloarticulos).OnDelete(DeleteBehavior.ClientSetNull).HasForeignKey(c => c.articulobaseID).HasConstraintName("FK_artgrupodimarticuloarticulo_articulobase");
        // ClientSetNull adds no database cascade, so deleting an empresa, group or articulobase
        // still referenced here does not delete these rows.
        builder.HasOne(a => a.empresa).WithMany(b => b.artgrupodimarticuloarticulos).OnDelete(DeleteBehavior.ClientSetNull).HasForeignKey(c => c.empresaID).HasConstraintName("FK_artgrupodimarticuloarticulo_empresa");

        OnConfigurePartial(builder);
    }

    partial void OnConfigurePartial(EntityTypeBuilder<artgrupodimarticuloarticulo> builder);
}
