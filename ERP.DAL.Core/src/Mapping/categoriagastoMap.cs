/*
 * Maps categoriagasto to dbo.categoriagasto for Entity Framework Core: column names and types,
 * three required bit flags, and two required parents, empresa and areadatos. The bigint key is the
 * target of categoriaproyecto.categoriagastoID, which that map also declares as bigint to match.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping;

public class categoriagastoMap : IEntityTypeConfiguration<categoriagasto> {
    public void Configure(EntityTypeBuilder<categoriagasto> builder) {
        builder.ToTable("categoriagasto", "dbo");
        builder.HasKey(x => x.id).HasName("PK_categoriagastos").IsClustered(true);

        // A bigint identity seeded at 1 with step 1, so EF leaves id out of the insert and takes
        // the value the database produces.
        builder.Property(x => x.id)
            .HasColumnName("id")
            .HasColumnType("bigint")
            .UseIdentityColumn(1, 1)
            .IsRequired(true)
            .ValueGeneratedOnAdd();
        builder.Property(x => x.empresaID)
            .HasColumnName("empresaID")
            .HasColumnType("int")
            .IsRequired(true);
        builder.Property(x => x.codigo)
            .HasColumnName("codigo")
            .HasColumnType("nvarchar(30)")
            .IsRequired(true)
            .HasMaxLength(30);
        builder.Property(x => x.nombre)
            .HasColumnName("nombre")
            .HasColumnType("nvarchar(60)")
            .IsRequired(true)
            .HasMaxLength(60);
        builder.Property(x => x.usoproyecto)
            .HasColumnName("usoproyecto")
            .HasColumnType("bit")
            .IsRequired(true);
        builder.Property(x => x.usogasto)
            .HasColumnName("usogasto")
            .HasColumnType("bit")
            .IsRequired(true);
        builder.Property(x => x.usoproduccion)
            .HasColumnName("usoproduccion")
            .HasColumnType("bit")
            .IsRequired(true);
        builder.Property(x => x.areadatosID)
            .HasColumnName("areadatosID")
            .HasColumnType("int")
            .IsRequired(true);

        // ClientSetNull gives the database constraint no cascade, so the database refuses to
        // delete an areadatos row while categories here still point at it. The same applies to
        // empresa below.
        builder.HasOne(a => a.areadatos)
            .WithMany(b => b.categoriagastos)
            .HasForeignKey(c => c.areadatosID)
            .HasConstraintName("FK_categoriagasto_areadatos")
            .OnDelete(DeleteBehavior.ClientSetNull);

        builder.HasOne(a => a.empresa)
            .WithMany(b => b.categoriagastos)
            .HasForeignKey(c => c.empresaID)
            .HasConstraintName("FK_categoriagasto_empresa")
            .OnDelete(DeleteBehavior.ClientSetNull);
        // Codes are unique per company, not across companies. For example, codigo "G01" may exist
        // once for empresaID 1 and again for empresaID 2, but a second "G01" under empresaID 1
        // fails on insert.
        builder.HasIndex(x => new { x.codigo, x.empresaID }).HasName("IX_categoriagasto_codigo").IsUnique(true);
    }
}
