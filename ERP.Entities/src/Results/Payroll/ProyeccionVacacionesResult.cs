/*
 * Holds one projection row per contract, with dates, date parts split into year, month and day
 * ints, and decimal day counts. The class derives from BindableBase, yet every property is an
 * auto-property, so its setter runs no base-class code.
 */
using Fennetix.Common.Core;

namespace ERP.Entities.Results.Payroll
{
    public class ProyeccionVacacionesResult : BindableBase
    {
        public int NominaID { get; set; }
        public string Nomnomina { get; set; }
        public int ContratoID { get; set; }
        public string TerceroID { get; set; }
        public string Nomter { get; set; }
        public string Numcontrato { get; set; }
        public DateTime FechainiContrato { get; set; }
        public DateTime? FechafinContrato { get; set; }
        public DateTime Fechacorte { get; set; }
        public DateTime Fechacumple { get; set; }
        public DateTime FechaIniPeriodocumple { get; set; }
        /// <summary>
        /// These three ints sit beside Fechacumple, and the three IniPeriodocumple ints sit beside
        /// FechaIniPeriodocumple. Nothing here splits a date into its parts or checks that the
        /// parts agree with it.
        /// </summary>
        public int Añocumple { get; set; }
        public int Mescumple { get; set; }
        public int Diacumple { get; set; }
        public int AñoIniPeriodocumple { get; set; }
        public int MesIniPeriodocumple { get; set; }
        public int DiaIniPeriodocumple { get; set; }
        /// <summary>
        /// The five day counts are stored independently. No total here is summed from the Acumula,
        /// Periodo or Disfrutados values.
        /// </summary>
        public decimal DiashabilespendientesTotales { get; set; }
        public decimal DiashabilespendientesAcumula { get; set; }
        public decimal DiashabilespendientesPeriodo { get; set; }
        public decimal DiashabilesDisfrutadosPeriodo { get; set; }
        public decimal DiashabilesDisfrutadosTotales { get; set; }
        public string Estadocontrato { get; set; }
    }
}
