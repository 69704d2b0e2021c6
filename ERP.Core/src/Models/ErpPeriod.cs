/*
 * Describes one numbered period, with required begin and end dates and an active flag.
 */
namespace ERP.Core.Models;

public sealed record ErpPeriod
{
    public required int Number { get; init; }
    public required DateOnly BeginDate { get; init; }
    public required DateOnly EndDate { get; init; }
    public bool IsActive { get; init; }
}
