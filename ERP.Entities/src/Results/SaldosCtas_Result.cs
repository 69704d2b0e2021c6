/*
 * Holds one row of period, key and nullable amount fields. empresaID is its only non-nullable
 * member.
 */
namespace ERP.Entities.Results;

public class SaldosCtas_Result {
	public int? ano { get; set; }
	public int? mes { get; set; }
	public string? cuentaID { get; set; }
	public string? ccostoID { get; set; }
	public string? terceroID { get; set; }
	public decimal? salant { get; set; }
	public decimal? debito { get; set; }
	public decimal? credito { get; set; }
	/// <summary>
	/// saldo is stored, not computed from salant, debito and credito here, so it may differ from
	/// them.
	/// </summary>
	public decimal? saldo { get; set; }
	public DateTime? fecha { get; set; }
	public int? anomes { get; set; }
	public int empresaID { get; set; }
}
