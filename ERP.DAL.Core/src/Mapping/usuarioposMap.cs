/*
 * Maps usuariopos to dbo.usuariopos. Each row has an identity key, required usuario and clave
 * text, a required empresa link and a unique index on usuario.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;


namespace ERP.DAL.Core.Mapping;

public class usuarioposMap : IEntityTypeConfiguration<usuariopos>
{
    public void Configure(EntityTypeBuilder<usuariopos> builder)
    {
        builder.ToTable("usuariopos", "dbo");
        builder.HasKey(x => x.id).HasName("PK_usuariopos").IsClustered();
        builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
        builder.Property(x => x.usuario).HasColumnName(@"usuario").HasColumnType("nvarchar(50)").IsRequired().HasMaxLength(50);
        builder.Property(x => x.clave).HasColumnName(@"clave").HasColumnType("nvarchar(30)").IsRequired().HasMaxLength(30);
        builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();
        builder.HasOne(a => a.empresa).WithMany(b => b.usuariopos).HasForeignKey(c => c.empresaID).HasConstraintName("FK_usuariopos_empresa").OnDelete(DeleteBehavior.ClientSetNull);
        // The index covers usuario alone, so a login name can appear only once across all
        // empresas. By contrast, usuario.nombre is unique only within one empresa.
        builder.HasIndex(x => x.usuario).HasName("IX_usuariopos_usuario").IsUnique();
    }
}
