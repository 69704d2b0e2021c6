/*
 * Flat row combining a date range, salary amounts, names, status strings and ids for one contract.
 * Most members are nullable and start null, while ano, nFila and the two flags default to 0 or
 * false.
 */
namespace ERP.Entities.Results.Payroll
{
    public class HistoSalarioResult
    {
		public int? id { get; set; }
		public int? contratoID { get; set; }
		public DateTime? fechadesde { get; set; }
		public DateTime? fechahasta { get; set; }
		public decimal? salariobasico { get; set; }
		public decimal? salariovariable { get; set; }
		public decimal? sueldointegral { get; set; }
		public decimal? auxtrans { get; set; }
		public decimal? salfacprest { get; set; }
		public decimal? salariomasbeneficio { get; set; }
		public decimal? beneficionosalarial { get; set; }
		public string? nomter { get; set; }
		public string? numcontrato { get; set; }
		public string? terceroID { get; set; }
		public int ano { get; set; }
		public bool inactivo { get; set; }
		public string? retirado { get; set; }
		public string? estado { get; set; }

		public string? nominaID { get; set; }
		public string? nomnomina { get; set; }

		/// <summary>
		/// These six mirror the like-named amounts above, adding an Original suffix. Nothing in
		/// this class copies values between the two sets or compares them.
		/// </summary>
		public decimal? salariobasicoOriginal { get; set; }
		public decimal? salariovariableOriginal { get; set; }
		public decimal? auxtransOriginal { get; set; }
		public decimal? salfacprestOriginal { get; set; }
		public decimal? salariomasbeneficioOriginal { get; set; }
		public decimal? beneficionosalarialOriginal { get; set; }
		/// <summary>
		/// Plain flag that reads false until it is set. No code here assigns it.
		/// </summary>
		public bool YaExise { get; set; }

		/// <summary>
		/// Plain int that reads 0 until it is set.
		/// </summary>
		public int nFila { get; set; }
	}
}
