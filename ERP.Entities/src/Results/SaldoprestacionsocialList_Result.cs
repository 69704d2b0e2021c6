/*
 * Holds one row with no logic. fecha, valor, dias, diasfiscal, empresaID and contratoID are
 * non-nullable and read DateTime.MinValue or 0 when unset, while ano stays null.
 */
namespace ERP.Entities.Results;

public class SaldoprestacionsocialList_Result {
	public string? claseconcepto { get; set; }
	public int? ano { get; set; }
	public string? Tercero { get; set; }
	public DateTime fecha { get; set; }
	public int empresaID { get; set; }
	public int contratoID { get; set; }
	public decimal valor { get; set; }
	public decimal dias { get; set; }
	public decimal diasfiscal { get; set; }
	public string? terceroID { get; set; }
}
