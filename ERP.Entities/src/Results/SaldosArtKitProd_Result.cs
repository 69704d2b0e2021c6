/*
 * Holds six strings, a nullable empresaID and a nullable decimal SaldoCant, with no behavior.
 */
namespace ERP.Entities.Results;

public class SaldosArtKitProd_Result {
	public string? kitid { get; set; }
	public string? nomkit { get; set; }
	public string? articuloID { get; set; }
	public string? nomarticulo { get; set; }
	public string? bodegaID { get; set; }
	public string? nombodega { get; set; }
	public int? empresaID { get; set; }
	public decimal? SaldoCant { get; set; }
}
