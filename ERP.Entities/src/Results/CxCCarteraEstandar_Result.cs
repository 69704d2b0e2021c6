/*
 * Holds one row of many mostly nullable text, amount, date and day-count fields as get/set
 * auto-properties, with no behaviour. The class does no derivation: saldo, vrinteres, diasmora and
 * the other values are stored exactly as supplied and are not checked against each other. IDE1006
 * is silenced so the lowercase member names build cleanly.
 */
#pragma warning disable IDE1006
namespace ERP.Entities.Results
{
    public class CxCCarteraEstandar_Result
    {
        /// <summary>
        /// uno, dos and tres are non-nullable strings with no initializer, so each is null on a new
        /// instance until set; cuentaID below behaves the same way.
        /// </summary>
        public string uno { get; set; }
        public string dos { get; set; }
        public string tres { get; set; }
        public string cuentaID { get; set; }
        public string? nomcuenta { get; set; }
        public string? zonaID { get; set; }
        public string? nomzon { get; set; }
        public string? nomdep { get; set; }
        public string? nomciu { get; set; }
        public string? nomba { get; set; }
        public string? nomven { get; set; }
        public string? vendedorID { get; set; }
        public string? nomgruter { get; set; }
        public string? nomco { get; set; }
        public string? cobradorID { get; set; }
        public string? nomdocr { get; set; }
        public string? nomrepvend { get; set; }
        /// <summary>
        /// Nullable decimal, so a missing balance reads null rather than 0m.
        /// </summary>
        public decimal? saldo { get; set; }
        public string? tdr { get; set; }
        public string? numdocr { get; set; }
        public string? chequenum { get; set; }
        public string? cuotadocr { get; set; }
        public DateTime? fecha { get; set; }
        public DateTime? fechaven { get; set; }
        /// <summary>
        /// plazo and diasmora are int?, so null (no value) differs from 0 days.
        /// </summary>
        public int? plazo { get; set; }
        public int? diasmora { get; set; }
        public decimal? pdtocond { get; set; }
        public decimal? vrfpago { get; set; }
        public decimal? intedias { get; set; }
        public decimal? vrinteres { get; set; }
        public DateTime? fechaentrega { get; set; }
        public decimal? vrantici { get; set; }
        public string? terceroID { get; set; }
        public string? nomter { get; set; }
        public string? idpadre { get; set; }
        /// <summary>
        /// comodin is a string? while comodin2 is an int?, so the two cannot be assigned from the
        /// same value without conversion.
        /// </summary>
        public string? comodin { get; set; }
        public int? comodin2 { get; set; }
        /// <summary>
        /// The seven ordenar members are all non-nullable strings without initializers, so each
        /// reads null until assigned.
        /// </summary>
        public string ordenar { get; set; }
        public string ordenar2 { get; set; }
        public string ordenar3 { get; set; }
        public string ordenar4 { get; set; }
        public string ordenar5 { get; set; }
        public string ordenar6 { get; set; }
        public string ordenar7 { get; set; }
        /// <summary>
        /// empresaID is nullable here, whereas CxCComi_Result and CxCX_Result declare it as a plain
        /// int that defaults to 0.
        /// </summary>
        public int? empresaID { get; set; }
        public string? direccion { get; set; }
        public string? codigo { get; set; }
        public string? telefono { get; set; }
        public string? movil { get; set; }
        public string? nompadre { get; set; }
        public string? codigopadre { get; set; }
        public decimal? cupo { get; set; }
        public string? clasedoc { get; set; }
        public int? areadatosID { get; set; }
        /// <summary>
        /// areadatosID and docrelaID are int?, so null stays distinct from 0.
        /// </summary>
        public int? docrelaID { get; set; }
    }
}
#pragma warning restore IDE1006
