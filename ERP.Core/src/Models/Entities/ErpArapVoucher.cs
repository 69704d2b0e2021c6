/*
 * Holds an immutable voucher header with its number, date, type, description, ordered lines,
 * extension fields and optional provenance.
 */
namespace ERP.Core.Models.Entities;

public sealed record ErpArapVoucher
{
    public required string Number { get; init; }
    public string? DocumentNumber { get; init; }
    public required DateOnly Date { get; init; }
    public required ErpArapVoucherType Type { get; init; }
    public string? Description { get; init; }
    /// <summary>
    /// Defaults to an empty array when no lines are given.
    /// </summary>
    public IReadOnlyList<ErpArapVoucherLine> Lines { get; init; } = Array.Empty<ErpArapVoucherLine>();
    public ErpFieldBag Extensions { get; init; } = new();
    public ErpProvenance? Provenance { get; init; }
}
