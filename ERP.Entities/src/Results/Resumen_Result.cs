/*
 * Holds an account string, two nullable decimals and a plain int that reads 0 when unset.
 */
namespace ERP.Entities.Results;

public class Resumen_Result {
	public string? cuentaID { get; set; }
	public decimal? debito { get; set; }
	public decimal? credito { get; set; }
	public string? nomcuenta { get; set; }
	public int empresaID { get; set; }
}
