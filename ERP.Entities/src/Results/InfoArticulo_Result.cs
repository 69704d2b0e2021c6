/*
 * Holds one flat row of codes and presentation names with decimal? values, one DateTime? and a
 * nullable empresaID, with no logic.
 */
using System;

namespace ERP.Entities.Results
{

	public class InfoArticulo_Result
	{
		public string codigo { get; set; }
		public string codigo2 { get; set; }
		public string refprovee { get; set; }
		public string nombrepres { get; set; }
		public Nullable<decimal> SaldoCant { get; set; }
		public string PresEmbalaje { get; set; }
		/// <summary>
		/// FactorEmbalaje is decimal? here but int? in ExamInvenX_Result. SaldoCantEmbalaje is
		/// stored, not computed from SaldoCant and FactorEmbalaje, so the three can disagree.
		/// </summary>
		public Nullable<decimal> FactorEmbalaje { get; set; }
		public Nullable<decimal> SaldoCantEmbalaje { get; set; }
		public Nullable<decimal> impoconsumo { get; set; }
		public Nullable<System.DateTime> FultCompra { get; set; }
		public Nullable<decimal> UltCostoCompra { get; set; }
		public Nullable<decimal> CostoPromedio { get; set; }
		public Nullable<decimal> SaldoCosto { get; set; }
		public string PresEmbalajeMin { get; set; }
		public Nullable<decimal> FactorEmbalajeMin { get; set; }
		public Nullable<decimal> SaldoCantEmbalajeMin { get; set; }
		public Nullable<int> empresaID { get; set; }
	}
}
