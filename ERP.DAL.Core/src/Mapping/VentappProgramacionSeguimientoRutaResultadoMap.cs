/*
 * Maps the entity VentappProgramacionSeguimientoRutaResultado onto the SQL Server table
 * dbo.VentappProgramacionSeguimientoRutaResultado for Entity Framework Core. The single Configure
 * method sets the table, a clustered identity primary key, and a column type, name and nullability
 * for each property. EF Core runs it while building the context's model, so any change here alters
 * the model and needs a matching schema change. Apart from id, every column is optional, and
 * amounts and counts alike use numeric(15,2).
 */
using ERP.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace ERP.DAL.Core.Mapping;

/// <summary>
/// Implementing IEntityTypeConfiguration lets a DbContext apply this class through
/// ApplyConfiguration or an assembly scan instead of configuring the entity inline in
/// OnModelCreating.
/// </summary>
public class VentappProgramacionSeguimientoRutaResultadoMap : IEntityTypeConfiguration<VentappProgramacionSeguimientoRutaResultado>
{
    public void Configure(EntityTypeBuilder<VentappProgramacionSeguimientoRutaResultado> builder)
	{
		// Because the schema is given explicitly, the table stays in dbo even if the context sets
		// a different default schema.
		builder.ToTable("VentappProgramacionSeguimientoRutaResultado",schema: "dbo");
		// The constraint gets a fixed name instead of one EF generates, and IsClustered, a SQL
		// Server option, orders the table's rows by id. The id property below has an identity with
		// seed 1 and increment 1, so the first inserted row gets 1 and the next gets 2. Because id
		// is generated on add, EF Core leaves it out of INSERT statements and reads the new value
		// back into the entity.
		builder.HasKey(x => x.id).HasName("PK_VentappProgramacionSeguimientoRutaResultado").IsClustered();

		// Propiedades
		builder.Property(x => x.id).HasColumnType("int").HasColumnName("id").IsRequired().ValueGeneratedOnAdd().UseIdentityColumn(seed: 1 , increment: 1);
		// IsRequired(false) on int and bit columns only works when the CLR property is nullable,
		// such as int? or bool?; EF Core throws while building the model if an optional property
		// has a non-nullable value type. The column name comes from the string, so renaming the C#
		// property keeps this column as long as the string is unchanged.
		builder.Property(x => x.empresaID).HasColumnType("int").HasColumnName("empresaID").IsRequired(false);
		builder.Property(x => x.Grupo).HasColumnType("int").HasColumnName("Grupo").IsRequired(false);
		// The column type and HasMaxLength both say 60. The column type drives the database, and
		// the max length is model metadata, so the two should change together.
		builder.Property(x => x.origen).HasColumnType("nvarchar(60)").HasColumnName("origen").IsRequired(false).HasMaxLength(60);
		builder.Property(x => x.extraruta).HasColumnType("bit").HasColumnName("extraruta").IsRequired(false);
		builder.Property(x => x.Vendedor).HasColumnType("nvarchar(150)").HasColumnName("Vendedor").IsRequired(false).HasMaxLength(150);
		// vendedorID, repvendID and clienteID are text columns of up to 20 characters rather than
		// integers, so lookups on them compare strings.
		builder.Property(x => x.vendedorID).HasColumnType("nvarchar(20)").HasColumnName("vendedorID").IsRequired(false).HasMaxLength(20);
		builder.Property(x => x.repvendID).HasColumnType("nvarchar(20)").HasColumnName("repvendID").IsRequired(false).HasMaxLength(20);
		builder.Property(x => x.nomrepvend).HasColumnType("nvarchar(150)").HasColumnName("nomrepvend").IsRequired(false).HasMaxLength(150);
		// The date column type keeps only the calendar day: a value at 14:30 is stored without its
		// time and reads back at 00:00, whatever the property name suggests.
		builder.Property(x => x.fechahora).HasColumnType("date").HasColumnName("fechahora").IsRequired(false);
		builder.Property(x => x.tipo).HasColumnType("nvarchar(4)").HasColumnName("tipo").IsRequired(false).HasMaxLength(4);
		builder.Property(x => x.numero).HasColumnType("nvarchar(10)").HasColumnName("numero").IsRequired(false).HasMaxLength(10);
		builder.Property(x => x.anulado).HasColumnType("bit").HasColumnName("anulado").IsRequired(false);
		builder.Property(x => x.clienteID).HasColumnType("nvarchar(20)").HasColumnName("clienteID").IsRequired(false).HasMaxLength(20);
		builder.Property(x => x.nomcliente).HasColumnType("nvarchar(150)").HasColumnName("nomcliente").IsRequired(false).HasMaxLength(150);
		builder.Property(x => x.clasedoc).HasColumnType("nvarchar(2)").HasColumnName("clasedoc").IsRequired(false).HasMaxLength(2);
		// numeric(15,2) holds 15 digits, two of them after the point, so values run up to
		// 9,999,999,999,999.99; every amount below uses the same type.
		builder.Property(x => x.vrsubtotal).HasColumnType("numeric(15,2)").HasColumnName("vrsubtotal").IsRequired(false);
		builder.Property(x => x.vriva).HasColumnType("numeric(15,2)").HasColumnName("vriva").IsRequired(false);
		builder.Property(x => x.vrtotal).HasColumnType("numeric(15,2)").HasColumnName("vrtotal").IsRequired(false);
		// Visit and order counts use the same numeric(15,2) type as the amounts, so they are
		// stored with two decimal places; a count of 7 is kept as 7.00.
		builder.Property(x => x.VisitasProgramadas).HasColumnType("numeric(15,2)").HasColumnName("VisitasProgramadas").IsRequired(false);
		builder.Property(x => x.VisitasCumplidas).HasColumnType("numeric(15,2)").HasColumnName("VisitasCumplidas").IsRequired(false);
		builder.Property(x => x.ExtraRutas).HasColumnType("numeric(15,2)").HasColumnName("ExtraRutas").IsRequired(false);
		builder.Property(x => x.CantidadPedidosRealizados).HasColumnType("numeric(15,2)").HasColumnName("CantidadPedidosRealizados").IsRequired(false);
		builder.Property(x => x.CantidadPedidosRealizadosExtraRuta).HasColumnType("numeric(15,2)").HasColumnName("CantidadPedidosRealizadosExtraRuta").IsRequired(false);
		builder.Property(x => x.CantidadPedidosRealizadosProgramados).HasColumnType("numeric(15,2)").HasColumnName("CantidadPedidosRealizadosProgramados").IsRequired(false);
		builder.Property(x => x.CantidadRecaudosRealizados).HasColumnType("numeric(15,2)").HasColumnName("CantidadRecaudosRealizados").IsRequired(false);
		builder.Property(x => x.CantidadRecaudosRealizadosExtraRuta).HasColumnType("numeric(15,2)").HasColumnName("CantidadRecaudosRealizadosExtraRuta").IsRequired(false);
		builder.Property(x => x.CantidadRecaudosRealizadosProgramados).HasColumnType("numeric(15,2)").HasColumnName("CantidadRecaudosRealizadosProgramados").IsRequired(false);
		builder.Property(x => x.CantidadVentasRealizadas).HasColumnType("numeric(15,2)").HasColumnName("CantidadVentasRealizadas").IsRequired(false);
		builder.Property(x => x.CantidadVentasRealizadasExtraRuta).HasColumnType("numeric(15,2)").HasColumnName("CantidadVentasRealizadasExtraRuta").IsRequired(false);
		builder.Property(x => x.CantidadVentasRealizadasProgramados).HasColumnType("numeric(15,2)").HasColumnName("CantidadVentasRealizadasProgramados").IsRequired(false);
		builder.Property(x => x.VisitasEfectivas).HasColumnType("numeric(15,2)").HasColumnName("VisitasEfectivas").IsRequired(false);
		builder.Property(x => x.ExtraRutasEfectivas).HasColumnType("numeric(15,2)").HasColumnName("ExtraRutasEfectivas").IsRequired(false);
		builder.Property(x => x.VisitasRealizadas).HasColumnType("numeric(15,2)").HasColumnName("VisitasRealizadas").IsRequired(false);
		builder.Property(x => x.VisitasRealizadasProgramadas).HasColumnType("numeric(15,2)").HasColumnName("VisitasRealizadasProgramadas").IsRequired(false);
		builder.Property(x => x.VisitasRealizadasNoProgramadas).HasColumnType("numeric(15,2)").HasColumnName("VisitasRealizadasNoProgramadas").IsRequired(false);
		builder.Property(x => x.VisitasProgramadasNoRealizadas).HasColumnType("numeric(15,2)").HasColumnName("VisitasProgramadasNoRealizadas").IsRequired(false);
		builder.Property(x => x.VisitasProgramadasRealizadasConGPSApagado).HasColumnType("numeric(15,2)").HasColumnName("VisitasProgramadasRealizadasConGPSApagado").IsRequired(false);
		builder.Property(x => x.VisitasMarcadasExtraRutaPeroSiEstanEnLaProgramacion).HasColumnType("numeric(15,2)").HasColumnName("VisitasMarcadasExtraRutaPeroSiEstanEnLaProgramacion").IsRequired(false);
		// The PE and FV suffixes split subtotals, totals and IVA amounts into parallel groups, and
		// RC splits totals. Each group has a plain, an ExtraRuta and a Programados column mapped
		// one after another.
		builder.Property(x => x.VrSubTotalPE).HasColumnType("numeric(15,2)").HasColumnName("VrSubTotalPE").IsRequired(false);
		builder.Property(x => x.VrSubTotalExtraRutaPE).HasColumnType("numeric(15,2)").HasColumnName("VrSubTotalExtraRutaPE").IsRequired(false);
		builder.Property(x => x.VrSubTotalProgramadosPE).HasColumnType("numeric(15,2)").HasColumnName("VrSubTotalProgramadosPE").IsRequired(false);
		builder.Property(x => x.VrSubTotalFV).HasColumnType("numeric(15,2)").HasColumnName("VrSubTotalFV").IsRequired(false);
		builder.Property(x => x.VrSubTotalExtraRutaFV).HasColumnType("numeric(15,2)").HasColumnName("VrSubTotalExtraRutaFV").IsRequired(false);
		builder.Property(x => x.VrSubTotalProgramadosFV).HasColumnType("numeric(15,2)").HasColumnName("VrSubTotalProgramadosFV").IsRequired(false);
		builder.Property(x => x.VrTotalRC).HasColumnType("numeric(15,2)").HasColumnName("VrTotalRC").IsRequired(false);
		builder.Property(x => x.VrTotalExtraRutaRC).HasColumnType("numeric(15,2)").HasColumnName("VrTotalExtraRutaRC").IsRequired(false);
		builder.Property(x => x.VrTotalProgramadosRC).HasColumnType("numeric(15,2)").HasColumnName("VrTotalProgramadosRC").IsRequired(false);
		builder.Property(x => x.VrTotalPE).HasColumnType("numeric(15,2)").HasColumnName("VrTotalPE").IsRequired(false);
		builder.Property(x => x.VrTotalExtraRutaPE).HasColumnType("numeric(15,2)").HasColumnName("VrTotalExtraRutaPE").IsRequired(false);
		builder.Property(x => x.VrTotalProgramadosPE).HasColumnType("numeric(15,2)").HasColumnName("VrTotalProgramadosPE").IsRequired(false);
		builder.Property(x => x.VrTotalFV).HasColumnType("numeric(15,2)").HasColumnName("VrTotalFV").IsRequired(false);
		builder.Property(x => x.VrTotalExtraRutaFV).HasColumnType("numeric(15,2)").HasColumnName("VrTotalExtraRutaFV").IsRequired(false);
		builder.Property(x => x.VrTotalProgramadosFV).HasColumnType("numeric(15,2)").HasColumnName("VrTotalProgramadosFV").IsRequired(false);
		builder.Property(x => x.VrIvaPE).HasColumnType("numeric(15,2)").HasColumnName("VrIvaPE").IsRequired(false);
		builder.Property(x => x.VrIvaExtraRutaPE).HasColumnType("numeric(15,2)").HasColumnName("VrIvaExtraRutaPE").IsRequired(false);
		builder.Property(x => x.VrIvaProgramadosPE).HasColumnType("numeric(15,2)").HasColumnName("VrIvaProgramadosPE").IsRequired(false);
		builder.Property(x => x.VrIvaFV).HasColumnType("numeric(15,2)").HasColumnName("VrIvaFV").IsRequired(false);
		builder.Property(x => x.VrIvaExtraRutaFV).HasColumnType("numeric(15,2)").HasColumnName("VrIvaExtraRutaFV").IsRequired(false);
		builder.Property(x => x.VrIvaProgramadosFV).HasColumnType("numeric(15,2)").HasColumnName("VrIvaProgramadosFV").IsRequired(false);
		// CantidadOtrosRealizadasExtraRuta and the ExtraOtros amounts below have only extra-route
		// variants, unlike the PE, FV and RC groups.
		builder.Property(x => x.CantidadOtrosRealizadasExtraRuta).HasColumnType("numeric(15,2)").HasColumnName("CantidadOtrosRealizadasExtraRuta").IsRequired(false);
		// vrPedidos, vrVentas and vrRecaudos are separate stored columns. Nothing in this mapping
		// computes them from the per-group values, so any agreement between them depends on
		// whatever writes the rows.
		builder.Property(x => x.vrPedidos).HasColumnType("numeric(15,2)").HasColumnName("vrPedidos").IsRequired(false);
		builder.Property(x => x.vrVentas).HasColumnType("numeric(15,2)").HasColumnName("vrVentas").IsRequired(false);
		builder.Property(x => x.vrRecaudos).HasColumnType("numeric(15,2)").HasColumnName("vrRecaudos").IsRequired(false);
		builder.Property(x => x.VrIvaExtraRutaOtros).HasColumnType("numeric(15,2)").HasColumnName("VrIvaExtraRutaOtros").IsRequired(false);
		builder.Property(x => x.VrTotalExtraOtros).HasColumnType("numeric(15,2)").HasColumnName("VrTotalExtraOtros").IsRequired(false);
		builder.Property(x => x.VrSubTotalExtraOtros).HasColumnType("numeric(15,2)").HasColumnName("VrSubTotalExtraOtros").IsRequired(false);
		builder.Property(x => x.OtrosMovimientos).HasColumnType("numeric(15,2)").HasColumnName("OtrosMovimientos").IsRequired(false);
		// documentID is a plain nullable int, and this mapping configures no relationship or
		// foreign key for it.
		builder.Property(x => x.documentID).HasColumnType("int").HasColumnName("documentID").IsRequired(false);
    }
}
