/*
 * Flat worker record for one contract, holding classification codes, identity and name parts, work
 * city and address, and salary. It also has contract dates, bank and payment data, an email and
 * the shift hours.
 */
using Fennetix.Common.Core;
using System;

namespace ERP.Entities.Results.Payroll
{
    public class PayRollWorkerForElectronicPayRollResult : BindableUI
    {
        public string TipoTrabajador { get; set; }
        public string TipoContrato { get; set; }
        public string SubTipoTrabajador { get; set; }
        public string TipoVinculacion { get; set; }
        public bool AltoRiesgoDePension { get; set; }
        public string TipoIdentificacion { get; set; }
        public string NumeroIdentificacion { get; set; }
        public string PrimerNombre { get; set; }
        public string OtrosNombres { get; set; }
        public string PrimerApellido { get; set; }
        public string SegundoApellido { get; set; }
        public string CodigoCiudadDeTrabajo { get; set; }
        public string Direccion { get; set; }
        public bool EsSalarioIntegral { get; set; }
        /// <summary>
        /// A decimal, as is HorasTurnoLaboral, so fractional amounts are kept.
        /// </summary>
        public Decimal ValorSalario { get; set; }
        public string CodigoTrabajador { get; set; }
        public int ContratoId { get; set; }
        public DateTime FechaInicioContrato { get; set; }
        /// <summary>
        /// Non-nullable, so if it is left unset it reads as DateTime.MinValue rather than null.
        /// </summary>
        public DateTime FechaFinContrato { get; set; }
        public string NombreBanco { get; set; }
        public string NumeroCuentaBancaria { get; set; }
        public string TipoCuentaBanco { get; set; }
        /// <summary>
        /// An integer code, unlike the text classification fields above.
        /// </summary>
        public int MedioPago { get; set; }
        public string Email { get; set; }
        public Decimal HorasTurnoLaboral { get; set; }
    }
}
