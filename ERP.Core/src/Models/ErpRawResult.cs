/*
 * Outcome of a raw call: a required success flag with an optional JSON or XML result and a
 * message.
 */
namespace ERP.Core.Models;

public sealed record ErpRawResult
{
    public required bool Success { get; init; }
    public string? ResultJson { get; init; }
    public string? ResultXml { get; init; }
    public string? Message { get; init; }
}
