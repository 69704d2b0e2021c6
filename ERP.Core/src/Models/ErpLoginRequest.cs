/*
 * Immutable login input: credentials and firm number are required, and the period number defaults
 * to 1.
 */
namespace ERP.Core.Models;

public sealed record ErpLoginRequest
{
    public required string UserName { get; init; }
    public required string Password { get; init; }
    public required int FirmNumber { get; init; }
    public int PeriodNumber { get; init; } = 1;
    /// <summary>
    /// Lookups in the default options ignore key case.
    /// </summary>
    public IReadOnlyDictionary<string, string> ProviderOptions { get; init; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
}
