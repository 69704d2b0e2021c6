/*
 * One detail row of a payment file, with the beneficiary's identity, bank and account data, a
 * decimal ValorTransaccion and several text fields. The row has no formatting logic of its own.
 */
namespace ERP.Entities.Results.Payroll
{
    public class AuxPlanoBancolombiaDetalleResult
    {
        public int tipoRegistro { get; set; }
        public string IdBeneficiario { get; set; }
        public string NombreBeneficiario { get; set; }
        public string BancoID { get; set; }
        public string NumeroCuentaBeneficiacio { get; set; }
        public string IndicadorLugarPago { get; set; }
        public string TipoCuentaBeneficiacio { get; set; }
        public string TipoTransaccion { get; set; }
        public decimal ValorTransaccion { get; set; }
        /// <summary>
        /// A string, not a DateTime, so any date formatting must happen before the value is set.
        /// </summary>
        public string FechaAplicacionTransaccion { get; set; }
        public string Referencia  { get; set; }
        public string TipoDocumentoIdentificacion  { get; set; }
        public string OficinaEntrega  { get; set; }
        public string NumeroFax  { get; set; }
        public string EMail  { get; set; }
        public string NumeroIdentificacionAutorizado  { get; set; }
        public string Filler { get; set; }
    }
}
