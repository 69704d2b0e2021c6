/*
 * Holds one flat record in which every property, id included, is either nullable or a string, so
 * any of them can read null and nothing here computes one from another.
 */
using System;

namespace ERP.Entities.Results
{

	public class HistPrecio_Result
	{
		public Nullable<int> id { get; set; }
		public string evento { get; set; }
		public Nullable<System.DateTime> FechaHoraUltEvento { get; set; }
		/// <summary>
		/// hora and minuto are int? values stored apart from FechaHoraUltEvento. Nothing ties them
		/// to it or bounds them, so any int, even a negative one, is accepted.
		/// </summary>
		public Nullable<int> hora { get; set; }
		public Nullable<int> minuto { get; set; }
		public string usuevento { get; set; }
		public Nullable<int> precioID { get; set; }
		public Nullable<decimal> valoranterior { get; set; }
		public Nullable<decimal> valornuevo { get; set; }
		public string articuloID { get; set; }
		public string nomarticulo { get; set; }
		public string NomListPrecio { get; set; }
		public string NomPresentacion { get; set; }
		public string nomproveedor { get; set; }
		public Nullable<bool> espos { get; set; }
		public Nullable<int> empresaID { get; set; }
		public Nullable<int> numimpre { get; set; }
		public Nullable<System.DateTime> fechaimpre { get; set; }
		public Nullable<decimal> pesoarticulo { get; set; }
		/// <summary>
		/// cantpesoarticulo is bool? while pesoarticulo is decimal?, and the two are set
		/// independently.
		/// </summary>
		public Nullable<bool> cantpesoarticulo { get; set; }
		public Nullable<int> factorpres { get; set; }
	}
}
