using System.Text.Json;
using System.Text.Json.Serialization;

namespace ERP.Core.Models;

/// <summary>
/// Tek alan değeri — alan adı, tipi, kaynağı ve CLR değeri. <see cref="ErpFieldBag"/> içinde alan başına taşınır.
/// </summary>
public sealed record ErpFieldValue
{
    /// <summary>Alan adı — büyük/küçük harf duyarsız tam eşleşme.</summary>
    public required string Name { get; init; }

    /// <summary>Değerin alan tipi.</summary>
    public required ErpFieldKind Kind { get; init; }

    /// <summary>Değerin kaynağı.</summary>
    public required ErpFieldOrigin Origin { get; init; }

    /// <summary>CLR değeri — tipi <see cref="Kind"/>'e göre değişir.</summary>
    public object? Value { get; init; }

    /// <summary>Referans tipinde hedef kayıt türü anahtarı.</summary>
    public string? RefersTo { get; init; }

    /// <summary>Kullanıcı tanımlı (UserDefined) alan mı.</summary>
    public bool IsUserDefined { get; init; }
}
