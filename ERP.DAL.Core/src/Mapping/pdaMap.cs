/*
 * Maps the pda entity to the dbo.pda table, keyed by a four-character code. Each pda has a
 * required empresa and may have a seller (a tercero) and a warehouse (a bodega).
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping;

public class pdaMap : IEntityTypeConfiguration<pda>
{
	public void Configure(EntityTypeBuilder<pda> builder)
	{
		builder.ToTable("pda", "dbo").HasKey(x => x.codigo).HasName("PK_pda").IsClustered();

		// ValueGeneratedNever means the caller must set codigo before saving, because the database
		// generates nothing. Two entities with the same code clash on the primary key.
		builder.Property(x => x.codigo).HasColumnName("codigo").HasColumnType("nvarchar(4)").IsRequired().HasMaxLength(4).ValueGeneratedNever();

		builder.Property(x => x.nombre).HasColumnName("nombre").HasColumnType("nvarchar(50)").IsRequired().HasMaxLength(50);

		// vendedorID and bodegaID are nullable, so a pda may have no seller or warehouse. Their
		// lengths must agree with the keys of the tercero and bodega rows they reference below.
		builder.Property(x => x.vendedorID).HasColumnName("vendedorID").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);

		builder.Property(x => x.enviadocsauto).HasColumnName("enviadocsauto").HasColumnType("bit").IsRequired();

		builder.Property(x => x.bodegaID).HasColumnName("bodegaID").HasColumnType("nvarchar(6)").IsRequired(false).HasMaxLength(6);

		builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();

		// None of the three relationships cascades in the database. When a principal is deleted,
		// ClientSetNull only nulls the foreign keys of dependents EF is tracking.
		builder.HasOne(a => a.bodega).WithMany(b => b.pdas).HasForeignKey(c => c.bodegaID).HasConstraintName("FK_pda_bodega").OnDelete(DeleteBehavior.ClientSetNull);
		builder.HasOne(a => a.empresa).WithMany(b => b.pdas).HasForeignKey(c => c.empresaID).HasConstraintName("FK_pda_empresa").OnDelete(DeleteBehavior.ClientSetNull);
		builder.HasOne(a => a.tercero).WithMany(b => b.pdas).HasForeignKey(c => c.vendedorID).HasConstraintName("FK_pda_tercerovendedor").OnDelete(DeleteBehavior.ClientSetNull);
	}
}
