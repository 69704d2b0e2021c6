/*
 * Result row linking a conceptoausentismoID to a conceptoID, each with its name, plus a solotiempo
 * flag.
 */
namespace ERP.Entities.Results.Payroll
{
    public class conceptosPorAusentismoResult
    {
        public int id { get; set; }
        public string conceptoausentismoID { get; set; }
        public string nombreConceptoAusentismo { get; set; }
        public string conceptoID { get; set; }
        public string nombreConcepto { get; set; }
        public bool solotiempo { get; set; }
    }
}
