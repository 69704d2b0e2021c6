/*
 * Describes one immutable voucher line: the account code it posts to, its debit and credit
 * amounts, and optional currency details.
 */
namespace ERP.Core.Models.Entities;

public sealed record ErpArapVoucherLine
{
    public required int LineNumber { get; init; }
    public required string ArpCode { get; init; }
    public string? AuxiliaryCode { get; init; }
    public required decimal Debit { get; init; }
    public required decimal Credit { get; init; }
    public string? Description { get; init; }
    public string? CurrencyCode { get; init; }
    public decimal? ExchangeRate { get; init; }
    /// <summary>
    /// Each line gets its own empty bag by default.
    /// </summary>
    public ErpFieldBag Extensions { get; init; } = new();
}
