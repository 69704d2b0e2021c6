/*
 * Holds one flat row of identity text, code fields and a long run of decimal? values, with no
 * logic. It matches ExogenaDIANmov_Result by name from coddian through salant, but tipo and numero
 * are decimal? here and strings there, and it ends with fill1 to fill5 instead of that class's
 * extra columns. Every numeric property is nullable and can read null.
 */
using System;

namespace ERP.Entities.Results
{

	public class ExogenaDIANmovSaldos_Result
	{
		public string coddian { get; set; }
		public string claseid { get; set; }
		public string terceroID { get; set; }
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
		public Nullable<bool> incluir { get; set; }
		public string cuentaID { get; set; }
		/// <summary>
		/// tipo and numero are decimal? here, so filling them from the string versions in
		/// ExogenaDIANmov_Result needs parsing, and decimal.Parse throws FormatException on text
		/// such as "A12".
		/// </summary>
		public Nullable<decimal> tipo { get; set; }
		public Nullable<decimal> numero { get; set; }
		public Nullable<decimal> pagodeducible { get; set; }
		public Nullable<decimal> pagonodeducible { get; set; }
		public Nullable<decimal> base2 { get; set; }
		public Nullable<decimal> base2ND { get; set; }
		public Nullable<decimal> vrretefte { get; set; }
		public Nullable<decimal> vrretefteasum { get; set; }
		public Nullable<decimal> reteregcomun { get; set; }
		public Nullable<decimal> reteregsimp { get; set; }
		public Nullable<decimal> reteivanores { get; set; }
		public Nullable<decimal> debitos { get; set; }
		public Nullable<decimal> creditos { get; set; }
		public Nullable<decimal> valor { get; set; }
		public Nullable<decimal> valorcr_db { get; set; }
		public Nullable<decimal> devol { get; set; }
		public Nullable<decimal> ingreso { get; set; }
		public Nullable<decimal> dbingre { get; set; }
		public Nullable<decimal> cringre { get; set; }
		/// <summary>
		/// base is a C# keyword, so the property is declared with the verbatim prefix @. Its name
		/// is still base, and member access has to write row.@base.
		/// </summary>
		public Nullable<decimal> @base { get; set; }
		public Nullable<decimal> vrdevolventa { get; set; }
		public Nullable<decimal> vrdevolcompra { get; set; }
		public Nullable<decimal> vrivagendevol { get; set; }
		public Nullable<decimal> vrivadescdevol { get; set; }
		public Nullable<decimal> vrdto { get; set; }
		public Nullable<decimal> vrdtodevol { get; set; }
		public Nullable<decimal> salant { get; set; }
		/// <summary>
		/// fill1 to fill5 are plain decimal? slots that nothing in the class sets, so each reads
		/// null until a caller assigns it.
		/// </summary>
		public Nullable<decimal> fill1 { get; set; }
		public Nullable<decimal> fill2 { get; set; }
		public Nullable<decimal> fill3 { get; set; }
		public Nullable<decimal> fill4 { get; set; }
		public Nullable<decimal> fill5 { get; set; }
		public Nullable<int> empresaID { get; set; }
	}
}
