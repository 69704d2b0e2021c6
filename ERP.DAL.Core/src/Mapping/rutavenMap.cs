/*
 * Maps the rutaven entity onto dbo.rutaven for Entity Framework Core, which calls Configure while
 * building the model. It sets column names and SQL Server types, an identity key, three foreign
 * keys and a unique index on the name. The relationships here must match the rutavenes collections
 * on empresa, tercero and the rutavenprincipal type.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping;

public class rutavenMap : IEntityTypeConfiguration<rutaven>
{                   
    public void Configure(EntityTypeBuilder<rutaven> builder)
    {
        builder.ToTable("rutaven", "dbo");
        builder.HasKey(x => x.id).IsClustered().HasName("PK_rutaven");

        builder.Property(x => x.id)
            .HasColumnName("id")
            .HasColumnType("int")
            .IsRequired()
            .UseIdentityColumn(1, 1);

        builder.Property(x => x.nombre)
            .HasColumnName("nombre")
            .HasColumnType("nvarchar(100)")
            .IsRequired()
            .HasMaxLength(100);

        builder.Property(x => x.vendedorID)
            .HasColumnName("vendedorID")
            .HasColumnType("nvarchar(20)")
            .IsRequired()
            .HasMaxLength(20);

        builder.Property(x => x.empresaID)
            .HasColumnName("empresaID")
            .HasColumnType("int")
            .IsRequired();

        builder.Property(x => x.tiporuta)
            .HasColumnName("tiporuta")
            .HasColumnType("smallint")
            .IsRequired();

        // This is the only optional column, so a null value means the row has no rutavenprincipal.
        builder.Property(x => x.rutavenprincipalID)
            .HasColumnName("rutavenprincipalID")
            .HasColumnType("int")
            .IsRequired(false);

        // With ClientSetNull the constraints carry no cascade, so the database refuses to delete a
        // principal row that rows here still reference.
        builder.HasOne(a => a.empresa).WithMany(b => b.rutavenes).HasForeignKey(c => c.empresaID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_rutaven_empresa");
        builder.HasOne(a => a.rutavenprincipal).WithMany(b => b.rutavenes).HasForeignKey(c => c.rutavenprincipalID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_rutaven_rutavenprincipal");
        builder.HasOne(a => a.tercero).WithMany(b => b.rutavenes).HasForeignKey(c => c.vendedorID).OnDelete(DeleteBehavior.ClientSetNull).HasConstraintName("FK_rutaven_tercero");

        // The index covers nombre alone, so two routes with the same name clash even when their
        // empresaID values differ.
        builder.HasIndex(x => x.nombre).HasName("IX_nombre").IsUnique();
    }
}
