/*
 * Holds one flat row of text codes and names, two DateTime? values, saldo and pdtocond as
 * decimal?, and dias and docrelaID as int?, with no logic. InfCxc2_Result repeats these fields
 * except docrelaID.
 */
using System;

namespace ERP.Entities.Results
{

	public class InfCxc_Result
	{
		public string cuentaID { get; set; }
		public string terceroID { get; set; }
		public string idpadre { get; set; }
		public string nomter { get; set; }
		public string nomterpadre { get; set; }
		public string tdr { get; set; }
		public string cuotadocr { get; set; }
		public Nullable<System.DateTime> fecha { get; set; }
		public Nullable<System.DateTime> fechaven { get; set; }
		public Nullable<decimal> saldo { get; set; }
		public string numdocr { get; set; }
		public string numexterno { get; set; }
		public Nullable<decimal> pdtocond { get; set; }
		public string observac { get; set; }
		public string nombrec { get; set; }
		/// <summary>
		/// dias is stored, not derived from fecha or fechaven, so it can disagree with them, and it
		/// reads null until set.
		/// </summary>
		public Nullable<int> dias { get; set; }
		public string clasedoc { get; set; }
		public Nullable<int> docrelaID { get; set; }
	}
}
