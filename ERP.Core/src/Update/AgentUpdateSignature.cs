using System.Security.Cryptography;
using System.Text;

namespace ERP.Core.Update;

/// <summary>
/// Agent guncelleme manifesti imzalama/dogrulama.
///
/// Imza <c>ECDsa P-256</c> + <c>SHA-256</c>: imza payload'u surum + SHA-256'yi baglar, boylece manifestteki
/// surum/SHA imza gecersizlesmeden degistirilemez. Payload imzalayan ve dogrulayan tarafta tamamen ayni formatta
/// uretilmelidir (bkz. <see cref="Payload"/>).
///
/// Imzalama <see cref="Sign"/> ile, dogrulama <see cref="Verify"/> ile yapilir.
/// </summary>
public static class AgentUpdateSignature
{
    /// <summary>Imzalanan payload'un alan etiketi — surum/SHA'nin baskasina kastedilemesin diye.</summary>
    private const string Domain = "erp-agent-update/v1";

    /// <summary>P-256 curve OID — SPKI anahtarinin gercekten bu egride oldugunu dogrulamak icin.</summary>
    private const string P256Oid = "1.2.840.10045.3.1.7";

    /// <summary>Imzalanacak/dogrulanacak byte dizisi: <c>erp-agent-update/v1\nsurum\nSHA256-BUYUK</c>, UTF-8.</summary>
    public static byte[] Payload(string version, string sha256)
    {
        ArgumentNullException.ThrowIfNull(version);
        ArgumentNullException.ThrowIfNull(sha256);
        // Version and hash are trimmed and the hash is upper-cased before signing, so " 1.2 " with
        // "ab12" signs the same bytes as "1.2" with "AB12"; the signer and the verifier must both
        // go through this method.
        return Encoding.UTF8.GetBytes($"{Domain}\n{version.Trim()}\n{sha256.Trim().ToUpperInvariant()}");
    }

    /// <summary>Payload'u verilen anahtarla imzalar; imzayi Base64 doner.</summary>
    public static string Sign(string version, string sha256, ECDsa key)
    {
        ArgumentNullException.ThrowIfNull(key);
        return Convert.ToBase64String(key.SignData(Payload(version, sha256), HashAlgorithmName.SHA256));
    }

    /// <summary>
    /// Guvenilir anahtar listesini (anahtar kimligi -> SPKI base64) dogrular ve parse eder. Gecersiz girdi
    /// (bozuk base64/SPKI, P-256 olmayan anahtar, tekrarlanan kimlik) sessizce yutulmaz; acik bir
    /// <see cref="ArgumentException"/> firlatilir. Bos degerler atlanir. Anahtar kimlikleri buyuk/kucuk harf
    /// duyarsizdir.
    /// </summary>
    public static IReadOnlyDictionary<string, byte[]> ParseTrustedKeys(IReadOnlyDictionary<string, string> trustedKeys)
    {
        ArgumentNullException.ThrowIfNull(trustedKeys);
        var output = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        foreach (var (rawId, rawValue) in trustedKeys)
        {
            // Keys whose value is blank are dropped without error, so Verify later treats that id
            // as unknown.
            if (string.IsNullOrWhiteSpace(rawValue)) continue; // bos deger atlanir
            // The dictionary compares ids ignoring case, so "Prod" and "PROD" count as a duplicate
            // and throw rather than one silently replacing the other.
            if (output.ContainsKey(rawId))
                throw new ArgumentException(
                    $"Guncelleme anahtari '{rawId}' birden fazla verildi (kimlikler buyuk/kucuk harf duyarsiz).",
                    nameof(trustedKeys));
            try
            {
                var spki = Convert.FromBase64String(rawValue.Trim());
                using var ecdsa = ECDsa.Create();
                // SPKI'nin gercekten P-256 (nistP256) oldugunu curve OID'sinden dogrula — KeySize==256 tek basina
                // yetmez; diger 256-bit egriler (brainpoolP256r1 gibi) de ayni keySize'u tasir.
                ecdsa.ImportSubjectPublicKeyInfo(spki, out _);
                // KeySize alone is not enough, because other 256-bit curves report 256 too; the
                // curve OID must equal the P-256 OID exactly.
                if (ecdsa.KeySize != 256 || !string.Equals(ecdsa.ExportParameters(false).Curve.Oid?.Value, P256Oid, StringComparison.Ordinal))
                    throw new ArgumentException(
                        $"Guncelleme anahtari '{rawId}' P-256 (nistP256) degil.",
                        nameof(trustedKeys));
                output[rawId] = spki;
            }
            catch (Exception ex) when (ex is FormatException or CryptographicException)
            {
                // Bad Base64 and SPKI bytes that cannot be imported are both reported as one
                // ArgumentException, with the original exception kept as the inner one.
                throw new ArgumentException(
                    $"Guncelleme anahtari '{rawId}' gecersiz (base64 SPKI bekleniyor).",
                    nameof(trustedKeys),
                    ex);
            }
        }
        return output;
    }

    /// <summary>
    /// Imzanin, <paramref name="keyId"/> icin kayitli guvenilir P-256 public key ile dogrulandigini denetler.
    /// <paramref name="trustedKeys"/> icin <see cref="ParseTrustedKeys"/> ile dogrulanmis anahtarlar beklenir.
    /// Kimlik bos/bilinmiyor ya da imza bos/bozuk oldugunda <c>false</c> doner.
    /// </summary>
    public static bool Verify(IReadOnlyDictionary<string, byte[]> trustedKeys, string? keyId, string version, string sha256, string? signature)
    {
        ArgumentNullException.ThrowIfNull(trustedKeys);
        if (string.IsNullOrEmpty(keyId) || string.IsNullOrEmpty(signature)) return false;
        // Lookup follows the comparer of the dictionary passed in; only dictionaries built by
        // ParseTrustedKeys are case-insensitive.
        if (!trustedKeys.TryGetValue(keyId, out var spki)) return false; // bilinmeyen kimlik => reddet
        byte[] sig;
        try { sig = Convert.FromBase64String(signature); }
        catch (FormatException) { return false; }
        using var ecdsa = ECDsa.Create();
        // Assumes the SPKI has already passed ParseTrustedKeys; raw bytes that were not checked
        // there may throw here instead of returning false.
        ecdsa.ImportSubjectPublicKeyInfo(spki, out _);
        // An empty Base64 string decodes to zero bytes; the length check rejects it before
        // VerifyData is reached, so an empty signature is always false.
        return sig.Length > 0 && ecdsa.VerifyData(Payload(version, sha256), sig, HashAlgorithmName.SHA256);
    }
}
