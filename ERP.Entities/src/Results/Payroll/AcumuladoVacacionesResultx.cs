/*
 * Result row for one contract within one nomina, carrying start, optional end and corte dates,
 * decimal day counts and a valor, all set by the producer.
 */
using System;

namespace ERP.Entities.Results.Payroll
{
    public class AcumuladoVacacionesResultx
    {
        public int nominaID { get; set; }
        public string nomnomina { get; set; }
        public int contratoID { get; set; }
        public string terceroID { get; set; }
        public string nomter { get; set; }
        public string numcontrato { get; set; }
        public DateTime fechaini { get; set; }
        /// <summary>
        /// Nullable, while fechaini and fechacorte are not; if either of those is left unset it
        /// reads as DateTime.MinValue.
        /// </summary>
        public DateTime? fechafin { get; set; }
        public DateTime fechacorte { get; set; }
        public decimal diashabilesganados { get; set; }
        public decimal diashabilespendientes { get; set; }
        public decimal diascalendariodisfrutados { get; set; }
        public decimal diashabilesdisfrutados { get; set; }
        public string estadocontrato { get; set; }
        public decimal valor { get; set; }
    }
}
