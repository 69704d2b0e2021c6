/*
 * Carries an operation's outcome as a success flag, a kind, and a value or a message with
 * validation errors, and offers factories for the common success and failure shapes.
 */
namespace ERP.Core.Models;

public sealed record ErpResult<T>
{
    public required bool Success { get; init; }
    public ErpResultKind Kind { get; init; } = ErpResultKind.Unknown;
    public T? Value { get; init; }
    public string? Message { get; init; }
    public IReadOnlyList<ErpValidationError> ValidationErrors { get; init; } = [];
    public string? NativeBackendCode { get; init; }

    /// <summary>
    /// Kind defaults to Read unless another kind is passed.
    /// </summary>
    public static ErpResult<T> Ok(T value, ErpResultKind kind = ErpResultKind.Read)
        => new() { Success = true, Kind = kind, Value = value };

    /// <summary>
    /// A null error list becomes an empty array.
    /// </summary>
    public static ErpResult<T> Fail(string message, IReadOnlyList<ErpValidationError>? errors = null)
        => new()
        {
            Success = false,
            Kind = ErpResultKind.ErrorOccurred,
            Message = message,
            ValidationErrors = errors ?? Array.Empty<ErpValidationError>()
        };
}
