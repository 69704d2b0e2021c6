/*
 * Holds a nullable decimal, two strings and two nullable ints, with no logic.
 */
namespace ERP.Entities.Results;

public class SaldosCXCPEmpleado_Result {
	public decimal? saldo { get; set; }
	public string? terceroID { get; set; }
	public string? nomter { get; set; }
	public int? areadatosID { get; set; }
	public int? empresaID { get; set; }
}
