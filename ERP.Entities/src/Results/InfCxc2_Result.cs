/*
 * Holds one flat row that matches InfCxc_Result without docrelaID. It adds ano and mes as int?,
 * seven decimal? columns Edad1 to Edad7, digver as a string and a nombreinforme text. Every
 * property is nullable or a string.
 */
using System;

namespace ERP.Entities.Results
{

	public class InfCxc2_Result
	{
		public Nullable<int> ano { get; set; }
		public Nullable<int> mes { get; set; }
		public string cuentaID { get; set; }
		public string terceroID { get; set; }
		public string idpadre { get; set; }
		public string nomter { get; set; }
		public string nomterpadre { get; set; }
		public string tdr { get; set; }
		public string numdocr { get; set; }
		public string cuotadocr { get; set; }
		public Nullable<System.DateTime> fecha { get; set; }
		public Nullable<System.DateTime> fechaven { get; set; }
		public Nullable<decimal> saldo { get; set; }
		public string numexterno { get; set; }
		public Nullable<decimal> pdtocond { get; set; }
		/// <summary>
		/// Edad1 to Edad7 are independent, and nothing makes their sum equal saldo. Adding them
		/// with + gives null if any one is null, so 100 + null is null, and totalling needs ?? 0 on
		/// each.
		/// </summary>
		public Nullable<decimal> Edad1 { get; set; }
		public Nullable<decimal> Edad2 { get; set; }
		public Nullable<decimal> Edad3 { get; set; }
		public Nullable<decimal> Edad4 { get; set; }
		public Nullable<decimal> Edad5 { get; set; }
		public Nullable<decimal> Edad6 { get; set; }
		public Nullable<decimal> Edad7 { get; set; }
		/// <summary>
		/// digver is a string here, while the Exogena result classes declare it as int?, so values
		/// moved between them need parsing or formatting.
		/// </summary>
		public string digver { get; set; }
		public string observac { get; set; }
		public string nombrec { get; set; }
		public string nombreinforme { get; set; }
		public Nullable<int> dias { get; set; }
		public string clasedoc { get; set; }
	}
}
