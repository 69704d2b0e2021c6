/*
 * Holds one row of document values (date, type, number, total, party, seller and status flags) as
 * get/set auto-properties, with no logic; IDE1006 is silenced for the lowercase names.
 */
#pragma warning disable IDE1006
namespace ERP.Entities.Results
{
    public class DocsResursiv_Result
    {
        /// <summary>
        /// Non-nullable DateTime, so an unset value is DateTime.MinValue.
        /// </summary>
        public DateTime fecha { get; set; }
        public string clasedoc { get; set; }
        public string tipo { get; set; }
        public string numero { get; set; }
        public decimal vrtotal { get; set; }
        public string terceroID { get; set; }
        public string? nombrecompleto { get; set; }
        public string vendedorID { get; set; }
        public string? nomvendedor { get; set; }
        public string? observac { get; set; }
        public string? numexterno { get; set; }
        public string? nomciudad { get; set; }
        public DateTime? logfecreo { get; set; }
        public string? logusucreo { get; set; }
        /// <summary>
        /// anulado is a plain bool (unset reads false), while cruzado is bool? and can also be
        /// null.
        /// </summary>
        public bool anulado { get; set; }
        public bool? cruzado { get; set; }
        /// <summary>
        /// areadatosID and empresaID are plain ints that default to 0.
        /// </summary>
        public int areadatosID { get; set; }
        public int empresaID { get; set; }
        public string? nomareadatos { get; set; }
    }
}
#pragma warning restore IDE1006
