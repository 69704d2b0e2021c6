/*
 * Holds one row of text fields with a nullable empresaID. id and predet are non-nullable and read
 * 0 and false when unset.
 */
namespace ERP.Entities.Results;

public class RptDef_Result {
	public int id { get; set; }
	public int? empresaID { get; set; }
	public string? definicion { get; set; }
	public string? tipodocID { get; set; }
	public string? nombre { get; set; }
	public string? infbase { get; set; }
	public string? grupo { get; set; }
	public string? aliasx { get; set; }
	public bool predet { get; set; }
}
