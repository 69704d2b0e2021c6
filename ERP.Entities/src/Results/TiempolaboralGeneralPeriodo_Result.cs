/*
 * Holds one labor-time setting for a date range: days and hours per month and shift hours to pay,
 * for a company and a data area.
 */
using System;

namespace ERP.Entities.Results
{
    public class TiempolaboralGeneralPeriodo_Result
    {
        public int id { get; set; }

        public decimal diasmeslaboral { get; set; }

        public decimal horasmeslaboral { get; set; }

        public decimal horasturnolaboralapagar { get; set; }

        public DateTime fechaini { get; set; }

        public DateTime fechafin { get; set; }

        public int empresaID { get; set; }

        public int areadatosID { get; set; }

        /// <summary>
        /// horasturnolaboral is the only nullable member.
        /// </summary>
        public Nullable<decimal> horasturnolaboral { get; set; }
    }
}
