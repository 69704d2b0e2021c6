/*
 * Flat row keyed by an int ContratoID, with three dates, four decimal figures and three strings.
 * The dates are non-nullable, so they read DateTime.MinValue when unset. The strings have no
 * initializer and start null.
 */
namespace ERP.Entities.Results.Payroll
{
    public class HistoLiquidaNominaResult
    {
        public int ContratoID { get; set; }
        public DateTime Fecha { get; set; }
        public DateTime FechaInicio { get; set; }
        public DateTime FechaFin { get; set; }
        public string ConceptoID { get; set; }
        public decimal Dias { get; set; }
        public decimal Horas { get; set; }
        public decimal Valor { get; set; }
        public decimal CantHorasLab { get; set; }
        public string SubTipoDoc { get; set; }
        public string ClaseConceptoNomina { get; set; }
    }
}
