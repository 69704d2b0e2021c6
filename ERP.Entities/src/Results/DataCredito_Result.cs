/*
 * Holds one row of account, debt, installment, contact and status values as get/set
 * auto-properties, with no logic. Most date-like values are kept as string?, so the class enforces
 * no date format and does no parsing; fechaven is the only DateTime member. IDE1006 is silenced so
 * the lowercase names build without naming warnings.
 */
#pragma warning disable IDE1006
namespace ERP.Entities.Results
{
    public class DataCredito_Result
    {
        /// <summary>
        /// updated and reporta are bool?, so an unset flag reads null rather than false.
        /// </summary>
        public bool? updated { get; set; }
        public bool? reporta { get; set; }
        public string? TipoIdentificacion { get; set; }
        public string? NumeroIdentificacion { get; set; }
        public string? NombreCompleto { get; set; }
        public string? NumeroCuenta { get; set; }
        /// <summary>
        /// FechaApertura and the other Fecha members below, apart from fechaven, are strings, so
        /// any date format they carry is set by whoever fills them and is not checked here.
        /// </summary>
        public string? FechaApertura { get; set; }
        public string? FechaVencimiento { get; set; }
        public string? Responsable { get; set; }
        public string? Novedad { get; set; }
        /// <summary>
        /// Numeric status and code members such as this one, SituacionTitular, EdadDeMora and
        /// FormaDePago are int?; the class does not restrict their range.
        /// </summary>
        public int? EstadoOrigenCuenta { get; set; }
        /// <summary>
        /// The five Valor amounts are decimal?; nothing here checks that any of them adds up to
        /// another.
        /// </summary>
        public decimal? ValorInicial { get; set; }
        public decimal? ValorSaldoDeuda { get; set; }
        public decimal? ValorDisponible { get; set; }
        public decimal? ValorCuotaMensual { get; set; }
        public decimal? ValorSaldoEnMora { get; set; }
        /// <summary>
        /// TotalCuotas, CuotasCanceladas and CuotasEnMora are separate int? values; the class does
        /// not check that the last two fit within the first.
        /// </summary>
        public int? TotalCuotas { get; set; }
        public int? CuotasCanceladas { get; set; }
        public int? CuotasEnMora { get; set; }
        public string? FechaLimiteDePago { get; set; }
        public string? FechaDePago { get; set; }
        public string? CiudadCorrespondencia { get; set; }
        public string? DireccionDeCorrespondencia { get; set; }
        public string? CorreoElectronico { get; set; }
        public string? Celular { get; set; }
        public int? SituacionTitular { get; set; }
        public int? EdadDeMora { get; set; }
        public int? FormaDePago { get; set; }
        public string? FechaEstadoOrigen { get; set; }
        public string? EstadoDeCuenta { get; set; }
        public string? FechaEstadoCuenta { get; set; }
        public string? Adjetivo { get; set; }
        public string? FechaAdjetivo { get; set; }
        public string? ClausulaPermanencia { get; set; }
        public string? FechaClausulaPermanencia { get; set; }
        /// <summary>
        /// This day count and the one on the last member are independent int? values; the class
        /// does not compare them.
        /// </summary>
        public int? diasmoraMaximo { get; set; }
        public DateTime? fechaven { get; set; }
        public int? diasMoraParaReporteADataCredito { get; set; }
    }
}
#pragma warning restore IDE1006
