/*
 * Holds one flat row keyed by articuloID, with a name, eleven decimal? values and an int
 * empresaID, and no logic.
 */
using System;

namespace ERP.Entities.Results
{

	public class ExtractoBodega_Result
	{
		public string articuloID { get; set; }
		public string nomart { get; set; }
		public Nullable<decimal> saldoartant { get; set; }
		public Nullable<decimal> saldoartactual { get; set; }
		public Nullable<decimal> cantventa { get; set; }
		public Nullable<decimal> cantentra { get; set; }
		public Nullable<decimal> cantsale { get; set; }
		public Nullable<decimal> cantdevo { get; set; }
		public Nullable<decimal> cantboni { get; set; }
		public Nullable<decimal> pesosaldoant { get; set; }
		public Nullable<decimal> pesosaldoact { get; set; }
		public Nullable<decimal> Vrunit { get; set; }
		/// <summary>
		/// vrtotal is not computed here from Vrunit and a quantity, so it holds only what was set,
		/// and Vrunit * cantventa is null if either value is null.
		/// </summary>
		public Nullable<decimal> vrtotal { get; set; }
		public int empresaID { get; set; }
	}
}
