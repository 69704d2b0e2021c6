/*
 * Maps the pdasincrosaldosart entity to the dbo.pdasincrosaldosart table. Each row holds a
 * quantity per article, warehouse and pda code, with a sincronizado flag, an optional action, an
 * optional update time and a required empresa.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping;

public class pdasincrosaldosartMap : IEntityTypeConfiguration<pdasincrosaldosart>
{
	public void Configure(EntityTypeBuilder<pdasincrosaldosart> builder)
	{
		builder.ToTable("pdasincrosaldosart", "dbo").HasKey(x => x.id).HasName("PK_pdasincrosaldosart").IsClustered();

		builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn();

		builder.Property(x => x.codpda).HasColumnName("codpda").HasColumnType("nvarchar(4)").IsRequired().HasMaxLength(4);

		builder.Property(x => x.articuloID).HasColumnName("articuloID").HasColumnType("nvarchar(35)").IsRequired().HasMaxLength(35);

		// numeric(15,4) keeps four decimals, so 2.5 units is stored as 2.5000.
		builder.Property(x => x.cantidad).HasColumnName("cantidad").HasColumnType("numeric(15,4)").IsRequired();

		builder.Property(x => x.bodegaID).HasColumnName("bodegaID").HasColumnType("nvarchar(6)").IsRequired().HasMaxLength(6);

		builder.Property(x => x.sincronizado).HasColumnName("sincronizado").HasColumnType("bit").IsRequired();

		builder.Property(x => x.fupdate).HasColumnName("fupdate").HasColumnType("datetime").IsRequired(false);

		builder.Property(x => x.action).HasColumnName("action").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);

		builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();

		builder.HasOne(a => a.empresa).WithMany(b => b.pdasincrosaldosarts).HasForeignKey(c => c.empresaID).HasConstraintName("FK_pdasincrosaldosart_empresa").OnDelete(DeleteBehavior.ClientSetNull);

		// Being unique, this index allows at most one row per article, warehouse and pda code.
		// Saving a second row with the same three values makes SaveChanges fail with a database
		// error.
		builder.HasIndex(x => new { x.articuloID, x.bodegaID, x.codpda }).HasName("IX_artbod_unique").IsUnique(true);
		// This index uses the same three columns but leads with codpda, so lookups for one pda's
		// rows, or one pda and article, can seek on it. The unique index above leads with
		// articuloID instead.
		builder.HasIndex(x => new { x.codpda, x.articuloID, x.bodegaID }).HasName("IX_artbodpda");
		builder.HasIndex(x => x.codpda).HasName("IX_codpda");
	}
}
