/*
 * Holds one wide, flat row of identity text and codes, followed by dozens of decimal? values,
 * three DateTime? values and a few strings. All of them are public auto-properties without logic.
 * Its leading block matches ExogenaDIANmovSaldos_Result by name, but tipo and numero are strings
 * here. Every numeric and date property is nullable, so callers must handle null on any of them
 * before doing arithmetic or formatting.
 */
using System;

namespace ERP.Entities.Results
{

	public class ExogenaDIANmov_Result
	{
		public string coddian { get; set; }
		public string claseid { get; set; }
		public string terceroID { get; set; }
		/// <summary>
		/// digver is int? here but a string in InfCxc2_Result. Calling ToString() on a null int?
		/// returns an empty string, so copying it across turns null into "".
		/// </summary>
		public Nullable<int> digver { get; set; }
		public string apellido1 { get; set; }
		public string apellido2 { get; set; }
		public string nombre { get; set; }
		public string nombre2 { get; set; }
		public string razonsocial { get; set; }
		public string direccion { get; set; }
		public string deptoID { get; set; }
		public string ciudadID { get; set; }
		public string paisID { get; set; }
		public Nullable<decimal> comodin { get; set; }
		/// <summary>
		/// incluir is bool?, so if (incluir == true) treats false and null alike, and !incluir
		/// stays null when incluir is null.
		/// </summary>
		public Nullable<bool> incluir { get; set; }
		public string cuentaID { get; set; }
		/// <summary>
		/// tipo and numero are strings here but decimal? in ExogenaDIANmovSaldos_Result, so rows of
		/// the two classes can't be compared or copied on these fields without conversion.
		/// </summary>
		public string tipo { get; set; }
		public string numero { get; set; }
		public Nullable<decimal> pagodeducible { get; set; }
		public Nullable<decimal> pagonodeducible { get; set; }
		public Nullable<decimal> base2 { get; set; }
		public Nullable<decimal> base2ND { get; set; }
		public Nullable<decimal> vrretefte { get; set; }
		public Nullable<decimal> vrretefteasum { get; set; }
		public Nullable<decimal> reteregcomun { get; set; }
		public Nullable<decimal> reteregsimp { get; set; }
		public Nullable<decimal> reteivanores { get; set; }
		/// <summary>
		/// With debitos set to 500 and creditos null, debitos - creditos is null under lifted
		/// arithmetic, so getting 500 needs (debitos ?? 0) - (creditos ?? 0).
		/// </summary>
		public Nullable<decimal> debitos { get; set; }
		public Nullable<decimal> creditos { get; set; }
		public Nullable<decimal> valor { get; set; }
		public Nullable<decimal> valorcr_db { get; set; }
		public Nullable<decimal> devol { get; set; }
		public Nullable<decimal> ingreso { get; set; }
		public Nullable<decimal> dbingre { get; set; }
		public Nullable<decimal> cringre { get; set; }
		public Nullable<decimal> @base { get; set; }
		public Nullable<decimal> vrdevolventa { get; set; }
		public Nullable<decimal> vrdevolcompra { get; set; }
		public Nullable<decimal> vrivagendevol { get; set; }
		public Nullable<decimal> vrivadescdevol { get; set; }
		public Nullable<decimal> vrdto { get; set; }
		public Nullable<decimal> vrdtodevol { get; set; }
		public Nullable<decimal> salant { get; set; }
		/// <summary>
		/// From here to CantDependEconomicos, each value is a separate decimal? that nothing in the
		/// class derives from another. Totals such as VrTotalPagDifASal_38_45 or
		/// VrTotalIngresos_36_47 hold only what was assigned and stay null when unset, even if the
		/// values beside them are set.
		/// </summary>
		public Nullable<decimal> VrPagSalOEmolEcl { get; set; }
		public Nullable<decimal> VrPagBonEleChEtc { get; set; }
		public Nullable<decimal> VrPagPorAlimMayor41UVT { get; set; }
		public Nullable<decimal> VrPagHonorarios { get; set; }
		public Nullable<decimal> VrPagServicios { get; set; }
		public Nullable<decimal> VrPagComisiones { get; set; }
		public Nullable<decimal> VrPagPrestSocial { get; set; }
		public Nullable<decimal> VrPagViaticos { get; set; }
		public Nullable<decimal> VrPagGasRepre { get; set; }
		public Nullable<decimal> VrPagCompensacion { get; set; }
		public Nullable<decimal> VrPagOtrosPAgos { get; set; }
		public Nullable<decimal> VrPagCesantias { get; set; }
		public Nullable<decimal> VrCesantiasRegCST { get; set; }
		public Nullable<decimal> VrCesantiasConsigFondo { get; set; }
		public Nullable<decimal> VrPagPension { get; set; }
		public Nullable<decimal> VrApoyosEconomicosPubNoReemb { get; set; }
		public Nullable<decimal> VrAporSalud { get; set; }
		public Nullable<decimal> VrAporFonSolPen { get; set; }
		public Nullable<decimal> VrAporRAIS { get; set; }
		public Nullable<decimal> VrAporPension { get; set; }
		public Nullable<decimal> VrAporAFC { get; set; }
		public Nullable<decimal> VrAporAVC { get; set; }
		public Nullable<decimal> VrPromedioIngresoLab { get; set; }
		public Nullable<decimal> VrAporRteftePorIngrePen { get; set; }
		public Nullable<decimal> VrIngArrendamientos { get; set; }
		public Nullable<decimal> VrIngHonoraComiServ { get; set; }
		public Nullable<decimal> VrIngIntRendFinancieros { get; set; }
		public Nullable<decimal> VrIngEnajActFijos { get; set; }
		public Nullable<decimal> VrIngLotRifApuestSimilar { get; set; }
		public Nullable<decimal> VrIngOtros { get; set; }
		public Nullable<decimal> VrAporRteftePorCOVID19 { get; set; }
		public Nullable<decimal> VrTotalPagDifASal_38_45 { get; set; }
		public Nullable<decimal> VrTotalIngresos_36_47 { get; set; }
		public Nullable<decimal> VrTotalAporVolYAFC_53_54 { get; set; }
		public Nullable<decimal> VrAhorroVolContractual { get; set; }
		public Nullable<decimal> VrApoyEconNoReemb { get; set; }
		public Nullable<decimal> VrPagPorAlimHasta41UVT { get; set; }
		/// <summary>
		/// CantDependEconomicos is decimal?, so it can hold a fraction such as 1.5, and code that
		/// needs an int must cast, where (int)1.5m gives 1.
		/// </summary>
		public Nullable<decimal> CantDependEconomicos { get; set; }
		public Nullable<decimal> vrretecreeprac { get; set; }
		public Nullable<decimal> vrretecreeasum { get; set; }
		public Nullable<int> empresaID { get; set; }
		/// <summary>
		/// Perini, Perfin and Perfin2 are independent DateTime? values. Nothing checks that Perini
		/// comes before Perfin, and each reads null until set.
		/// </summary>
		public Nullable<System.DateTime> Perini { get; set; }
		public Nullable<System.DateTime> Perfin { get; set; }
		public Nullable<System.DateTime> Perfin2 { get; set; }
		public Nullable<decimal> INC { get; set; }
		public Nullable<decimal> INCND { get; set; }
		public string clasedoc { get; set; }
		public Nullable<decimal> VrImpuestoSobreVentasIvaMayorValorCostoGasto { get; set; }
		public Nullable<decimal> VrPromedioLaboral { get; set; }
		public string nomcoddian { get; set; }
		public Nullable<decimal> vrimpoconsumo { get; set; }
	}
}
