/*
 * Maps imptovalorimpuestoregion to dbo.imptovalorimpuestoregion for Entity Framework Core. Each
 * row ties one imptovalorimpuesto row to a ciudad within an empresa. Configure sets the identity
 * key and the columns, the three required links and a composite index.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
	/// <summary>
	/// Table: imptovalorimpuestoregion
	/// Primary Key: (id)
	/// Navigation Properties:
	///   - ciudad (many-to-one, FK_imptovalorimpuestoregion_ciudad, required)
	///   - empresa (many-to-one, FK_imptovalorimpuestoregion_empresa, required)
	///   - imptovalorimpuesto (many-to-one, FK_imptovalorimpuestoregion_imptoimpuestovalor, required)
	/// </summary>
	public class imptovalorimpuestoregionMap : IEntityTypeConfiguration<imptovalorimpuestoregion>
	{
		public void Configure(EntityTypeBuilder<imptovalorimpuestoregion> builder)
		{
			builder.ToTable("imptovalorimpuestoregion", "dbo");

			// Primary Key (clustered)
			builder.HasKey(x => x.id)
				.HasName("PK_imptovalorimpuestoregion")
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

			builder.Property(x => x.valorimpuestoID)
				.HasColumnName(@"valorimpuestoID")
				.HasColumnType("int")
				.IsRequired();

			// This is a text key of at most eight characters. It is the foreign key for the ciudad
			// link below, so its value must match a ciudad key.
			builder.Property(x => x.ciudadID)
				.HasColumnName(@"ciudadID")
				.HasColumnType("nvarchar(8)")
				.IsRequired()
				.HasMaxLength(8);

			// Relationships
			builder.HasOne<ciudad>(a => a.ciudad)
				.WithMany(b => b.imptovalorimpuestoregiones)
				.HasForeignKey(c => c.ciudadID)
				.HasConstraintName("FK_imptovalorimpuestoregion_ciudad")
				.OnDelete(DeleteBehavior.ClientSetNull);

			builder.HasOne<empresa>(a => a.empresa)
				.WithMany(b => b.imptovalorimpuestoregiones)
				.HasForeignKey(c => c.empresaID)
				.HasConstraintName("FK_imptovalorimpuestoregion_empresa")
				.OnDelete(DeleteBehavior.ClientSetNull);

			// Convention would not infer valorimpuestoID from the imptovalorimpuesto navigation,
			// so it is named here. With ClientSetNull, the database does not cascade deleting a
			// value row to its region rows.
			builder.HasOne<imptovalorimpuesto>(a => a.imptovalorimpuesto)
				.WithMany(b => b.imptovalorimpuestoregiones)
				.HasForeignKey(c => c.valorimpuestoID)
				.HasConstraintName("FK_imptovalorimpuestoregion_imptoimpuestovalor")
				.OnDelete(DeleteBehavior.ClientSetNull);

			// Because valorimpuestoID comes first, this index serves lookups by value row alone as
			// well as lookups by value row plus city.
			builder.HasIndex(x => new { x.valorimpuestoID, x.ciudadID })
				.HasName("IXU_imptovalorimpuestoregion_ciudadID");
		}
	}

}
