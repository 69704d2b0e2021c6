/*
 * Holds one flat row that identifies an entry by tipo, numero, fecha and int IDs, with article
 * text, decimal amounts, an optional short code, two flags and two message strings, and no logic.
 */
using System;

namespace ERP.Entities.Results
{

	public class fnMovCostoError_Result
	{
		public string tipo { get; set; }
		public string numero { get; set; }
		public System.DateTime fecha { get; set; }
		public int documentoID { get; set; }
		public Nullable<int> itemsID { get; set; }
		public int itcontabID { get; set; }
		public string articuloID { get; set; }
		public string nomarticulo { get; set; }
		public string presentacion { get; set; }
		/// <summary>
		/// vrunit, vrcosto and vrcostototal are plain decimal and read 0 when unset, while
		/// vrcostorepara, vrcostoreparatotal and the dif values are decimal? and read null. None of
		/// them is computed from the others here.
		/// </summary>
		public decimal vrunit { get; set; }
		public decimal vrcosto { get; set; }
		public decimal vrcostototal { get; set; }
		public Nullable<short> costerror { get; set; }
		/// <summary>
		/// imputado is a plain bool that defaults to false, while costeado is bool? and can also be
		/// null.
		/// </summary>
		public bool imputado { get; set; }
		public Nullable<bool> costeado { get; set; }
		public Nullable<decimal> vrcostorepara { get; set; }
		public Nullable<decimal> vrcostoreparatotal { get; set; }
		public Nullable<decimal> difcostouni { get; set; }
		public Nullable<decimal> difcostototal { get; set; }
		public string msjerror { get; set; }
		public string msjestado { get; set; }
		public int empresaID { get; set; }
	}
}
