/*
 * Holds one row with a date window, two pairs of decimal bounds, class ids, a period count and two
 * flags.
 */
namespace ERP.Entities.Results.Payroll
{
    public class LimiteResult
    {
        public int Id { get; set; }
        public DateTime Fechaini { get; set; }
        /// <summary>
        /// Nullable, so a row may have no end date, while Fechaini is always present.
        /// </summary>
        public DateTime? Fechafin { get; set; }
        public int Clase { get; set; }
        public int? Subclase { get; set; }
        public decimal Limiteinf { get; set; }
        public decimal Limitesup { get; set; }
        /// <summary>
        /// The two flags are set independently, so nothing here stops both from being true.
        /// </summary>
        public bool EsUVT { get; set; }
        public bool EsPorcentaje { get; set; }
        public int Periodos { get; set; }

        public decimal Devengodesde { get; set; }
        public decimal Devengohasta { get; set; }
    }
}
