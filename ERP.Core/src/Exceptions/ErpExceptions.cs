namespace ERP.Core.Exceptions;

/// <summary>General ERP persistence exception raised when an operation fails.</summary>
public class ErpException : Exception
{
    /// <summary>
    /// Parameterless form leaves the message at the base default; set OperationContext to say what
    /// failed.
    /// </summary>
    public ErpException() { }
    public ErpException(string message) : base(message) { }
    /// <summary>
    /// Keep the inner exception so the source system's original error and stack survive.
    /// </summary>
    public ErpException(string message, Exception innerException) : base(message, innerException) { }

    /// <summary>Native ERP error code (e.g. Netsis error code).</summary>
    public string? NativeCode { get; init; }

    /// <summary>Context describing which ERP operation failed.</summary>
    public string? OperationContext { get; init; }
}

/// <summary>Thrown when ERP authentication fails.</summary>
public sealed class ErpAuthenticationException : ErpException
{
    /// <summary>
    /// Subclass of ErpException, so callers catching the base type also catch this.
    /// </summary>
    public ErpAuthenticationException(string message) : base(message) { }
    public ErpAuthenticationException(string message, Exception inner) : base(message, inner) { }
}

/// <summary>Thrown when ERP authorization fails.</summary>
public sealed class ErpForbiddenException : ErpException
{
    /// <summary>
    /// Only a message constructor; no inner exception can be attached here.
    /// </summary>
    public ErpForbiddenException(string message) : base(message) { }
}
