using System.Collections.Concurrent;
using System.Security.Cryptography;

namespace ERP.Core.Catalog;

/// <summary>
/// İmzalı katalog zarfını doğrular: `kid` güvenilenlerde YOKSA reddet. Katalog ve imza base64'ten
/// çözülür; katalog baytları güvenilen SPKI P-256 anahtarıyla ECDSA (SHA-256) imzaya karşı
/// denetlenir. Doğrulanan kataloglar kid ve içerik özetleriyle önbelleğe alınır.
/// </summary>
public sealed class CatalogVerifier
{
    private const string P256Oid = "1.2.840.10045.3.1.7";

    /// <summary>
    /// Key ids match case-insensitively, so "Prod" in an envelope finds a key configured as "prod".
    /// </summary>
    private readonly Dictionary<string, byte[]> _keys = new(StringComparer.OrdinalIgnoreCase);
    private readonly ConcurrentDictionary<string, QueryCatalog> _cache = new(StringComparer.Ordinal);

    /// <summary>kid → base64 SPKI (guvenilen P-256 ogeleri). Bos olabilir: o zaman HER
    /// katalog reddedilir.</summary>
    public CatalogVerifier(IReadOnlyDictionary<string, string> trustedKeys)
    {
        ArgumentNullException.ThrowIfNull(trustedKeys);
        foreach (var (keyId, spkiBase64) in trustedKeys)
        {
            // Buyuk/kucuk harf duyarsiz kimlikler: cekisen iki anahtar sessizce birini yenerdi —
            // acik reddet (yapilandirma hatasi).
            if (_keys.ContainsKey(keyId))
            {
                throw new ArgumentException(
                    $"Guvenilen katalog anahtari '{keyId}' birden fazla verildi (kimlikler buyuk/kucuk harf duyarsiz).",
                    nameof(trustedKeys));
            }
            try
            {
                var spki = Convert.FromBase64String(spkiBase64);
                // The key is imported once here so bad or non-P-256 keys fail at construction;
                // only the raw SPKI bytes are stored, and Verify imports them again.
                using var probe = ECDsa.Create();
                probe.ImportSubjectPublicKeyInfo(spki, out _);
                if (!IsP256(probe))
                {
                    throw new ArgumentException(
                        $"Guvenilen katalog anahtari '{keyId}' P-256 (nistP256) degil.", nameof(trustedKeys));
                }
                _keys[keyId] = spki;
            }
            catch (Exception ex) when (ex is FormatException or CryptographicException)
            {
                throw new ArgumentException(
                    $"Guvenilen katalog anahtari '{keyId}' gecersiz (base64 SPKI bekleniyor).", nameof(trustedKeys), ex);
            }
        }
    }

    public bool HasKeys => _keys.Count > 0;

    private static bool IsP256(ECDsa key)
    {
        // The curve OID is checked as well as the size, because other 256-bit curves would pass
        // the size check alone.
        if (key.KeySize != 256)
        {
            return false;
        }
        var parameters = key.ExportParameters(false);
        return string.Equals(parameters.Curve.Oid?.Value, P256Oid, StringComparison.Ordinal);
    }

    /// <exception cref="CatalogException"><c>catalog_key_unknown</c> (anahtar kimligi yok ya da
    /// guvenilmiyor), <c>catalog_signature_invalid</c> (base64/ECDSA).</exception>
    public QueryCatalog Verify(CatalogEnvelope envelope)
    {
        ArgumentNullException.ThrowIfNull(envelope);

        // Unknown key ids are rejected before any decoding or hashing is done.
        if (string.IsNullOrEmpty(envelope.KeyId) ||
            !_keys.TryGetValue(envelope.KeyId, out var spki))
        {
            throw new CatalogException("catalog_key_unknown",
                $"Guvenilmeyen katalog anahtari: '{envelope.KeyId}'.");
        }

        byte[] rawBytes;
        byte[] sigBytes;
        try
        {
            rawBytes = Convert.FromBase64String(envelope.Catalog ?? "");
            sigBytes = Convert.FromBase64String(envelope.Signature ?? "");
        }
        catch (FormatException)
        {
            throw new CatalogException("catalog_signature_invalid", "Zarf alanlari base64 cozulemedi.");
        }

        // Önbellek anahtarı: kid, katalog özeti ve imza özeti.
        var cacheKey = envelope.KeyId + ':'
            + Convert.ToHexStringLower(SHA256.HashData(rawBytes)) + ':'
            + Convert.ToHexStringLower(SHA256.HashData(sigBytes));
        // A cache hit returns without verifying again. Any change to the catalog, the signature or
        // the kid produces a different key and so a full check.
        if (_cache.TryGetValue(cacheKey, out var cached))
        {
            return cached;
        }

        using var key = ECDsa.Create();
        key.ImportSubjectPublicKeyInfo(spki, out _);
        // An empty signature is rejected explicitly instead of being handed to VerifyData.
        if (sigBytes.Length == 0 || !key.VerifyData(rawBytes, sigBytes, HashAlgorithmName.SHA256))
        {
            throw new CatalogException("catalog_signature_invalid", "Katalog imzasi dogrulanamadi.");
        }

        // Parsing happens only after the signature passes, so unsigned bytes are never parsed.
        // Concurrent misses may each verify and store, and the last write wins.
        var parsed = QueryCatalogParser.Parse(rawBytes);
        _cache[cacheKey] = parsed;
        return parsed;
    }
}
