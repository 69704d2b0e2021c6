/*
 * Flat row for one contract and document, with a date, an int class id, detail text, a decimal
 * value and names.
 */
namespace ERP.Entities.Results.Payroll
{
    public class ReteResultadoResult
    {
        public int Id { get; set; }
        public int ContratoID { get; set; }
        public string TerceroID { get; set; }
        public string Nombre { get; set; }
        public int DocumentID { get; set; }
        public DateTime Fecha { get; set; }
        public int ClaseRetecodigoid { get; set; }
        public string Detalle { get; set; }
        public decimal Valor { get; set; }
        public string Nombreclaseretecodigo { get; set; }
        public string Nombresubclase { get; set; }
        /// <summary>
        /// Orden is a decimal rather than an int, so it can hold fractional values.
        /// </summary>
        public decimal Orden { get; set; }
    }
}
