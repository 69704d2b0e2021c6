/*
 * Flat row with an id, a date range, an int procedimiento and three strings. The fechafin date is
 * nullable while fechainicio is not, so a range with no end can be held.
 */
namespace ERP.Entities.Results.Payroll.Taxes
{
    public class RetePoliticaAplicaResult
    {
        public int id { get; set; }
        public string terceroID { get; set; }
        public DateTime fechainicio { get; set; }
        public DateTime? fechafin { get; set; }
        public int procedimiento { get; set; }
        public string nomempleado { get; set; }
        public string nomciudad { get; set; }
    }
}
