/*
 * Holds a flat row of strings and nullable amounts with no behavior. areadatosID and empresaID are
 * plain ints, so they read 0 when never set, while the decimals read null.
 */
namespace ERP.Entities.Results;

public class RentabArt_Result {
	public string? nommarca { get; set; }
	public string? articuloID { get; set; }
	public string? nomarticulo { get; set; }
	public string? nombrepres { get; set; }
	public int areadatosID { get; set; }
	public decimal? vrtotal { get; set; }
	public decimal? vriva { get; set; }
	public decimal? cantidad { get; set; }
	public decimal? vrdto { get; set; }
	public decimal? vrcosto { get; set; }
	public decimal? vrcostototal { get; set; }
	public decimal? rentab { get; set; }
	public int empresaID { get; set; }
	public string? nomgrupo { get; set; }
}
