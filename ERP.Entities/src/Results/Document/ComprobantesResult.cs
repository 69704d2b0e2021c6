/*
 * Holds one flat row of data: document header fields (tipo, numero, fecha, anulado), line fields
 * (articuloID, cantidadpres, vrunit, pdto), customer and seller fields, document-type print fields
 * (encabe1, encabe2, piepagina) and resolution dates all sit side by side in a single object. It
 * has no logic, and every member is a public auto-property, so whatever query or mapper fills it
 * decides what each row means. Most value and date members are nullable, so a missing value
 * arrives as null rather than 0 or DateTime.MinValue.
 */
using System;


namespace ERP.Entities.Results.Document
{
    public class ComprobantesResult {
        public int grupo { get; set; }
        public int documentID { get; set; }
        /// <summary>
        /// orden is nullable while grupo and documentID are not, so an unset key reads as 0 but an
        /// unset orden reads as null.
        /// </summary>
        public int? orden { get; set; }
        public string tiponumero { get; set; }
        public string tipo { get; set; }
        public string numero { get; set; }
        public string logusucreo { get; set; }
        public string transportaID { get; set; }
        public string codeudorID { get; set; }
        /// <summary>
        /// anulado is bool?, so code must treat null separately from false instead of relying on a
        /// default.
        /// </summary>
        public bool? anulado { get; set; }
        public string observac { get; set; }
        public string numexterno { get; set; }
        public Nullable<DateTime> fecha { get; set; }
        public string vendedorID { get; set; }
        public string observac2 { get; set; }
        public int? numimpre { get; set; }
        /// <summary>
        /// Each amount from here on is decimal?, so adding them needs null handling: in C# lifted
        /// arithmetic, 100 + null gives null, not 100.
        /// </summary>
        public decimal? vrretef { get; set; }
        public decimal? vrretei { get; set; }
        public decimal? vrreteic { get; set; }
        public decimal? vrfletes { get; set; }
        public decimal? vripocon { get; set; }
        public decimal? vrbomberil { get; set; }
        public decimal? vrsubtotal { get; set; }
        public decimal? vrexcento { get; set; }
        public decimal? vrgravado { get; set; }
        public decimal? vrretecree { get; set; }
        public decimal? vrtotalextranjero { get; set; }
        public decimal? monedaext { get; set; }
        public decimal? vrtotal { get; set; }
        public decimal? vriva { get; set; }
        public decimal? vrdto { get; set; }
        public decimal? piva { get; set; }
        public decimal? cantidadpres { get; set; }
        public decimal? vrunit { get; set; }
        public decimal? vrcostototal { get; set; }
        public decimal? pdto { get; set; }
        public decimal? peso { get; set; }
        public string nomart { get; set; }
        public string articuloID { get; set; }
        public string detalle { get; set; }
        public string nombrepres { get; set; }
        public bool? preconiva { get; set; }
        public string clienID { get; set; }
        public string digvercli { get; set; }
        public string nomclien { get; set; }
        public string direccion { get; set; }
        public string cliensucID { get; set; }
        public string nomcliensuc { get; set; }
        public string nomven { get; set; }
        public string telefono { get; set; }
        public string numdocr1 { get; set; }
        public string nomzona { get; set; }
        public string nomtransporta { get; set; }
        public string nomcodeudor { get; set; }
        public string movil { get; set; }
        public string email { get; set; }
        public string nomtipodoc { get; set; }
        public string hoja { get; set; }
        public string clasedoc { get; set; }
        public string encabe1 { get; set; }
        public string encabe2 { get; set; }
        public string piepagina { get; set; }
        public string num { get; set; }
        public Nullable<DateTime> fechaven { get; set; }
        public decimal? vrfpago { get; set; }
        public decimal? vrdtocond { get; set; }
        public decimal? debito { get; set; }
        public decimal? credito { get; set; }
        public string bodegaID { get; set; }
        public string ccostoID { get; set; }
        public string cuentaID { get; set; }
        public string nomcuenta { get; set; }
        /// <summary>
        /// The @ prefix lets the keyword base serve as a property name, and reflection and
        /// serializers see it as base.
        /// </summary>
        public decimal? @base { get; set; }
        public decimal? base2 { get; set; }
        public int? areadatosID { get; set; }
        public string resoldian { get; set; }
        public Nullable<DateTime> fechresol { get; set; }
        public string prefijoresol { get; set; }
        /// <summary>
        /// resoldesde and resolhasta are separate nullable dates, and nothing here checks that the
        /// first comes before the second.
        /// </summary>
        public Nullable<DateTime> resoldesde { get; set; }
        public Nullable<DateTime> resolhasta { get; set; }
    }
}
