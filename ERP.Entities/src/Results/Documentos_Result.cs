/*
 * Holds one document row with identifiers, party, many amount fields, audit values and warehouse
 * references as get/set auto-properties, with no logic. Nothing here checks that vrtotal equals
 * any combination of the other amounts. IDE1006 is silenced so the lowercase names build cleanly.
 */
#pragma warning disable IDE1006
namespace ERP.Entities.Results
{
    public class Documentos_Result
    {
        public bool anulado { get; set; }
        public string tipo { get; set; }
        public string numero { get; set; }
        /// <summary>
        /// numero2 is an int? kept alongside the string numero; nothing here keeps the two
        /// consistent.
        /// </summary>
        public int? numero2 { get; set; }
        /// <summary>
        /// Non-nullable DateTime, so an unset value is DateTime.MinValue.
        /// </summary>
        public DateTime fecha { get; set; }
        public string? numexterno { get; set; }
        public string? Observacion { get; set; }
        public string terceroID { get; set; }
        public string? NombreTercero { get; set; }
        /// <summary>
        /// Each amount from vrtotal down to vrimpbolsa is decimal?, so a missing value stays null
        /// rather than 0m.
        /// </summary>
        public decimal? vrtotal { get; set; }
        public decimal? vriva { get; set; }
        public decimal? vrretei { get; set; }
        public decimal? vrreteic { get; set; }
        public decimal? vrretecree { get; set; }
        public decimal? vrfletes { get; set; }
        public decimal? vripocon { get; set; }
        public decimal? vrsubtotal { get; set; }
        public decimal? vrdto { get; set; }
        public decimal? vrbomberil { get; set; }
        public decimal? bolsas { get; set; }
        public decimal? vrimpbolsa { get; set; }
        public string? logusucreo { get; set; }
        public DateTime? logfecreo { get; set; }
        public string? logpcname { get; set; }
        public string? logusumodi { get; set; }
        public DateTime? logfemodi { get; set; }
        /// <summary>
        /// ccostoID is a non-nullable string with no initializer, so it reads null until assigned;
        /// empresaID below defaults to 0.
        /// </summary>
        public string ccostoID { get; set; }
        public string? NombreCcosto { get; set; }
        public int empresaID { get; set; }
        /// <summary>
        /// bodegaID and bodega2ID are nullable IDs held next to the Bodega1 and Bodega2 name
        /// strings; the class does not link each ID to its name.
        /// </summary>
        public string? bodegaID { get; set; }
        public string? bodega2ID { get; set; }
        public string? Bodega1 { get; set; }
        public string? Bodega2 { get; set; }
    }
}
#pragma warning restore IDE1006
