/*
 * Maps horaslab to table th.horaslab, where each row ties a required contrato, periodonomi and
 * empresa to optional horaentrada and horasalida times, a canthoraslab amount, and optional
 * conceptonov and histosalario links. All five foreign keys use NoAction, so a referenced row
 * cannot be deleted while horaslab rows point at it.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
	public class horaslabMap
		: IEntityTypeConfiguration<horaslab>
	{

		public void Configure(EntityTypeBuilder<horaslab> builder)
		{
			builder.ToTable("horaslab", "th");

			builder.HasKey(x => x.id)
				.IsClustered()
				.HasName("PK_horaslab");

			builder.Property(x => x.id)
				.IsRequired()
				.HasColumnName("id")
				.HasColumnType("int")
				.ValueGeneratedOnAdd()
				.UseIdentityColumn(seed: 1, increment: 1);

			builder.Property(x => x.contratoID)
				.IsRequired()
				.HasColumnName("contratoID")
				.HasColumnType("int");

			// horaentrada, horasalida and canthoraslab are each nullable and stored separately;
			// this mapping does not derive the amount from the two times.
			builder.Property(x => x.horaentrada)
				.IsRequired(false)
				.HasColumnName("horaentrada")
				.HasColumnType("datetime");

			builder.Property(x => x.horasalida)
				.IsRequired(false)
				.HasColumnName("horasalida")
				.HasColumnType("datetime");

			// numeric(28,13) keeps 13 decimal places and 15 integer digits, so a value such as 7.5
			// fits with room to spare on both sides.
			builder.Property(x => x.canthoraslab)
				.IsRequired(false)
				.HasColumnName("canthoraslab")
				.HasColumnType("numeric(28,13)");

			builder.Property(x => x.periodonomiID)
				.IsRequired()
				.HasColumnName("periodonomiID")
				.HasColumnType("int");

			builder.Property(x => x.empresaID)
				.IsRequired()
				.HasColumnName("empresaID")
				.HasColumnType("int");

			builder.Property(x => x.conceptonovID)
				.IsRequired(false)
				.HasColumnName("conceptonovID")
				.HasColumnType("int");

			builder.Property(x => x.histosalarioID)
				.IsRequired(false)
				.HasColumnName("histosalarioID")
				.HasColumnType("int");

			builder.HasOne(a => a.conceptonov)
					.WithMany(b => b.horaslab_conceptonovID)
					.HasForeignKey(c => c.conceptonovID)
					.OnDelete(DeleteBehavior.NoAction)
					.HasConstraintName("FK_horaslab_conceptonov");

			builder.HasOne(a => a.contrato)
					.WithMany(b => b.horaslab)
					.HasForeignKey(c => c.contratoID)
					.OnDelete(DeleteBehavior.NoAction)
					.HasConstraintName("FK_horaslab_contrato");

			builder.HasOne(a => a.empresa)
					.WithMany(b => b.horaslab)
					.HasForeignKey(c => c.empresaID)
					.OnDelete(DeleteBehavior.NoAction)
					.HasConstraintName("FK_horaslab_empresa");

			// histosalarioID optionally points at a row of th.histosalario, so that row cannot be
			// deleted while horaslab rows reference it.
			builder.HasOne(a => a.histosalario)
					.WithMany(b => b.horaslab)
					.HasForeignKey(c => c.histosalarioID)
					.OnDelete(DeleteBehavior.NoAction)
					.HasConstraintName("FK_horaslab_histosalario");

			builder.HasOne(a => a.periodonomi)
					.WithMany(b => b.horaslab)
					.HasForeignKey(c => c.periodonomiID)
					.OnDelete(DeleteBehavior.NoAction)
					.HasConstraintName("FK_horaslab_periodonomi");

		}
	}
}
