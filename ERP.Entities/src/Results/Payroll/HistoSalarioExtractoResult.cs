/*
 * The id and every salary amount are nullable. By contrast, contratoID and Año are plain ints that
 * read 0 when unset.
 */
namespace ERP.Entities.Results.Payroll
{
    public class HistoSalarioExtractoResult
    {
		public int? id { get; set; }
		public int contratoID { get; set; }
		public decimal? salariobasico { get; set; }
		public decimal? salariovariable { get; set; }
		public decimal? salfacprest { get; set; }
		public decimal? sueldointegral { get; set; }
		public decimal? auxtrans { get; set; }
		public int Año { get; set; }
	}
}
