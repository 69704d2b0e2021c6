/*
 * Maps histosalario to table th.histosalario, where each row holds a date range, a required basic
 * salary and empresa, and optional contract and extra amounts. A unique index on the two dates
 * plus contratoID allows only one row per contract and date pair.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
	public class histosalarioMap
		: IEntityTypeConfiguration<histosalario>
	{

		public void Configure(EntityTypeBuilder<histosalario> builder)
		{
			builder.ToTable("histosalario", "th");

			builder.HasKey(x => x.ID)
				.IsClustered()
				.HasName("PK_histosalario");

			builder.Property(x => x.ID)
				.IsRequired()
				.HasColumnName("ID")
				.HasColumnType("int")
				.ValueGeneratedOnAdd()
				.UseIdentityColumn(seed: 1, increment: 1);

			builder.Property(x => x.fechadesde)
				.IsRequired()
				.HasColumnName("fechadesde")
				.HasColumnType("date");

			builder.Property(x => x.fechahasta)
				.IsRequired()
				.HasColumnName("fechahasta")
				.HasColumnType("date");

			// numeric(15,4) keeps four decimal places and eleven integer digits, so the largest
			// value is 99999999999.9999; every amount column in this table uses the same type.
			builder.Property(x => x.salariobasico)
				.IsRequired()
				.HasColumnName("salariobasico")
				.HasColumnType("numeric(15,4)");

			builder.Property(x => x.contratoID)
				.IsRequired(false)
				.HasColumnName("contratoID")
				.HasColumnType("int");

			builder.Property(x => x.salariovariable)
				.IsRequired(false)
				.HasColumnName("salariovariable")
				.HasColumnType("numeric(15,4)");

			builder.Property(x => x.empresaID)
				.IsRequired()
				.HasColumnName("empresaID")
				.HasColumnType("int");

			builder.Property(x => x.auxtrans)
				.IsRequired(false)
				.HasColumnName("auxtrans")
				.HasColumnType("numeric(15,4)");

			builder.Property(x => x.salfacprest)
				.IsRequired(false)
				.HasColumnName("salfacprest")
				.HasColumnType("numeric(15,4)");

			builder.Property(x => x.salariomasbeneficio)
				.IsRequired()
				.HasColumnName("salariomasbeneficio")
				.HasColumnType("numeric(15,4)");

			builder.Property(x => x.beneficionosalarial)
				.IsRequired()
				.HasColumnName("beneficionosalarial")
				.HasColumnType("numeric(15,4)");

			// contratoID is nullable, so a row may have no contract; with NoAction, a contrato or
			// empresa that still has rows here cannot be deleted until those rows are removed.
			builder.HasOne(a => a.contrato)
					.WithMany(b => b.histosalarios)
					.HasForeignKey(c => c.contratoID)
					.OnDelete(DeleteBehavior.NoAction)
					.HasConstraintName("FK_histosalario_contrato");

			builder.HasOne(a => a.empresa)
					.WithMany(b => b.histosalarios)
					.HasForeignKey(c => c.empresaID)
					.OnDelete(DeleteBehavior.NoAction)
					.HasConstraintName("FK_histosalario_empresa");

			// sueldoIX rejects a second row for the same contract with the same start and end
			// dates; rows whose ranges overlap but differ are still accepted.
			builder.HasIndex(x => new {x.fechadesde, x.fechahasta, x.contratoID})
				.HasName("sueldoIX")
				.IsUnique();

		}
	}
}
