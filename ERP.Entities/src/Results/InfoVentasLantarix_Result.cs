/*
 * Has the same shape as InfoComprasLantarix_Result, but starts with vendedorid and nomvende and
 * ends with vrtotal.
 */
using System;

namespace ERP.Entities.Results
{

	public class InfoVentasLantarix_Result
	{
		/// <summary>
		/// vendedorid ends in a lower-case id, unlike vendedorID elsewhere, and C# names are
		/// case-sensitive, so the two never match by name.
		/// </summary>
		public string vendedorid { get; set; }
		public string nomvende { get; set; }
		public string grupadreid { get; set; }
		public string nomgrupo { get; set; }
		public string subgruid { get; set; }
		public string nomsubgrupo { get; set; }
		public string nomart { get; set; }
		public Nullable<decimal> cantidad { get; set; }
		public Nullable<decimal> peso { get; set; }
		public Nullable<decimal> vrtotal { get; set; }
		public int empresaID { get; set; }
	}
}
