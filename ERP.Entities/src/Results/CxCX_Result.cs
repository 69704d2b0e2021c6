/*
 * Holds one wide row with party details, document references, dates, amounts and grouping labels
 * as get/set auto-properties, with no logic. The class computes nothing: the six numbered edad
 * columns and edadn, the interest values and the totals are stored exactly as supplied, and no sum
 * or invariant ties them together. IDE1006 is silenced so the lowercase names build without naming
 * warnings.
 */
#pragma warning disable IDE1006
namespace ERP.Entities.Results
{
    public class CxCX_Result
    {
        /// <summary>
        /// terceroID is a non-nullable string with no initializer, so it reads null until assigned.
        /// </summary>
        public string terceroID { get; set; }
        public string? nomter { get; set; }
        public string? direccion { get; set; }
        public string? movil { get; set; }
        public string? telefono { get; set; }
        public string? codigo { get; set; }
        public string? codigopadre { get; set; }
        public string? nombrec { get; set; }
        public string? idpadre { get; set; }
        public string? nompadre { get; set; }
        public string? tdr { get; set; }
        /// <summary>
        /// numdocr is non-nullable like cuotadocr below, while tiponumeror between them is
        /// nullable.
        /// </summary>
        public string numdocr { get; set; }
        public string? tiponumeror { get; set; }
        public string cuotadocr { get; set; }
        public DateTime? fecha { get; set; }
        public DateTime? fechaven { get; set; }
        public DateTime? fechaentrega { get; set; }
        public int? plazo { get; set; }
        public decimal? pdtocond { get; set; }
        public int? terplazo { get; set; }
        public string? cuentaID { get; set; }
        public int? ano { get; set; }
        public int? mes { get; set; }
        public string vendedorID { get; set; }
        public string? nomven { get; set; }
        public string? categoedad { get; set; }
        public string? color { get; set; }
        /// <summary>
        /// Seven separate decimal? values (edad1 through edad6, plus edadn); an unset one stays
        /// null, not 0m.
        /// </summary>
        public decimal? edad1 { get; set; }
        public decimal? edad2 { get; set; }
        public decimal? edad3 { get; set; }
        public decimal? edad4 { get; set; }
        public decimal? edad5 { get; set; }
        public decimal? edad6 { get; set; }
        public decimal? edadn { get; set; }
        /// <summary>
        /// ccostoID and numexterno are non-nullable strings without initializers, so each is null
        /// until set.
        /// </summary>
        public string ccostoID { get; set; }
        public string numexterno { get; set; }
        public decimal? vrfpago { get; set; }
        public decimal? interesc { get; set; }
        public decimal? intedias { get; set; }
        public decimal? vrinteres { get; set; }
        public string? nomzon { get; set; }
        public string? nomdep { get; set; }
        public string? nomciu { get; set; }
        public string? nomba { get; set; }
        public string? nomgruter { get; set; }
        public string? nomco { get; set; }
        public int? afecdoc { get; set; }
        public string? comodin { get; set; }
        public int? comodin2 { get; set; }
        /// <summary>
        /// cupo is decimal? but cupo2 is int?, so copying one into the other needs an explicit
        /// conversion.
        /// </summary>
        public decimal? cupo { get; set; }
        public int? cupo2 { get; set; }
        public string? califica { get; set; }
        public string? zonaID { get; set; }
        public string? nomcuenta { get; set; }
        public decimal? vriva { get; set; }
        public decimal? vrfletes { get; set; }
        public decimal? vrtotal { get; set; }
        /// <summary>
        /// nombreinforme is declared int?, not a string.
        /// </summary>
        public int? nombreinforme { get; set; }
        public int? diasmora { get; set; }
        public int? docrelaID { get; set; }
        public decimal? saldo { get; set; }
        public decimal? vranticipo { get; set; }
        /// <summary>
        /// sucursalID is non-nullable and starts as null, while nomsucursal is nullable.
        /// </summary>
        public string sucursalID { get; set; }
        public string? nomsucursal { get; set; }
        /// <summary>
        /// Plain int, so it defaults to 0 when unset.
        /// </summary>
        public int empresaID { get; set; }
        public string? email { get; set; }
        public string? concepto { get; set; }
        public string? mensaje { get; set; }
        /// <summary>
        /// Three-state bool?: null, true and false are all distinct values.
        /// </summary>
        public bool? sel { get; set; }
    }
}
#pragma warning restore IDE1006
