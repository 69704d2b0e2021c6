/*
 * Maps artgrupodimarticulo to the dbo table of the same name for Entity Framework Core: an
 * identity key, a required empresa link, a nombre of up to 10 characters and a descripcion of up
 * to 60. Configure sets the table, key, columns, relation and index in turn, then calls
 * OnConfigurePartial.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping;

public partial class artgrupodimarticuloMap : IEntityTypeConfiguration<artgrupodimarticulo>
{
    public void Configure(EntityTypeBuilder<artgrupodimarticulo> builder)
    {
        builder.ToTable("artgrupodimarticulo", "dbo");
        builder.HasKey(x => x.id).HasName("PK_artgrupodimarticulo").IsClustered();

        builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("bigint").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
        builder.Property(x => x.empresaID).HasColumnName(@"empresaID").HasColumnType("int").IsRequired();
        builder.Property(x => x.nombre).HasColumnName(@"nombre").HasColumnType("nvarchar(10)").IsRequired().HasMaxLength(10);
        builder.Property(x => x.descripcion).HasColumnName(@"descripcion").HasColumnType("nvarchar(60)").IsRequired().HasMaxLength(60);

        // Foreign keys
        builder.HasOne(a => a.empresa).WithMany(b => b.artgrupodimarticulos).OnDelete(DeleteBehavior.ClientSetNull).HasForeignKey(c => c.empresaID).HasConstraintName("FK_artgrupodimarticul_empresa");

        // Indexes
        builder.HasIndex(x => new { x.nombre, x.empresaID }).IsUnique().HasName("IX_artgrupodimarticulo_nombre");

        OnConfigurePartial(builder);
    }

    partial void OnConfigurePartial(EntityTypeBuilder<artgrupodimarticulo> builder);
}
