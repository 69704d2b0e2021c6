/*
 * Maps artgrupodimarticuloconfig onto dbo.artgrupodimarticuloconfig. Each row is attached to one
 * artgrupodimarticulo through grupodimarticuloID, names a dimensionid and a numerolinea, and
 * carries three required bit flags. Configure declares the table, key and columns, then the single
 * group relation, then calls OnConfigurePartial.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping;

public partial class artgrupodimarticuloconfigMap : IEntityTypeConfiguration<artgrupodimarticuloconfig>
{
    public void Configure(EntityTypeBuilder<artgrupodimarticuloconfig> builder)
    {
        builder.ToTable("artgrupodimarticuloconfig", "dbo");
        builder.HasKey(x => x.id).HasName("PK_artgrupodimarticuloconfig").IsClustered();

        builder.Property(x => x.id).HasColumnName(@"id").HasColumnType("bigint").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(1, 1);
        builder.Property(x => x.grupodimarticuloID).HasColumnName(@"grupodimarticuloID").HasColumnType("bigint").IsRequired();
        // No relation is configured for dimensionid, so the database gets no foreign key for it
        // and it stays a plain int.
        builder.Property(x => x.dimensionid).HasColumnName(@"dimensionid").HasColumnType("int").IsRequired();
        builder.Property(x => x.numerolinea).HasColumnName(@"numerolinea").HasColumnType("int").IsRequired();
        // Every flag column is bit NOT NULL, so each flag holds 0 or 1 and is never null.
        builder.Property(x => x.activo).HasColumnName(@"activo").HasColumnType("bit").IsRequired();
        builder.Property(x => x.preciocompra).HasColumnName(@"preciocompra").HasColumnType("bit").IsRequired();
        builder.Property(x => x.precioventa).HasColumnName(@"precioventa").HasColumnType("bit").IsRequired();

        // Foreign keys
        builder.HasOne(a => a.artgrupodimarticulo).WithMany(b => b.artgrupodimarticuloconfigs).OnDelete(DeleteBehavior.ClientSetNull).HasForeignKey(c => c.grupodimarticuloID).HasConstraintName("FK_artgrupodimarticuloconfig_artgrupodimarticulo");

        OnConfigurePartial(builder);
    }

    partial void OnConfigurePartial(EntityTypeBuilder<artgrupodimarticuloconfig> builder);
}
