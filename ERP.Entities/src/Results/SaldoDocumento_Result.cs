/*
 * Carries one nullable decimal and no logic, so an unset value is null.
 */
namespace ERP.Entities.Results;

public class SaldoDocumento_Result {
	public decimal? VrSaldo { get; set; }
}
