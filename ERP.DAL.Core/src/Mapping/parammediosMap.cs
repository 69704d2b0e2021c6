/*
 * Maps the parammedios entity to the dbo.parammedios table for Entity Framework Core. Each row has
 * an identity key, two required 50-character text columns and an optional display text. It also
 * links to a required empresa and an optional formatodian.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping;

public class parammediosMap : IEntityTypeConfiguration<parammedios>
{
	public void Configure(EntityTypeBuilder<parammedios> builder)
	{
		// The primary key is clustered, so rows are stored in id order.
		builder.ToTable("parammedios", "dbo").HasKey(x => x.id).HasName("PK_parammedios").IsClustered();

		// UseIdentityColumn makes SQL Server assign id on insert, so a new entity is saved with id
		// left at its default and gets its value back after SaveChanges.
		builder.Property(x => x.id)
			.HasColumnName("id")
			.HasColumnType("int")
			.IsRequired()
			.ValueGeneratedOnAdd()
			.UseIdentityColumn();

		builder.Property(x => x.tipo)
			.HasColumnName("tipo")
			.HasColumnType("nvarchar(50)")
			.IsRequired()
			.HasMaxLength(50);

		builder.Property(x => x.valor)
			.HasColumnName("valor")
			.HasColumnType("nvarchar(50)")
			.IsRequired()
			.HasMaxLength(50);

		builder.Property(x => x.nombreamigable)
			.HasColumnName("nombreamigable")
			.HasColumnType("nvarchar(80)")
			.IsRequired(false)
			.HasMaxLength(80);

		builder.Property(x => x.formatoID)
			.HasColumnName("formatoID")
			.HasColumnType("int")
			.IsRequired(false)
			;

		builder.Property(x => x.empresaID)
			.HasColumnName("empresaID")
			.HasColumnType("int")
			.IsRequired()
			;

		builder.HasOne(a => a.empresa).WithMany(b => b.parammedios).HasForeignKey(c => c.empresaID).HasConstraintName("FK_parammedios_empresa").OnDelete(DeleteBehavior.ClientSetNull);
		// formatoID is nullable, so a row may have no formatodian. ClientSetNull puts no cascade
		// on either constraint; EF only clears the foreign key of dependents it is tracking.
		builder.HasOne(a => a.formatodian).WithMany(b => b.parammedios).HasForeignKey(c => c.formatoID).HasConstraintName("FK_parammedios_formatodian").OnDelete(DeleteBehavior.ClientSetNull);
	}
}
