/*
 * Holds the same six properties as SaldosArtBod_Result plus cuentaID, cantsep and cantdisp,
 * without inheriting from it. No code here relates cantdisp to the other quantities.
 */
namespace ERP.Entities.Results;

public class SaldosArtBodCuenta_Result {
	public string? bodegaID { get; set; }
	public string? nombodega { get; set; }
	public decimal? SaldoCant { get; set; }
	public decimal? valores { get; set; }
	public decimal? costoprom { get; set; }
	public string? cuentaID { get; set; }
	public int empresaID { get; set; }
	public decimal? cantsep { get; set; }
	public decimal? cantdisp { get; set; }
}
