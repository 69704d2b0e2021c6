/*
 * Dated row with a description. Its año, mes and mesnombre are stored separately and are not
 * derived from fecha.
 */
using System;

namespace ERP.Entities.Results.Payroll
{
    public class DiaNoLaboralResult
    {
        public int id { get; set; }
        public DateTime fecha { get; set; }
        public string descripcion { get; set; }
        public int año { get; set; }
        public int mes { get; set; }
        public string mesnombre { get; set; }
    }
}
