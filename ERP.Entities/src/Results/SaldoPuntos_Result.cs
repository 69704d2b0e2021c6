/*
 * Holds one row of text fields and nullable ints. empresaID is the only plain int and reads 0 when
 * unset.
 */
namespace ERP.Entities.Results;

public class SaldoPuntos_Result {
	public string? terceroID { get; set; }
	public int? acumpuntos { get; set; }
	public int? areadatosID { get; set; }
	public int empresaID { get; set; }
	public string? nomter { get; set; }
	public string? direccion { get; set; }
	public string? telefono { get; set; }
}
