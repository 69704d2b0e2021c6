/*
 * Holds one row of grouping, account, document and balance values plus shift fields as get/set
 * auto-properties, with no logic; IDE1006 is silenced for the lowercase names.
 */
#pragma warning disable IDE1006
namespace ERP.Entities.Results
{
    public class EstadoCajaTurnos_Result
    {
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
        /// <summary>
        /// SalAnt, Debito, Credito and Saldo are independent decimal? values; this class does not
        /// compute Saldo from the other three.
        /// </summary>
        public decimal? SalAnt { get; set; }
        public decimal? Debito { get; set; }
        public decimal? Credito { get; set; }
        public decimal? Saldo { get; set; }
        public bool? Anulado { get; set; }
        public int? TipoSaldo { get; set; }
        /// <summary>
        /// Nullable Guid, so a row can carry no shift ID.
        /// </summary>
        public Guid? turnocajaID { get; set; }
        /// <summary>
        /// fechainicio is non-nullable and defaults to DateTime.MinValue, while fechacierre is
        /// nullable and can stay null.
        /// </summary>
        public DateTime fechainicio { get; set; }
        public DateTime? fechacierre { get; set; }
        public string? usuario { get; set; }
    }
}
#pragma warning restore IDE1006
