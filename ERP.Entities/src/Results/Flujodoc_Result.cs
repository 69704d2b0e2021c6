/*
 * Holds one flat record linked to a document through documentID, with a DateTime, text fields,
 * optional int? links and display names beside some of those IDs, and no logic.
 */
using System;

namespace ERP.Entities.Results
{

	public class Flujodoc_Result
	{
		public int id { get; set; }
		public int documentID { get; set; }
		/// <summary>
		/// fechahora is a non-nullable DateTime, so an unset record reads DateTime.MinValue rather
		/// than null, and a check for a missing value must compare against that.
		/// </summary>
		public System.DateTime fechahora { get; set; }
		public string estado { get; set; }
		public string observac { get; set; }
		public string usuario { get; set; }
		public Nullable<int> estadofludocID { get; set; }
		public int empresaID { get; set; }
		public Nullable<int> planientregadtID { get; set; }
		/// <summary>
		/// estadoi is a required short while causalcancelacion is short?. nomestadoi is a separate
		/// string that nothing here keeps in step with estadoi.
		/// </summary>
		public short estadoi { get; set; }
		public Nullable<int> itartID { get; set; }
		public Nullable<int> causalestadoID { get; set; }
		public Nullable<short> causalcancelacion { get; set; }
		public Nullable<int> planientregaID { get; set; }
		public string infoplanilla { get; set; }
		public Nullable<System.DateTime> fechaplanilla { get; set; }
		public string transportaID { get; set; }
		public string nomtransporta { get; set; }
		public string nomestadoi { get; set; }
		public string nomarticulo { get; set; }
		public Nullable<int> ordenitart { get; set; }
	}
}
