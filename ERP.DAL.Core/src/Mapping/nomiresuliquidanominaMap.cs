/*
 * Maps the nomiresuliquidanomina entity onto a SQL Server table of the same name with EF Core's
 * fluent API. One Configure method sets the table and schema, a database-generated clustered key,
 * and a column for each property. Each column has a fixed name, store type and nullability. Only
 * id and contratoID are required; every other column is nullable. Amounts use numeric(15,2), day
 * counts numeric(28,13), dates date, and codes short nvarchar columns.
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping;

/// <summary>
/// Implements IEntityTypeConfiguration, so EF Core applies this class when it is registered with
/// the model builder. Configure is its only member and holds no state.
/// </summary>
public class nomiresuliquidanominaMap : IEntityTypeConfiguration<nomiresuliquidanomina>
{
    /// <summary>
    /// Runs while EF Core builds the model. Every call chains on the same builder, so the order of
    /// the statements does not change the resulting schema.
    /// </summary>
    public void Configure(EntityTypeBuilder<nomiresuliquidanomina> builder)
    {
        // The second argument puts the table in the th schema. Queries and migrations use
        // th.nomiresuliquidanomina, not the default schema.
        builder.ToTable("nomiresuliquidanomina", "th");

        // IsClustered comes from the SQL Server provider, so the table's rows are physically
        // ordered by id. HasName pins the constraint name, so migrations create or rename exactly
        // PK_nomiresuliquidanomina.
        builder.HasKey(x => x.id).IsClustered().HasName("PK_nomiresuliquidanomina");

        // UseIdentityColumn makes SQL Server assign id on insert. New entities should leave id at
        // its default, and EF Core reads the generated value back after SaveChanges.
        builder.Property(x => x.id).HasColumnName("id").HasColumnType("int").UseIdentityColumn().IsRequired();

        // contratoID is one of only two required columns. A row cannot be saved without it, while
        // all later columns accept NULL.
        builder.Property(x => x.contratoID).HasColumnName("contratoID").HasColumnType("int").IsRequired();

        // The explicit nvarchar(150) sets the column type used in migrations, and
        // HasMaxLength(150) records the same limit in the model. If either number is changed, the
        // other should be changed to match.
        builder.Property(x => x.nomter).HasColumnName("nomter").HasColumnType("nvarchar(150)").HasMaxLength(150)
            .IsRequired(false);

        builder.Property(x => x.terceroID).HasColumnName("terceroID").HasColumnType("nvarchar(20)").HasMaxLength(20)
            .IsRequired(false);

        // With numeric(15,2), values keep 13 integer digits and 2 decimals. The database rounds
        // extra decimals, so 1234.567 is stored as 1234.57. A value above 9999999999999.99 fails
        // on save with an overflow error. IsRequired(false) needs a nullable CLR type such as
        // decimal?, otherwise EF Core throws while building the model.
        builder.Property(x => x.sueldobasico).HasColumnName("sueldobasico").HasColumnType("numeric(15,2)")
            .IsRequired(false);

        builder.Property(x => x.sueldobasicoperiodo).HasColumnName("sueldobasicoperiodo").HasColumnType("numeric(15,2)")
            .IsRequired(false);

        builder.Property(x => x.sueldovariable).HasColumnName("sueldovariable").HasColumnType("numeric(15,2)")
            .IsRequired(false);

        builder.Property(x => x.auxtrans).HasColumnName("auxtrans").HasColumnType("numeric(15,2)")
            .IsRequired(false);

        builder.Property(x => x.promvariable).HasColumnName("promvariable").HasColumnType("numeric(15,2)")
            .IsRequired(false);

        builder.Property(x => x.promvariableprimas).HasColumnName("promvariableprimas")
            .HasColumnType("numeric(15,2)").IsRequired(false);

        builder.Property(x => x.promvariableSinAuxTrans).HasColumnName("promvariableSinAuxTrans")
            .HasColumnType("numeric(15,2)").IsRequired(false);

        builder.Property(x => x.promvariableSinAuxTransprimas)
            .HasColumnName("promvariableSinAuxTransprimas")
            .HasColumnType("numeric(15,2)").IsRequired(false);

        builder.Property(x => x.valorliqVL).HasColumnName("valorliqVL").HasColumnType("numeric(15,2)")
            .IsRequired(false);

        builder.Property(x => x.valorliqCL).HasColumnName("valorliqCL").HasColumnType("numeric(15,2)")
            .IsRequired(false);

        builder.Property(x => x.valorliqIL).HasColumnName("valorliqIL").HasColumnType("numeric(15,2)")
            .IsRequired(false);

        builder.Property(x => x.valorliq1PA).HasColumnName("valorliq1PA").HasColumnType("numeric(15,2)")
            .IsRequired(false);

        builder.Property(x => x.valorliq2PA).HasColumnName("valorliq2PA").HasColumnType("numeric(15,2)")
            .IsRequired(false);

        builder.Property(x => x.valorBaseliqVL).HasColumnName("valorBaseliqVL").HasColumnType("numeric(15,2)")
            .IsRequired(false);

        builder.Property(x => x.valorBaseliqCL).HasColumnName("valorBaseliqCL").HasColumnType("numeric(15,2)")
            .IsRequired(false);

        builder.Property(x => x.valorBaseliqIL).HasColumnName("valorBaseliqIL").HasColumnType("numeric(15,2)")
            .IsRequired(false);

        builder.Property(x => x.valorBaseliqPA).HasColumnName("valorBaseliqPA").HasColumnType("numeric(15,2)")
            .IsRequired(false);

        // The column name contains the non-ASCII letter ñ. It must match the database column
        // exactly, and EF Core quotes it in generated SQL.
        builder.Property(x => x.valorConsolAñosAntVL).HasColumnName("valorConsolAñosAntVL")
            .HasColumnType("numeric(15,2)").IsRequired(false);

        builder.Property(x => x.valorprovVA).HasColumnName("valorprovVA").HasColumnType("numeric(15,2)")
            .IsRequired(false);

        builder.Property(x => x.valorprovPR).HasColumnName("valorprovPR").HasColumnType("numeric(15,2)")
            .IsRequired(false);

        builder.Property(x => x.valorprovCE).HasColumnName("valorprovCE").HasColumnType("numeric(15,2)")
            .IsRequired(false);

        builder.Property(x => x.valorprovIC).HasColumnName("valorprovIC").HasColumnType("numeric(15,2)")
            .IsRequired(false);

        // The numeric(28,13) columns keep 13 decimal places, so a fractional day count such as
        // 1/12 is stored as 0.0833333333333 instead of 0.08. Their 28 digits still fit within the
        // precision of C# decimal.
        builder.Property(x => x.diasprima1).HasColumnName("diasprima1").HasColumnType("numeric(28,13)")
            .IsRequired(false);

        builder.Property(x => x.diasprima2).HasColumnName("diasprima2").HasColumnType("numeric(28,13)")
            .IsRequired(false);

        builder.Property(x => x.diascesantias).HasColumnName("diascesantias").HasColumnType("numeric(28,13)")
            .IsRequired(false);

        builder.Property(x => x.diasvacaciones).HasColumnName("diasvacaciones").HasColumnType("numeric(28,13)")
            .IsRequired(false);

        builder.Property(x => x.diasvacacioneslf).HasColumnName("diasvacacioneslf").HasColumnType("numeric(28,13)")
            .IsRequired(false);

        // These identifiers are stored as plain nvarchar(15) strings. This Configure declares no
        // relationship for them, so EF Core adds no foreign key or navigation for the cta columns.
        builder.Property(x => x.ctasalariopagarID).HasColumnName("ctasalariopagarID").HasColumnType("nvarchar(15)")
            .HasMaxLength(15).IsRequired(false);

        builder.Property(x => x.ctaprimapagarID).HasColumnName("ctaprimapagarID").HasColumnType("nvarchar(15)")
            .HasMaxLength(15).IsRequired(false);

        builder.Property(x => x.ctavacacionpagarID).HasColumnName("ctavacacionpagarID").HasColumnType("nvarchar(15)")
            .HasMaxLength(15).IsRequired(false);

        builder.Property(x => x.ctacesantiapagarID).HasColumnName("ctacesantiapagarID").HasColumnType("nvarchar(15)")
            .HasMaxLength(15).IsRequired(false);

        builder.Property(x => x.ctainterescesantiapagarID).HasColumnName("ctainterescesantiapagarID")
            .HasColumnType("nvarchar(15)").HasMaxLength(15).IsRequired(false);

        builder.Property(x => x.ctaliquifinalpagarID).HasColumnName("ctaliquifinalpagarID")
            .HasColumnType("nvarchar(15)").HasMaxLength(15).IsRequired(false);

        builder.Property(x => x.ctaprovvaID).HasColumnName("ctaprovvaID").HasColumnType("nvarchar(15)")
            .HasMaxLength(15).IsRequired(false);

        builder.Property(x => x.ctaprovceID).HasColumnName("ctaprovceID").HasColumnType("nvarchar(15)")
            .HasMaxLength(15).IsRequired(false);

        builder.Property(x => x.ctaprovicID).HasColumnName("ctaprovicID").HasColumnType("nvarchar(15)")
            .HasMaxLength(15).IsRequired(false);

        builder.Property(x => x.ctaprovprID).HasColumnName("ctaprovprID").HasColumnType("nvarchar(15)")
            .HasMaxLength(15).IsRequired(false);

        builder.Property(x => x.ctaAjuVA).HasColumnName("ctaAjuVA").HasColumnType("nvarchar(15)").HasMaxLength(15)
            .IsRequired(false);

        builder.Property(x => x.ctaAjuPR).HasColumnName("ctaAjuPR").HasColumnType("nvarchar(15)").HasMaxLength(15)
            .IsRequired(false);

        builder.Property(x => x.ctaAjuCE).HasColumnName("ctaAjuCE").HasColumnType("nvarchar(15)").HasMaxLength(15)
            .IsRequired(false);

        builder.Property(x => x.ctaAjuIC).HasColumnName("ctaAjuIC").HasColumnType("nvarchar(15)").HasMaxLength(15)
            .IsRequired(false);

        // A date column keeps only the calendar day. Any time of day in the DateTime property is
        // not kept, so reading the row back returns midnight of that day.
        builder.Property(x => x.fechaconsoldesde).HasColumnName("fechaconsoldesde").HasColumnType("date")
            .IsRequired(false);

        builder.Property(x => x.fechaconsolhasta).HasColumnName("fechaconsolhasta").HasColumnType("date")
            .IsRequired(false);

        builder.Property(x => x.fechaprima1).HasColumnName("fechaprima1").HasColumnType("date").IsRequired(false);

        builder.Property(x => x.fechaprima2).HasColumnName("fechaprima2").HasColumnType("date").IsRequired(false);

        builder.Property(x => x.fechacesantias).HasColumnName("fechacesantias").HasColumnType("date")
            .IsRequired(false);

        builder.Property(x => x.fechavacaciones).HasColumnName("fechavacaciones").HasColumnType("date")
            .IsRequired(false);

        builder.Property(x => x.fechavacacioneslf).HasColumnName("fechavacacioneslf").HasColumnType("date")
            .IsRequired(false);

        // areadatosID is a nullable int with no relationship configured here. EF Core treats it as
        // an ordinary scalar column.
        builder.Property(x => x.areadatosID).HasColumnName("areadatosID").HasColumnType("int").IsRequired(false);

        // nominaID allows at most 3 characters. A longer string fails when SQL Server inserts it.
        builder.Property(x => x.nominaID).HasColumnName("nominaID").HasColumnType("nvarchar(3)").HasMaxLength(3)
            .IsRequired(false);

        builder.Property(x => x.numcontrato).HasColumnName("numcontrato").HasColumnType("nvarchar(20)")
            .HasMaxLength(20).IsRequired(false);

        // documentID is stored as an int, unlike the nvarchar ID columns above it. Comparisons
        // against it must use numbers, not strings.
        builder.Property(x => x.documentID).HasColumnName("documentID").HasColumnType("int").IsRequired(false);

        // This group of columns uses PascalCase names while most earlier columns are lower case.
        // HasColumnName keeps each property bound to that exact spelling even if a property is
        // renamed.
        builder.Property(x => x.SalarioAcumMes).HasColumnName("SalarioAcumMes").HasColumnType("numeric(15,2)")
            .IsRequired(false);

        builder.Property(x => x.FactorPrestacionalAcumMes).HasColumnName("FactorPrestacionalAcumMes")
            .HasColumnType("numeric(15,2)").IsRequired(false);

        builder.Property(x => x.ComisionesLiquidadasMes).HasColumnName("ComisionesLiquidadasMes")
            .HasColumnType("numeric(15,2)").IsRequired(false);

        builder.Property(x => x.AcumFonSolP).HasColumnName("AcumFonSolP").HasColumnType("numeric(15,2)")
            .IsRequired(false);

        builder.Property(x => x.ValorNovedadVL).HasColumnName("ValorNovedadVL").HasColumnType("numeric(15,2)")
            .IsRequired(false);

        builder.Property(x => x.ValorNovedadPA).HasColumnName("ValorNovedadPA").HasColumnType("numeric(15,2)")
            .IsRequired(false);

        builder.Property(x => x.ValorNovedadCL).HasColumnName("ValorNovedadCL").HasColumnType("numeric(15,2)")
            .IsRequired(false);

        builder.Property(x => x.ValorNovedadIL).HasColumnName("ValorNovedadIL").HasColumnType("numeric(15,2)")
            .IsRequired(false);

        // These columns follow the same date rule as the earlier dates: only the day is kept.
        builder.Property(x => x.fechaprom).HasColumnName("fechaprom").HasColumnType("date").IsRequired(false);

        builder.Property(x => x.fechapromprimas).HasColumnName("fechapromprimas").HasColumnType("date")
            .IsRequired(false);

        builder.Property(x => x.fechafinprom).HasColumnName("fechafinprom").HasColumnType("date").IsRequired(false);

        builder.Property(x => x.FechaFinPrima).HasColumnName("FechaFinPrima").HasColumnType("date")
            .IsRequired(false);

        // These are numeric(15,2), not the numeric(28,13) used for the dias columns. Month counts
        // here keep only two decimals, so 5.333 is stored as 5.33.
        builder.Property(x => x.mesespromprimas).HasColumnName("mesespromprimas").HasColumnType("numeric(15,2)")
            .IsRequired(false);

        builder.Property(x => x.mesesprom).HasColumnName("mesesprom").HasColumnType("numeric(15,2)")
            .IsRequired(false);

        // This is the last mapped column. Any property added to the entity without a mapping here
        // is mapped by EF Core's conventions, using its own name and a default type.
        builder.Property(x => x.ValorAuxTransVacas).HasColumnName("ValorAuxTransVacas").HasColumnType("numeric(15,2)")
            .IsRequired(false);
    }
}
