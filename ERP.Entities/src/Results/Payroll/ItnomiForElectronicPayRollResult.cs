/*
 * Flat row of ids, amounts and work-time figures, with an optional nested worker object in its
 * last property. Non-nullable decimals such as Valor, Base, Dias and Horas read 0 when unset. The
 * nullable dates, Porcentaje and the nullable ids read null, so only those can tell a missing
 * value from a zero.
 */
namespace ERP.Entities.Results.Payroll
{
    public class ItnomiForElectronicPayRollResult
    {
        /// <summary>
        /// Id is a long, while DocumentId, ContratoId and EmpresaId are ints.
        /// </summary>
        public long Id { get; set; }
        public int DocumentId { get; set; }
        public string? ConceptoNombre { get; set; }
        public int ContratoId { get; set; }
        public string? NumeroIdentificacion { get; set; }
        public string? ConceptoId { get; set; }
        public bool EsNovedad { get; set; }
        public decimal Valor { get; set; }
        public decimal Base { get; set; }
        public decimal Dias { get; set; }
        public decimal Horas { get; set; }
        public string? Cuota { get; set; }
        public string? TerceroFondoId { get; set; }
        public int? DocrelaId { get; set; }
        public string? Grupo { get; set; }
        public DateTime? FechaRetiro { get; set; }
        public DateTime? FechaInicioNovedad { get; set; }
        public DateTime? FechaFinNovedad { get; set; }
        public decimal? Porcentaje { get; set; }
        public decimal CantidadHorasLaboradas { get; set; }
        public decimal CantidadDiasLaborados { get; set; }
        public string? NominaId { get; set; }
        public int? NovedadId { get; set; }
        public int EmpresaId { get; set; }
        public string? NumeroDeCuota { get; set; }
        public string? ClaseConcepto { get; set; }
        public string? SubClaseConcepto { get; set; }
        public string? TipoConcepto { get; set; }
        /// <summary>
        /// SalarioBasico and the four work-time decimals are stored values. None is derived from
        /// the others here.
        /// </summary>
        public decimal SalarioBasico { get; set; }
        public decimal HorasTurnoLaboral { get; set; }
        public decimal HorasMesLaboral { get; set; }
        public decimal DiasMesLaboral { get; set; }
        public decimal HorasTurnoLaboralAPagar { get; set; }
        /// <summary>
        /// Nullable and not created here, so it stays null until a caller assigns it. The property
        /// has the same name as its type.
        /// </summary>
        public PayRollWorkerForElectronicPayRollResult? PayRollWorkerForElectronicPayRollResult { get; set; }
    }
}
