/*
 * Holds two strings, three nullable decimals and a non-nullable empresaID that reads 0 when unset.
 */
namespace ERP.Entities.Results;

public class SaldosArtBod_Result {
	public string? bodegaID { get; set; }
	public string? nombodega { get; set; }
	public decimal? SaldoCant { get; set; }
	public decimal? valores { get; set; }
	public decimal? costoprom { get; set; }
	public int empresaID { get; set; }
}
