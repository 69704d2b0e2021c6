/*
 * Holds one row of document and asset values as get/set auto-properties, with no logic. Most
 * members are non-nullable, so an unset int or decimal reads 0 and an unset string reads null.
 * IDE1006 is silenced for the lowercase names.
 */
#pragma warning disable IDE1006
namespace ERP.Entities.Results
{
    public class DepreciacionActivosFijos_Result
    {
        public string tipo { get; set; }
        public string numero { get; set; }
        /// <summary>
        /// Non-nullable DateTime: an unset value is DateTime.MinValue, not null.
        /// </summary>
        public DateTime fecha { get; set; }
        public bool anulado { get; set; }
        public decimal vrtotal { get; set; }
        public int documentoID { get; set; }
        public int id { get; set; }
        public int tipotransac { get; set; }
        /// <summary>
        /// activoID is a 64-bit long, while every other ID here is an int.
        /// </summary>
        public long activoID { get; set; }
        public string nomactivo { get; set; }
        public string cuentaID { get; set; }
        /// <summary>
        /// The three amount members are decimal?, unlike vrtotal, so each can stay null.
        /// </summary>
        public decimal? VrAdquisicion { get; set; }
        public decimal? VrCostoHistorico { get; set; }
        public decimal? VrDepreciacion { get; set; }
        public int areadatosID { get; set; }
        public string detalle { get; set; }
        /// <summary>
        /// metododeprecia is an int code, stored separately from the nommetododeprecia string.
        /// </summary>
        public int metododeprecia { get; set; }
        public string nommetododeprecia { get; set; }
        public string nomareadatos { get; set; }
        public string numserie { get; set; }
        public string codigo { get; set; }
    }
}
#pragma warning restore IDE1006
