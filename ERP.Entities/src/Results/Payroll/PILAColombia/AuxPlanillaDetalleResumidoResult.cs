/*
 * Holds one summarised row per contract. Compared with AuxPlanillaDetalleResult it adds Nombre,
 * TerceroID, NumContrato and ItId. It drops ConceptoID, TipoConcepto, the contract dates,
 * ItnomiPadreID and the padre fields. Shared fields keep the same names and types.
 */
namespace ERP.Entities.Results.Payroll.PILAColombia
{
    public class AuxPlanillaDetalleResumidoResult
    {
        public int ContratoID { get; set; }
        public string Nombre { get; set; }
        public string TerceroID { get; set; }
        public string ClaseConcepto { get; set; }
        public string SubClaseConcepto { get; set; }
        public string CentroTrabajoID { get; set; }
        public int? NovedadID { get; set; }
        public string NumContrato { get; set; }
        public bool EsNovedad { get; set; }
        public string NumeroNovedad { get; set; }
        public DateTime? FechaIniNov { get; set; }
        public DateTime? FechaFinNov { get; set; }
        public decimal Porcen { get; set; }
        public decimal Base { get; set; }
        public decimal Valor { get; set; }
        public decimal Horas { get; set; }
        public decimal Dias { get; set; }
        public decimal CantHoraslab { get; set; }
        public decimal CantDiasLab { get; set; }
        /// <summary>
        /// Nullable int, so a row without a value reads null rather than 0.
        /// </summary>
        public int? ItId { get; set; }
        public bool AplicaPorAusentismo_NoReportarHorasEnPlanoParaAportes { get; set; }
        public decimal SalarioBasico { get; set; }

        /// <summary>
        /// These are the same four work-time decimals as on the detail row. They are stored, not
        /// computed.
        /// </summary>
        public decimal HorasTurnoLaboral { get; set; }
        public decimal DiasMesLaboral { get; set; }
        public decimal HorasMesLaboral { get; set; }
        public decimal HorasTurnoLaboralAPagar { get; set; }
    }
}
