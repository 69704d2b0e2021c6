/*
 * Maps the imptoimpuesto entity to dbo.imptoimpuesto for Entity Framework Core. Configure sets the
 * identity key, the column types and nullability, links to empresa and to another imptoimpuesto
 * row, and two unique indexes scoped to each company. Through the self link, a row names its base
 * row in impuestobaseID, and the base row lists those dependents in imptoimpuestos.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
	/// <summary>
	/// Table: imptoimpuesto
	/// Primary Key: (id)
	/// Navigation Properties:
	///   - empresa (many-to-one, FK_imptoimpuesto_empresa, required)
	///   - impuestobase (many-to-one, FK_imptoimpuesto_imptoimpuestobase)
	///   - imptoimpuestos (one-to-many, FK_imptoimpuesto_imptoimpuestobase)
	///   - imptovalorimpuestos (one-to-many, FK_imptovalorimpuesto_imptoimpuesto)
	/// </summary>
	public class imptoimpuestoMap : IEntityTypeConfiguration<imptoimpuesto>
	{
		public void Configure(EntityTypeBuilder<imptoimpuesto> builder)
		{
			builder.ToTable("imptoimpuesto", "dbo");

			// Primary Key (clustered)
			builder.HasKey(x => x.id)
				.HasName("PK_imptoimpuesto")
				.IsClustered(true);

		// The identity is seeded at 1 and steps by 1, so the database assigns 1, 2, 3 in insert
		// order when the entity's id is left at 0.
		builder.Property(x => x.id)
			.HasColumnName(@"id")
			.HasColumnType("int")
			.IsRequired()
			.ValueGeneratedOnAdd()
			.UseIdentityColumn(1, 1);

		builder.Property(x => x.empresaID)
			.HasColumnName(@"empresaID")
			.HasColumnType("int")
			.IsRequired();

		builder.Property(x => x.codigo)
			.HasColumnName(@"codigo")
			.HasColumnType("nvarchar(20)")
			.IsRequired()
			.HasMaxLength(20);

		builder.Property(x => x.nombre)
			.HasColumnName(@"nombre")
			.HasColumnType("nvarchar(200)")
			.IsRequired()
			.HasMaxLength(200);

		builder.Property(x => x.impuestobaseID)
			.HasColumnName(@"impuestobaseID")
			.HasColumnType("int")
			.IsRequired(false);

		builder.Property(x => x.claseimpuesto)
			.HasColumnName(@"claseimpuesto")
			.HasColumnType("int")
			.IsRequired(false);

			// Relationships
		builder.HasOne<empresa>(a => a.empresa)
			.WithMany(b => b.imptoimpuestos)
			.HasForeignKey(c => c.empresaID)
			.HasConstraintName("FK_imptoimpuesto_empresa")
			.OnDelete(DeleteBehavior.ClientSetNull);

		// Both ends of this link are imptoimpuesto. When a tracked base row is deleted, EF nulls
		// impuestobaseID on its loaded dependents instead of the database cascading.
		builder.HasOne<imptoimpuesto>(a => a.impuestobase)
			.WithMany(b => b.imptoimpuestos)
			.HasForeignKey(c => c.impuestobaseID)
			.HasConstraintName("FK_imptoimpuesto_imptoimpuestobase")
			.OnDelete(DeleteBehavior.ClientSetNull);

		// Codes need be unique only within one empresaID. Companies 1 and 2 may each use code A1,
		// but company 1 cannot use it twice.
		builder.HasIndex(x => new { x.empresaID, x.codigo })
			.IsUnique()
			.HasName("IXU_imptoimpuesto_codigo");

		builder.HasIndex(x => new { x.empresaID, x.nombre })
			.IsUnique()
			.HasName("IXU_imptoimpuesto_nombre");
		}
	}

}
