/*
 * Wraps one nullable decimal, so a missing value stays null rather than 0.
 */
namespace ERP.Entities.Results;

public class SaldoCuentaTer_Result {
	public decimal? VrSaldoCuentaTer { get; set; }
}
