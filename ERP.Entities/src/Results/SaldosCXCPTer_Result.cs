/*
 * Holds one row of document, date, amount, party and cheque fields, every one nullable, with
 * public setters and no logic. Each value is independent, so related amounts are not kept
 * consistent by this type.
 */
namespace ERP.Entities.Results;

public class SaldosCXCPTer_Result {
	public int? docrelaID { get; set; }
	public string? tdr { get; set; }
	public string? numdocr { get; set; }
	public string? tiponumrKS { get; set; }
	public string? cuotadocr { get; set; }
	public decimal? saldo { get; set; }
	public decimal? saldoex { get; set; }
	public DateTime? fechaven { get; set; }
	public DateTime? fechadoc { get; set; }
	/// <summary>
	/// plazo and mora are stored ints. Nothing here computes mora from fechaven or fecha.
	/// </summary>
	public int? plazo { get; set; }
	public decimal? vrtotal { get; set; }
	public decimal? pdtocond { get; set; }
	public decimal? vrdtocond { get; set; }
	/// <summary>
	/// pdtocondorig and vrdtocondorig are separate from pdtocond and vrdtocond, so changing one
	/// pair leaves the other untouched.
	/// </summary>
	public decimal? pdtocondorig { get; set; }
	public decimal? vrdtocondorig { get; set; }
	/// <summary>
	/// The amounts use lifted arithmetic. For example, vrsubtotal 200 plus a null vriva gives null,
	/// not 200.
	/// </summary>
	public decimal? vrsubtotal { get; set; }
	public decimal? vriva { get; set; }
	public decimal? vripocon { get; set; }
	public decimal? vrretef { get; set; }
	public decimal? vrretei { get; set; }
	public decimal? vrreteic { get; set; }
	public string? cuentaID { get; set; }
	public int? mora { get; set; }
	public string? observac { get; set; }
	public string? numexterno { get; set; }
	public string? terceroID { get; set; }
	public string? nomter { get; set; }
	public DateTime? fecha { get; set; }
	public string? vendedorID { get; set; }
	public decimal? saldomoneda { get; set; }
	public decimal? tasacambiof { get; set; }
	public int? copropiedadID { get; set; }
	public string? nomcopropiedad { get; set; }
	public string? sucursalID { get; set; }
	public string? nomsucursal { get; set; }
	public DateTime? fechaentrega { get; set; }
	/// <summary>
	/// chequeID is a nullable Guid, so a row without one holds null rather than Guid.Empty.
	/// </summary>
	public Guid? chequeID { get; set; }
	public string? chequenum { get; set; }
	public DateTime? fecheque { get; set; }
	public int? areadatosID { get; set; }
	public int? empresaID { get; set; }
}
