/*
 * Carries a periodicity id, a period id, start and end dates, and a day count.
 */
using Fennetix.Common.Core;
using System;

namespace ERP.Entities.Results.Payroll
{
    public class PayRollPeriodForElectronicPayRollResult : BindableUI
    {
        public int PeriodicidadNominaId { get; set; }
        public DateTime FechaInicio { get; set; }
        public DateTime FechaFin { get; set; }
        /// <summary>
        /// Stored as given; it is not computed from FechaInicio and FechaFin.
        /// </summary>
        public int DiasPeriodo { get; set; }
        public int PeriodoId { get; set; }
    }
}
