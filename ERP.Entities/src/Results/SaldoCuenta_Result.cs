/*
 * Wraps a single decimal?, which reads null until it is assigned.
 */
namespace ERP.Entities.Results;

public class SaldoCuenta_Result {
	public decimal? VrSaldoCuenta { get; set; }
}
