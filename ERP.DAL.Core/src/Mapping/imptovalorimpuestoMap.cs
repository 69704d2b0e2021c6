/*
 * Maps imptovalorimpuesto to dbo.imptovalorimpuesto for Entity Framework Core. Each row belongs to
 * one empresa and one imptoimpuesto and carries a date range, two limits and an amount. Configure
 * sets the identity key, the column types and both required links.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
	/// <summary>
	/// Table: imptovalorimpuesto
	/// Primary Key: (id)
	/// Navigation Properties:
	///   - empresa (many-to-one, FK_imptovalorimpuesto_empresa, required)
	///   - imptoimpuesto (many-to-one, FK_imptovalorimpuesto_imptoimpuesto, required)
	///   - imptovalorimpuestoregiones (one-to-many, FK_imptovalorimpuestoregion_imptoimpuestovalor)
	/// </summary>
	public class imptovalorimpuestoMap : IEntityTypeConfiguration<imptovalorimpuesto>
	{
		public void Configure(EntityTypeBuilder<imptovalorimpuesto> builder)
		{
			builder.ToTable("imptovalorimpuesto", "dbo");

			// Primary Key (clustered)
			builder.HasKey(x => x.id)
				.HasName("PK_imptovalorimpuesto")
				.IsClustered(true);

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

			builder.Property(x => x.impuestoID)
				.HasColumnName(@"impuestoID")
				.HasColumnType("int")
				.IsRequired();

			// The SQL date type keeps only the day, so any time part of the value is not stored;
			// fechahasta works the same way.
			builder.Property(x => x.fechadesde)
				.HasColumnName(@"fechadesde")
				.HasColumnType("date")
				.IsRequired();

			builder.Property(x => x.fechahasta)
				.HasColumnName(@"fechahasta")
				.HasColumnType("date")
				.IsRequired();

			// numeric(12,2) allows ten digits before the point and two after, so 9999999999.99 is
			// the largest value. limitesuperior and valor share this range.
			builder.Property(x => x.limiteminimo)
				.HasColumnName(@"limiteminimo")
				.HasColumnType("numeric(12,2)")
				.IsRequired();

			builder.Property(x => x.limitesuperior)
				.HasColumnName(@"limitesuperior")
				.HasColumnType("numeric(12,2)")
				.IsRequired();

			builder.Property(x => x.valor)
				.HasColumnName(@"valor")
				.HasColumnType("numeric(12,2)")
				.IsRequired();

			// Relationships
			builder.HasOne<empresa>(a => a.empresa)
				.WithMany(b => b.imptovalorimpuestos)
				.HasForeignKey(c => c.empresaID)
				.HasConstraintName("FK_imptovalorimpuesto_empresa")
				.OnDelete(DeleteBehavior.ClientSetNull);

			// The key property is impuestoID, not the imptoimpuestoID that convention would infer
			// from the navigation, so HasForeignKey names it. Under ClientSetNull, deleting a tax
			// is not cascaded by the database to its value rows.
			builder.HasOne<imptoimpuesto>(a => a.imptoimpuesto)
				.WithMany(b => b.imptovalorimpuestos)
				.HasForeignKey(c => c.impuestoID)
				.HasConstraintName("FK_imptovalorimpuesto_imptoimpuesto")
				.OnDelete(DeleteBehavior.ClientSetNull);
		}
	}

}
