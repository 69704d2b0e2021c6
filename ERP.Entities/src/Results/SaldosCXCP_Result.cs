/*
 * Holds one row in which every member is nullable, with public setters and no logic. It shares
 * many names with SaldosCXCPTer_Result but is a separate type with its own members, such as zonaID
 * and tercerodocID.
 */
namespace ERP.Entities.Results;

public class SaldosCXCP_Result {
	public int? docrelaID { get; set; }
	public string? tdr { get; set; }
	public string? numdocr { get; set; }
	public string? cuotadocr { get; set; }
	public decimal? saldo { get; set; }
	public decimal? saldoex { get; set; }
	/// <summary>
	/// Comparisons on DateTime? are false when a side is null. With fechaven null, both fechaven
	/// &lt; cutoff and fechaven &gt;= cutoff are false, so such a row falls on neither side of a
	/// date filter.
	/// </summary>
	public DateTime? fechaven { get; set; }
	public DateTime? fechadoc { get; set; }
	public int? plazo { get; set; }
	public decimal? vrtotal { get; set; }
	public decimal? pdtocond { get; set; }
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
	public string? terdocrelarelaID { get; set; }
	public string? nomter { get; set; }
	public DateTime? fecha { get; set; }
	public string? vendedorID { get; set; }
	public string? sucursalID { get; set; }
	public string? nomsucursal { get; set; }
	public int? areadatosID { get; set; }
	public int? empresaID { get; set; }
	public string? zonaID { get; set; }
	/// <summary>
	/// tasacambioID is a string? and tasacambiof a decimal?; they are independent properties.
	/// </summary>
	public string? tasacambioID { get; set; }
	public decimal? tasacambiof { get; set; }
	public int? idenum { get; set; }
	public string? tercerodocID { get; set; }
}
