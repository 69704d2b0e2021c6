/*
 * Holds one flat row of text codes and names with int?, decimal? and string values, as
 * auto-properties without behavior. ultcosto, inactivo and empresaID are the only non-nullable
 * members and default to 0, false and 0, while every other numeric property reads null until set.
 */
using System;

namespace ERP.Entities.Results
{

	public class ExamInvenX_Result
	{
		public Nullable<int> principal { get; set; }
		public string bodegaID { get; set; }
		public string ctainventID { get; set; }
		public string articuloID { get; set; }
		public string listprecioID { get; set; }
		public string NomArticulo { get; set; }
		public string NomLinea { get; set; }
		public string presentacionID { get; set; }
		public string nombrepres { get; set; }
		public Nullable<decimal> impoconsumo { get; set; }
		public Nullable<decimal> pdto { get; set; }
		/// <summary>
		/// The decimal? values combine with lifted operators, so if CantEmbalaje is 3 and
		/// FactorEmbalaje is null, CantEmbalaje * FactorEmbalaje is null, not 3 or 0.
		/// </summary>
		public Nullable<decimal> cantidad { get; set; }
		public Nullable<decimal> CantEmbalaje { get; set; }
		public Nullable<decimal> CantPresPredet { get; set; }
		public Nullable<decimal> CantUndsReal { get; set; }
		public Nullable<decimal> precio { get; set; }
		public Nullable<decimal> preciopos { get; set; }
		public Nullable<decimal> VrUtilidad { get; set; }
		public Nullable<decimal> PUtil { get; set; }
		public Nullable<decimal> pRent { get; set; }
		public Nullable<int> FactorPresPredet { get; set; }
		public string NomPresEmbalaje { get; set; }
		/// <summary>
		/// FactorEmbalaje is int? here but decimal? in InfoArticulo_Result, so copying that value
		/// into this one needs an explicit cast that drops the fraction, and 2.5 becomes 2.
		/// </summary>
		public Nullable<int> FactorEmbalaje { get; set; }
		public string NomPresPredet { get; set; }
		public string NomPresUndReal { get; set; }
		public decimal ultcosto { get; set; }
		public Nullable<decimal> costopromedio { get; set; }
		public Nullable<decimal> saldocosto { get; set; }
		public Nullable<decimal> piva { get; set; }
		public string grupoID { get; set; }
		public string marcaID { get; set; }
		public bool inactivo { get; set; }
		public string nomgrupo { get; set; }
		public string nommarca { get; set; }
		public string codbar { get; set; }
		public string refprovee { get; set; }
		public string lineaID { get; set; }
		public string NomListPre { get; set; }
		/// <summary>
		/// pvarianza is a string, unlike the decimal? pdto, PUtil, pRent and piva, so it can't take
		/// part in arithmetic without parsing.
		/// </summary>
		public string pvarianza { get; set; }
		public int empresaID { get; set; }
	}
}
