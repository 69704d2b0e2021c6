/*
 * Defines sealed exceptions derived from ErpException, one per failure kind: not found, conflict,
 * validation, provider, schema and unsupported feature. Some carry extra data for callers to
 * inspect, such as entity and key, a list of validation errors, or the missing feature.
 */
using ERP.Core.Models;

namespace ERP.Core.Exceptions;

public sealed class ErpNotFoundException : ErpException
{
    /// <summary>Hangi entity bulunamadı.</summary>
    public string? Entity { get; init; }

    /// <summary>Aranan anahtar — örn. ici_no.</summary>
    public string? Key { get; init; }

    public ErpNotFoundException(string message) : base(message) { }
}

public sealed class ErpConflictException : ErpException
{
    public ErpConflictException(string message) : base(message) { }
}

public sealed class ErpValidationException : ErpException
{
    /// <summary>
    /// Defaults to an empty list when the object initializer leaves it unset.
    /// </summary>
    public IReadOnlyList<ErpValidationError> Errors { get; init; } = [];

    public ErpValidationException(string message) : base(message) { }
}

public sealed class ErpProviderException : ErpException
{
    public ErpProviderException(string message) : base(message) { }
    /// <summary>
    /// Passes the underlying failure to the base constructor along with the message.
    /// </summary>
    public ErpProviderException(string message, Exception inner) : base(message, inner) { }
}

public sealed class ErpSchemaException : ErpException
{
    public ErpSchemaException(string message) : base(message) { }
    public ErpSchemaException(string message, Exception inner) : base(message, inner) { }
}

public sealed class ErpUnsupportedFeatureException : ErpException
{
    public ErpFeature Feature { get; }

    public ErpUnsupportedFeatureException(ErpFeature feature)
        : base($"Provider supports edilen feature listesinde '{feature}' yok.") => Feature = feature;
}
