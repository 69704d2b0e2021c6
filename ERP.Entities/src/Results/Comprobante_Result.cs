/*
 * Holds one very wide record as settable properties with no behavior, covering text, amounts,
 * quantities, dates and flags. It repeats the member names of ComprobanteLento_Result and adds
 * many more, but grupo, documentID, empresaID, vrivadet and vrtotaldet are value types here rather
 * than nullable, so unset ones read 0. Six strings start null via null!, and the other reference
 * and nullable members stay null until assigned.
 */
namespace ERP.Entities.Results;

public class Comprobante_Result
{
    /// <summary>
    /// grupo and documentID are plain int, so a record built without them reads 0, and code cannot
    /// tell an absent value from a real zero.
    /// </summary>
    public int grupo { get; set; }

    public int documentID { get; set; }

    public int? orden { get; set; }

    public string tiponumero { get; set; }

    /// <summary>
    /// tipo, numero, logusucreo, transportaID, codeudorID and vendedorID start as null; the ! only
    /// silences compiler null warnings and does not guard reads before assignment.
    /// </summary>
    public string tipo { get; set; } = null!;

    public string numero { get; set; } = null!;

    public string logusucreo { get; set; } = null!;

    public string transportaID { get; set; } = null!;

    public string codeudorID { get; set; } = null!;

    /// <summary>
    /// anulado is bool?, so it has three states; a null must be handled separately from false.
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

    public decimal? cantidadsugerida { get; set; }

    public decimal? vrunit { get; set; }

    public decimal? vrcostototal { get; set; }

    public decimal? pdto { get; set; }

    public decimal? peso { get; set; }

    public string nomart { get; set; }

    public string artanexo2 { get; set; }

    public string articuloID { get; set; }

    public string detalle { get; set; }

    public string nombrepres { get; set; }

    public bool? preconiva { get; set; }

    public string clienID { get; set; }

    public string digvercli { get; set; }

    public string nomclien { get; set; }

    public string nomcomercial { get; set; }

    public string direccion { get; set; }

    public string cliensucID { get; set; }

    public string nomcliensuc { get; set; }

    public string nomven { get; set; }

    public string telefono { get; set; }

    public string numdocr1 { get; set; }

    public string cufedocr1 { get; set; }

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
    /// empresaID is a plain int, while empresaID1 further down is a separate int? member; setting
    /// one never changes the other.
    /// </summary>
    public int empresaID { get; set; }

    /// <summary>
    /// vrivadet, vrtotaldet and vrcosto are non-nullable decimals, so they read 0 when unset,
    /// unlike most amounts in this class, which may be null.
    /// </summary>
    public decimal vrivadet { get; set; }

    public decimal vrtotaldet { get; set; }

    public decimal vrcosto { get; set; }

    public string nomciudad { get; set; }

    public DateTime? fechaentrega { get; set; }

    public string direccionbod1 { get; set; }

    public string direccionbod2 { get; set; }

    public decimal? vrprecio { get; set; }

    public string ubica { get; set; }

    public decimal? pdtoe { get; set; }

    public int? plazo { get; set; }

    public string ref1 { get; set; }

    public string ref2 { get; set; }

    public string ref3 { get; set; }

    public string numdocrm { get; set; }

    public DateTime? logfecreo { get; set; }

    public decimal? vrunitextranjero { get; set; }

    public decimal? vrtotaldetextranjero { get; set; }

    public decimal? vrfpagoextranjero { get; set; }

    public string nomdevolcausal { get; set; }

    public decimal? cantidad { get; set; }

    public string msjreqaprobcomer { get; set; }

    /// <summary>
    /// impuauto, aplicatasacambio and regimensimpletributacion are bool?, so each needs a null case
    /// in addition to true and false.
    /// </summary>
    public bool? impuauto { get; set; }

    public string nomccosto { get; set; }

    public decimal? debitoex { get; set; }

    public decimal? creditoex { get; set; }

    public string refprovee { get; set; }

    public decimal? saldo { get; set; }

    public bool? aplicatasacambio { get; set; }

    public decimal? vrivaconcepto { get; set; }

    public decimal? vrbaseconcepto { get; set; }

    public decimal? ptaxconcepto { get; set; }

    /// <summary>
    /// bolsas and vrimpbolsa are value types that read 0 when not assigned; vrimpsaludable next to
    /// them is the one that can be null.
    /// </summary>
    public int bolsas { get; set; }

    public decimal vrimpbolsa { get; set; }

    public decimal? vrimpsaludable { get; set; }

    /// <summary>
    /// CantEmbalaje, CantUndsReal, QR, Vigencia, MedioPago and NumeroRegistros start with a capital
    /// letter unlike most members, which matters wherever names are matched case-sensitively.
    /// </summary>
    public decimal? CantEmbalaje { get; set; }

    public decimal? CantUndsReal { get; set; }

    public string nomrepvend { get; set; }

    public string artanexo1 { get; set; }

    public int? otroscostos { get; set; }

    public string nommarca { get; set; }

    public string cufe { get; set; }

    /// <summary>
    /// QR and QRObtenido are separate string members; nothing in this class keeps them in step.
    /// </summary>
    public string QR { get; set; }

    /// <summary>
    /// resolhasta above is a string, while resolfechahasta is a DateTime?; they are independent
    /// members and neither is derived from the other.
    /// </summary>
    public DateTime? resolfechahasta { get; set; }

    public string Vigencia { get; set; }

    public string mensajeanulado { get; set; }

    public DateTime? fecharecibe { get; set; }

    public decimal? pdtox { get; set; }

    public decimal? vrdtoglobal { get; set; }

    public int? especial { get; set; }

    public decimal? vrvalor2 { get; set; }

    public DateTime? fechavalidacionfe { get; set; }

    public string codbar { get; set; }

    public int? docrelaID { get; set; }

    public string QRObtenido { get; set; }

    public DateTime? fechadocrela { get; set; }

    public string nitPT { get; set; }

    public string nombrePT { get; set; }

    public decimal? NumeroRegistros { get; set; }

    public string claseid { get; set; }

    public string codigo2 { get; set; }

    public string MedioPago { get; set; }

    public string tarivaID { get; set; }

    public bool? regimensimpletributacion { get; set; }

    public int? itartID { get; set; }

    /// <summary>
    /// ncop and ncop1, like documentID and documentoID, are distinct members with no link in this
    /// class, so each must be set on its own.
    /// </summary>
    public int? ncop { get; set; }

    public int? documentoID { get; set; }

    public int? empresaID1 { get; set; }

    public int? ncop1 { get; set; }
}
