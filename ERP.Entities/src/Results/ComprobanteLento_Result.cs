/*
 * Holds one wide record as settable properties with no behavior, mixing text, amounts, quantities,
 * dates and flags. Every member here can be null, including grupo, documentID, empresaID, vrivadet
 * and vrtotaldet, which are value types in Comprobante_Result, so readers must handle null for
 * each of them. Six strings start null via null! and need assigning before use.
 */
namespace ERP.Entities.Results;

public class ComprobanteLento_Result
{
    /// <summary>
    /// grupo is int? here but int in Comprobante_Result, so code moving data between the two must
    /// choose what a null becomes.
    /// </summary>
    public int? grupo { get; set; }

    public int? ncop { get; set; }

    public int? documentID { get; set; }

    public int? orden { get; set; }

    public string tiponumero { get; set; }

    /// <summary>
    /// tipo, numero, logusucreo, transportaID, codeudorID and vendedorID start as null; the ! only
    /// silences compiler null warnings and adds no runtime check.
    /// </summary>
    public string tipo { get; set; } = null!;

    public string numero { get; set; } = null!;

    public string logusucreo { get; set; } = null!;

    public string transportaID { get; set; } = null!;

    public string codeudorID { get; set; } = null!;

    /// <summary>
    /// anulado is bool?, so besides true and false it can be null when no value was supplied;
    /// preconiva below behaves the same way.
    /// </summary>
    public bool? anulado { get; set; }

    public string observac { get; set; }

    public string numexterno { get; set; }

    public DateTime? fecha { get; set; }

    public string vendedorID { get; set; } = null!;

    public string observac2 { get; set; }

    public int? numimpre { get; set; }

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

    public string monedaext { get; set; }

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

    public DateTime? fechaven { get; set; }

    public decimal? vrfpago { get; set; }

    public decimal? vrdtocond { get; set; }

    public decimal? debito { get; set; }

    public decimal? credito { get; set; }

    public string bodegaID { get; set; }

    public string bodega2ID { get; set; }

    public string nombodorigen { get; set; }

    public string nomboddestino { get; set; }

    public string ccostoID { get; set; }

    public string cuentaID { get; set; }

    public string nomcuenta { get; set; }

    /// <summary>
    /// The @ prefix lets the C# keyword base serve as the property name; reflection and name-based
    /// mapping see it as base.
    /// </summary>
    public decimal? @base { get; set; }

    public decimal? base2 { get; set; }

    public int? areadatosID { get; set; }

    public string resoldian { get; set; }

    public DateTime? fechresol { get; set; }

    public string prefijoresol { get; set; }

    public string resoldesde { get; set; }

    public string resolhasta { get; set; }

    /// <summary>
    /// empresaID, vrivadet and vrtotaldet are nullable here but non-nullable in Comprobante_Result,
    /// where an unset value reads as 0 instead of null.
    /// </summary>
    public int? empresaID { get; set; }

    public decimal? vrivadet { get; set; }

    public decimal? vrtotaldet { get; set; }

    public string nomciudad { get; set; }

    public DateTime? fechaentrega { get; set; }

    public string direccionbod1 { get; set; }

    public string direccionbod2 { get; set; }
}
