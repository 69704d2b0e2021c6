/*
 * Holds one row of mostly nullable text, date and amount fields as get/set auto-properties, with
 * no logic.
 */
#pragma warning disable IDE1006
namespace ERP.Entities.Results
{
    public class CxCComi_Result
    {
        public string? nomter { get; set; }
        public int? docrelaID { get; set; }
        public string? tiponumero { get; set; }
        public string? cuota { get; set; }
        public DateTime? fechaven { get; set; }
        public string? cuentaID { get; set; }
        public int? anomes { get; set; }
        public string? clienteID { get; set; }
        public DateTime? fechaf { get; set; }
        /// <summary>
        /// Saldo is capitalized here, while the other classes spell it saldo, so reflection-based
        /// lookups, which are case-sensitive by default, must use this casing.
        /// </summary>
        public decimal? Saldo { get; set; }
        public string? vendedorID { get; set; }
        public decimal? vrfpago { get; set; }
        public int? plazo { get; set; }
        public int? diasvence { get; set; }
        public decimal? vrsubtotal { get; set; }
        /// <summary>
        /// Only non-nullable member: it defaults to 0 rather than null when unset.
        /// </summary>
        public int empresaID { get; set; }
    }
}
#pragma warning restore IDE1006
