/*
 * Holds the same grouping, document and balance members as EstadoCajaTurnos_Result, but without
 * its start date, close date and user. It adds documentID, two extra amounts, an account name, a
 * check number and a non-nullable empresaID, with no logic.
 */
#pragma warning disable IDE1006
namespace ERP.Entities.Results
{
    public class EstadoCaja_Result
    {
        /// <summary>
        /// Nullable int, so a row can carry no document ID.
        /// </summary>
        public int? documentID { get; set; }
        public string Agrupa { get; set; }
        public string cuentaID { get; set; }
        public string terceroID { get; set; }
        public string tipo { get; set; }
        public string numero { get; set; }
        public string? observac { get; set; }
        public string? tipodocr { get; set; }
        public string? numdocr { get; set; }
        public string? nomter { get; set; }
        public string? id { get; set; }
        public string? numexterno { get; set; }
        public DateTime? logfcreo { get; set; }
        public decimal? SalAnt { get; set; }
        public decimal? Debito { get; set; }
        public decimal? Credito { get; set; }
        /// <summary>
        /// DebitoResu and CreditoResu are separate decimal? values next to Debito and Credito;
        /// nothing here relates the two pairs or derives Saldo.
        /// </summary>
        public decimal? DebitoResu { get; set; }
        public decimal? CreditoResu { get; set; }
        public decimal? Saldo { get; set; }
        public bool? Anulado { get; set; }
        public string? nomcuenta { get; set; }
        public int? TipoSaldo { get; set; }
        public Guid? turnocajaID { get; set; }
        public string? chequenum { get; set; }
        /// <summary>
        /// Plain int, so it defaults to 0 when unset.
        /// </summary>
        public int empresaID { get; set; }
    }
}
#pragma warning restore IDE1006
