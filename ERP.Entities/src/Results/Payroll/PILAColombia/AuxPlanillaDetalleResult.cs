/*
 * Holds one detail row per contract and concept, with novelty dates, amounts, work-time figures
 * and a set of values named with a padre suffix. The strings are declared non-nullable but have no
 * initializer, so they start null. The decimals start at 0 and the bools at false.
 */
namespace ERP.Entities.Results.Payroll.PILAColombia
{
    public class AuxPlanillaDetalleResult
    {
        public int ContratoID { get; set; }
        public string ConceptoID { get; set; }
        public int? NovedadID { get; set; }
        public string TerceroFondoID { get; set; }
        public string CentroTrabajoID { get; set; }
        /// <summary>
        /// Nullable long, unlike the int ContratoID and the nullable int NovedadID.
        /// </summary>
        public long? ItnomiPadreID { get; set; }
        public bool EsNovedad { get; set; }
        public bool EsConceptoInformativo { get; set; }
        public string TipoConcepto { get; set; }
        public string ClaseConcepto { get; set; }
        public string SubClaseConcepto { get; set; }
        public string NomConceptoNomina { get; set; }
        public string NumeroNovedad { get; set; }
        public DateTime FechaIniContrato { get; set; }
        public DateTime? FechaFinContrato { get; set; }
        public DateTime? FechaIniNov { get; set; }
        public DateTime? FechaFinNov { get; set; }
        public decimal Porcen { get; set; }
        public decimal Base { get; set; }
        public decimal Valor { get; set; }
        public decimal Horas { get; set; }
        public decimal Dias { get; set; }
        public decimal CantHoraslab { get; set; }
        public decimal CantDiasLab { get; set; }
        public bool AplicaPorAusentismo_NoReportarHorasEnPlanoParaAportes { get; set; }
        public decimal SalarioBasico { get; set; }
        /// <summary>
        /// Clasepadre, Valorpadre, Basepadre and Diaspadre are stored alongside the row's own
        /// ClaseConcepto, Valor, Base and Dias. Nothing here copies or compares them.
        /// </summary>
        public string Clasepadre { get; set; }
        public decimal Valorpadre { get; set; }
        public decimal Basepadre { get; set; }
        public decimal Diaspadre { get; set; }

        /// <summary>
        /// These four decimals also appear on AuxPlanillaDetalleResumidoResult with the same names
        /// and types.
        /// </summary>
        public decimal HorasTurnoLaboral { get; set; }
        public decimal DiasMesLaboral { get; set; }
        public decimal HorasMesLaboral { get; set; }
        public decimal HorasTurnoLaboralAPagar { get; set; }
    }
}
