/*
 * Describes one validation failure by code and message, optionally naming the field.
 */
namespace ERP.Core.Models;

public sealed record ErpValidationError
{
    public required string Code { get; init; }
    public required string Message { get; init; }
    public string? FieldName { get; init; }
}
