/*
 * Holds one flat row of group and subgroup codes and names, an article name and three decimal?
 * values. It differs from InfoVentasLantarix_Result only in starting with marcaID and nommarca and
 * ending with vrcostototal.
 */
using System;

namespace ERP.Entities.Results
{

	public class InfoComprasLantarix_Result
	{
		public string marcaID { get; set; }
		public string nommarca { get; set; }
		public string grupadreid { get; set; }
		public string nomgrupo { get; set; }
		public string subgruid { get; set; }
		public string nomsubgrupo { get; set; }
		public string nomart { get; set; }
		public Nullable<decimal> cantidad { get; set; }
		public Nullable<decimal> peso { get; set; }
		public Nullable<decimal> vrcostototal { get; set; }
		public int empresaID { get; set; }
	}
}
