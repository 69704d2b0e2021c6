/*
 * Typed operation outcome. Ok marks success with a kind that defaults to Updated, and Fail sets
 * ErrorOccurred plus a message.
 */
namespace ERP.Core.Models;

public sealed record ErpResult
{
    public required bool Success { get; init; }
    public ErpResultKind Kind { get; init; } = ErpResultKind.None;
    public string? Message { get; init; }
    public IReadOnlyList<ErpValidationError> ValidationErrors { get; init; } = Array.Empty<ErpValidationError>();
    public string? NativeBackendCode { get; init; }

    public static ErpResult Ok(ErpResultKind kind = ErpResultKind.Updated) => new() { Success = true, Kind = kind };
    /// <summary>
    /// A null errors argument becomes an empty array, so ValidationErrors stays non-null.
    /// </summary>
    public static ErpResult Fail(string message, IReadOnlyList<ErpValidationError>? errors = null) => new()
    {
        Success = false,
        Kind = ErpResultKind.ErrorOccurred,
        Message = message,
        ValidationErrors = errors ?? Array.Empty<ErpValidationError>()
    };
}
