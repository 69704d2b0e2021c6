/*
 * Maps the itimptoresu entity onto dbo.itimptoresu for Entity Framework Core, with a clustered
 * identity key Id and required numeric columns. It also sets two required links, documentID to
 * documento and imptoimpuestoID to imptoimpuesto, and neither of them cascades deletes in the
 * database.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping
{
	public class itimptoresuMap : IEntityTypeConfiguration<itimptoresu>
	{
		public void Configure(EntityTypeBuilder<itimptoresu> builder)
		{
  // Table / View
  builder.ToTable("itimptoresu", "dbo");

  // Primary Key
  builder.HasKey(x => x.Id).IsClustered(true).HasName("PK_itimptoresu");

  // Properties
			builder.Property(x => x.Id)
    .IsRequired(true)
    .ValueGeneratedOnAdd()
    .HasColumnName("Id")
    .HasColumnType("int")
    .UseIdentityColumn(seed: 1, increment: 1)
    ;

			builder.Property(x => x.documentID)
    .IsRequired(true)
    .HasColumnName("documentID")
    .HasColumnType("int");

			builder.Property(x => x.imptoimpuestoID)
    .IsRequired(true)
    .HasColumnName("imptoimpuestoID")
    .HasColumnType("int");

			// tasa is numeric(5,3), which keeps two integer digits and three decimals, so 12.5 is
			// stored as 12.500 and any value of 100 or more does not fit.
			builder.Property(x => x.tasa)
    .IsRequired(true)
    .HasColumnName("tasa")
    .HasColumnType("numeric(5,3)");

			// vrbase, vrimptounidad, cantidadimpto and vrimpuesto all share numeric(15,2), so each
			// is held to two decimals with at most 13 integer digits.
			builder.Property(x => x.vrbase)
    .IsRequired(true)
    .HasColumnName("vrbase")
    .HasColumnType("numeric(15,2)");

			builder.Property(x => x.vrimptounidad)
    .IsRequired(true)
    .HasColumnName("vrimptounidad")
    .HasColumnType("numeric(15,2)");

			builder.Property(x => x.cantidadimpto)
    .IsRequired(true)
    .HasColumnName("cantidadimpto")
    .HasColumnType("numeric(15,2)");

			builder.Property(x => x.vrimpuesto)
    .IsRequired(true)
    .HasColumnName("vrimpuesto")
    .HasColumnType("numeric(15,2)");

			// Foreign Keys
			builder.HasOne(a => a.documento).WithMany(b => b.itimptoresus).HasForeignKey(c => c.documentID).HasConstraintName("FK_itimptoresu_documento").OnDelete(DeleteBehavior.ClientSetNull);
			builder.HasOne(a => a.imptoimpuesto).WithMany(b => b.itimptoresus).HasForeignKey(c => c.imptoimpuestoID).HasConstraintName("FK_itimptoresu_imptoimpuesto").OnDelete(DeleteBehavior.ClientSetNull);
		}
	}
}
