/*
 * Maps the pdasaldoscxc entity to the dbo.pdasaldoscxc table. Each row holds document dates,
 * balances and amounts, tagged with a pda code (codpda), an action text and a sincronizado bit.
 * Only empresa is mapped as a navigation; terceroID, cuentaID, vendedorID and sucursalID are plain
 * columns with no foreign key here. Two indexes support lookups by pda code and by document,
 * instalment, tercero and pda.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping;

public class pdasaldoscxcMap : IEntityTypeConfiguration<pdasaldoscxc>
{
	public void Configure(EntityTypeBuilder<pdasaldoscxc> builder)
	{
		builder.ToTable("pdasaldoscxc", "dbo").HasKey(x => x.id).HasName("PK_pdasaldoscxc").IsClustered();

		builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn();

		builder.Property(x => x.action).HasColumnName("action").HasColumnType("nvarchar(20)").IsRequired().HasMaxLength(20);

		builder.Property(x => x.sincronizado).HasColumnName("sincronizado").HasColumnType("bit").IsRequired();

		builder.Property(x => x.codpda).HasColumnName("codpda").HasColumnType("nvarchar(4)").IsRequired().HasMaxLength(4);

		builder.Property(x => x.tipo).HasColumnName("tipo").HasColumnType("nvarchar(4)").IsRequired().HasMaxLength(4);

		builder.Property(x => x.numero).HasColumnName("numero").HasColumnType("nvarchar(10)").IsRequired().HasMaxLength(10);

		builder.Property(x => x.docrelaID).HasColumnName("docrelaID").HasColumnType("int").IsRequired(false);

		// The date type keeps only the day, so any time part of fechadoc or fechaven is lost when
		// the row is saved.
		builder.Property(x => x.fechadoc).HasColumnName("fechadoc").HasColumnType("date").IsRequired();

		builder.Property(x => x.fechaven).HasColumnName("fechaven").HasColumnType("date").IsRequired();

		builder.Property(x => x.cuentaID).HasColumnName("cuentaID").HasColumnType("nvarchar(15)").IsRequired().HasMaxLength(15);

		builder.Property(x => x.terceroID).HasColumnName("terceroID").HasColumnType("nvarchar(20)").IsRequired().HasMaxLength(20);

		builder.Property(x => x.cuota).HasColumnName("cuota").HasColumnType("nvarchar(4)").IsRequired().HasMaxLength(4);

		// decimal(15,4) allows 11 integer digits and 4 decimals, e.g. 12345678901.2345. The
		// database rejects a value that needs more integer digits. The same applies to vrtotal,
		// vrsubtotal and vriva.
		builder.Property(x => x.saldo).HasColumnName("saldo").HasColumnType("decimal(15,4)").IsRequired();

		builder.Property(x => x.plazo).HasColumnName("plazo").HasColumnType("int").IsRequired();

		builder.Property(x => x.vrtotal).HasColumnName("vrtotal").HasColumnType("decimal(15,4)").IsRequired();

		builder.Property(x => x.vrsubtotal).HasColumnName("vrsubtotal").HasColumnType("decimal(15,4)").IsRequired();

		builder.Property(x => x.vriva).HasColumnName("vriva").HasColumnType("decimal(15,4)").IsRequired();

		builder.Property(x => x.numexterno).HasColumnName("numexterno").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);

		builder.Property(x => x.mora).HasColumnName("mora").HasColumnType("int").IsRequired();

		builder.Property(x => x.vendedorID).HasColumnName("vendedorID").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);

		builder.Property(x => x.sucursalID).HasColumnName("sucursalID").HasColumnType("nvarchar(20)").IsRequired(false).HasMaxLength(20);

		builder.Property(x => x.empresaID).HasColumnName("empresaID").HasColumnType("int").IsRequired();

		builder.Property(x => x.areadatosID).HasColumnName("areadatosID").HasColumnType("int").IsRequired();

		builder.HasOne(a => a.empresa).WithMany(b => b.pdasaldoscxcs).HasForeignKey(c => c.empresaID).HasConstraintName("FK_pdasaldoscxc_empresa").OnDelete(DeleteBehavior.ClientSetNull);

		// IX_codpda serves filtering by pda code. SQL Server only requires index names to be
		// unique within a table, so pdasincrosaldosart reuses this name.
		builder.HasIndex(x => x.codpda).HasName("IX_codpda");
		// Column order matters: this index helps queries that filter on docrelaID first,
		// optionally adding cuota, terceroID and codpda. Filtering on codpda alone relies on
		// IX_codpda instead.
		builder.HasIndex(x => new { x.docrelaID, x.cuota, x.terceroID, x.codpda }).HasName("IX_docrelaIDcuota");
	}
}
