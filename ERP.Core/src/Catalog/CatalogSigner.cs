using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ERP.Core.Catalog;

/// <summary>Imzali sorgu katalogu zarfi.</summary>
public sealed record CatalogEnvelope
{
    /// <summary>Base64 katalog belgesi (<see cref="CatalogSigner.Sign"/> yalniz bu belgeyi imzalar).</summary>
    public required string Catalog { get; init; }
    public required string KeyId { get; init; }
    /// <summary>Base64 ECDSA (SHA-256) imza.</summary>
    public required string Signature { get; init; }
}

/// <summary>Katalog islenirken firlatilan, makine tarafindan okunabilir kodlu hata.</summary>
public sealed class CatalogException(string code, string message) : Exception(message)
{
    public string Code { get; } = code;
}

/// <summary>Sorgu katalogunu imzalama ve zarfini JSON'a yazma/okuma yardimcilari.</summary>
public static class CatalogSigner
{
    // Camel-case adlar (JsonSerializerDefaults.Web).
    static readonly JsonSerializerOptions Web = new(JsonSerializerDefaults.Web);

    /// <summary>Katalog belgesini imzalar. <paramref name="keyId"/>, dogrulamada secilecek acik
    /// anahtarin adidir.</summary>
    public static CatalogEnvelope Sign(byte[] catalogUtf8, string keyId, ECDsa privateKey)
    {
        ArgumentNullException.ThrowIfNull(catalogUtf8);
        ArgumentException.ThrowIfNullOrWhiteSpace(keyId);
        ArgumentNullException.ThrowIfNull(privateKey);
        // Parse throws on a malformed catalog, so an unparsable document never receives a
        // signature.
        QueryCatalogParser.Parse(catalogUtf8); // yalniz ayristirilabilen kataloglar imzalanir
        return new CatalogEnvelope
        {
            Catalog = Convert.ToBase64String(catalogUtf8),
            KeyId = keyId,
            Signature = Convert.ToBase64String(privateKey.SignData(catalogUtf8, HashAlgorithmName.SHA256)),
        };
    }

    /// <summary>ECDsa acik anahtarini saf base64 SubjectPublicKeyInfo olarak disa aktarir.</summary>
    public static string ExportPublicKey(ECDsa key)
    {
        ArgumentNullException.ThrowIfNull(key);
        return Convert.ToBase64String(key.ExportSubjectPublicKeyInfo());
    }

    public static string ToJson(CatalogEnvelope envelope) => JsonSerializer.Serialize(envelope, Web);

    public static CatalogEnvelope FromJson(string json)
    {
        try
        {
            // Deserialize returns null for the literal JSON "null"; that case gets the same error
            // code as broken JSON so callers handle one code.
            return JsonSerializer.Deserialize<CatalogEnvelope>(json, Web)
                   ?? throw new CatalogException("catalog_signature_invalid", "Zarf bos.");
        }
        catch (JsonException e)
        {
            // Every envelope read failure is reported as catalog_signature_invalid, wrapping the
            // serializer message.
            throw new CatalogException("catalog_signature_invalid", "Zarf JSON'u cozulemedi: " + e.Message);
        }
    }
}
