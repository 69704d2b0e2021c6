/*
 * Combines a periodonomi object with flattened period fields such as dates, type and a
 * preformatted date string. Nothing here keeps the object and the flat fields in sync.
 */
namespace ERP.Entities.Results.Payroll
{
    public class PeriodoNomiResult
    {
        public periodonomi periodonomi { get; set; }
        public int id { get; set; }
        public DateTime fechainicio { get; set; }
        public DateTime fechafin { get; set; }
        public string nomperiocidad { get; set; }
        public int periocidadnominaID { get; set; }
        public string tipo { get; set; }
        public string fechastring { get; set; }
        public int? diasapagar { get; set; }
        public int? numeroperiodo { get; set; }
        /// <summary>
        /// Defaults to true, so a row built without setting this flag still reads true.
        /// </summary>
        public bool solomostrarenadministradordeliquidaciones { get; set; } = true;
        /// <summary>
        /// Both counters start at 0 explicitly, the same as their implicit default.
        /// </summary>
        public int ordenaper { get; set; } = 0;
        public int ndocsrela { get; set; } = 0;
        public int? year { get; set; }
    }
}
