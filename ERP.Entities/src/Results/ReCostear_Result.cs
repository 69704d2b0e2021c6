/*
 * Carries two nullable strings and a nullable int, with no behavior.
 */
namespace ERP.Entities.Results;

public class ReCostear_Result {
	public string? tipo { get; set; }
	public string? numero { get; set; }
	public int? empresaID { get; set; }
}
