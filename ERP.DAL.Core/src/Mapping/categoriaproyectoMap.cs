/*
 * Maps categoriaproyecto to dbo.categoriaproyecto for Entity Framework Core. Each row links to one
 * categoriagasto and one empresa through required foreign keys and carries a required integer
 * tipo.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping;

public class categoriaproyectoMap : IEntityTypeConfiguration<categoriaproyecto> {
    public void Configure(EntityTypeBuilder<categoriaproyecto> builder) {
        builder.ToTable("categoriaproyecto", "dbo");
        builder.HasKey(x => x.id).HasName("PK_categoriaproyecto").IsClustered(true);

        // EF never generates id, so the caller must set it before saving. If it is left at its
        // default, that default is inserted as is, and a second such row collides on the primary
        // key.
        builder.Property(x => x.id)
            .HasColumnName("id")
            .HasColumnType("bigint")
            .IsRequired(true)
            .ValueGeneratedNever();
        builder.Property(x => x.empresaID)
            .HasColumnName("empresaID")
            .HasColumnType("int")
            .IsRequired(true);
        // This column is declared bigint to match the bigint key of categoriagasto, which this
        // foreign key references.
        builder.Property(x => x.categoriagastoID)
            .HasColumnName("categoriagastoID")
            .HasColumnType("bigint")
            .IsRequired(true);
        builder.Property(x => x.tipo)
            .HasColumnName("tipo")
            .HasColumnType("int")
            .IsRequired(true);

        builder.HasOne(a => a.categoriagasto)
            .WithMany(b => b.categoriaproyectos)
            .HasForeignKey(c => c.categoriagastoID)
            .HasConstraintName("FK_categoriaproyecto_categoriagasto")
            .OnDelete(DeleteBehavior.ClientSetNull);

        builder.HasOne(a => a.empresa)
            .WithMany(b => b.categoriaproyectos)
            .HasForeignKey(c => c.empresaID)
            .HasConstraintName("FK_categoriaproyecto_empresa")
            .OnDelete(DeleteBehavior.ClientSetNull);
    }
}
