/*
 * Maps ccosto to dbo.ccosto for Entity Framework Core. Rows are keyed by a six-character codigo
 * and form a tree: ccostopadre refers to another row's codigo, which gives each node a parent
 * navigation ccostopadrex and a child collection ccostohijos. Each row also needs an empresa and
 * an areadatos. It carries a row version for optimistic concurrency, audit columns and nullable
 * tree columns (nivel, raiz, arbolccosto, rutaccosto).
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping;

public class ccostoMap : IEntityTypeConfiguration<ccosto> {
    public void Configure(EntityTypeBuilder<ccosto> builder) {
        builder.ToTable("ccosto", "dbo");
        builder.HasKey(x => x.codigo).HasName("PK_ccosto").IsClustered(true);

        // The key is a natural code supplied by the caller. EF never generates it, so it must be
        // set, with at most 6 characters, before saving.
        builder.Property(x => x.codigo)
            .HasColumnName("codigo")
            .HasColumnType("nvarchar(6)")
            .IsRequired(true)
            .HasMaxLength(6)
            .ValueGeneratedNever();
        builder.Property(x => x.nombre)
            .HasColumnName("nombre")
            .HasColumnType("nvarchar(40)")
            .IsRequired(true)
            .HasMaxLength(40);
        // This column has the same type and length as codigo because it holds a parent's key. A
        // null value means the row has no parent.
        builder.Property(x => x.ccostopadre)
            .HasColumnName("ccostopadre")
            .HasColumnType("nvarchar(6)")
            .IsRequired(false)
            .HasMaxLength(6);
        // IsRowVersion marks this column as a concurrency token that the database fills on every
        // write. EF adds the original value to the WHERE clause of updates and deletes, so if
        // another save changed the row first, no row matches and SaveChanges throws
        // DbUpdateConcurrencyException.
        builder.Property(x => x.versionfila)
            .HasColumnName("versionfila")
            .HasColumnType("timestamp(8)")
            .IsRequired(true)
            .IsFixedLength()
            .HasMaxLength(8)
            .IsRowVersion();
        builder.Property(x => x.creadopor)
            .HasColumnName("creadopor")
            .HasColumnType("nvarchar(25)")
            .IsRequired(false)
            .HasMaxLength(25);
        builder.Property(x => x.fcreo)
            .HasColumnName("fcreo")
            .HasColumnType("datetime")
            .IsRequired(false);
        builder.Property(x => x.modifipor)
            .HasColumnName("modifipor")
            .HasColumnType("nvarchar(25)")
            .IsRequired(false)
            .HasMaxLength(25);
        builder.Property(x => x.fupdate)
            .HasColumnName("fupdate")
            .HasColumnType("datetime")
            .IsRequired(false);
        builder.Property(x => x.nivel)
            .HasColumnName("nivel")
            .HasColumnType("int")
            .IsRequired(false);
        builder.Property(x => x.raiz)
            .HasColumnName("raiz")
            .HasColumnType("nvarchar(max)")
            .IsRequired(false);
        builder.Property(x => x.arbolccosto)
            .HasColumnName("arbolccosto")
            .HasColumnType("nvarchar(max)")
            .IsRequired(false);
        builder.Property(x => x.rutaccosto)
            .HasColumnName("rutaccosto")
            .HasColumnType("nvarchar(max)")
            .IsRequired(false);
        builder.Property(x => x.empresaID)
            .HasColumnName("empresaID")
            .HasColumnType("int")
            .IsRequired(true);
        builder.Property(x => x.areadatosID)
            .HasColumnName("areadatosID")
            .HasColumnType("int")
            .IsRequired(true);

        builder.HasOne(a => a.areadatos)
            .WithMany(b => b.ccostos)
            .HasForeignKey(c => c.areadatosID)
            .HasConstraintName("FK_ccosto_areadatos")
            .OnDelete(DeleteBehavior.ClientSetNull);

        // This is the self-reference. With no cascade on delete, the database refuses to remove a
        // cost center that still has child rows pointing at its codigo.
        builder.HasOne(a => a.ccostopadrex)
            .WithMany(b => b.ccostohijos)
            .HasForeignKey(c => c.ccostopadre)
            .HasConstraintName("FK_ccosto_ccosto")
            .OnDelete(DeleteBehavior.ClientSetNull);

        builder.HasOne(a => a.empresa)
            .WithMany(b => b.ccostos)
            .HasForeignKey(c => c.empresaID)
            .HasConstraintName("FK_ccosto_empresa")
            .OnDelete(DeleteBehavior.ClientSetNull);
        builder.HasIndex(x => new { x.codigo, x.ccostopadre }).HasName("IX_ccosto").IsUnique(true);
    }
}
