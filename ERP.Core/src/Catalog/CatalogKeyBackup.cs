/*
 * Exports and restores the catalog signing key as a password-encrypted PKCS#8 PEM, and accepts
 * only P-256 keys in both directions. Export checks the password length and the curve before
 * writing the PEM with AES-256-CBC and SHA-256 at 600000 iterations. Import decrypts into a fresh
 * ECDsa and runs the same curve check. If either step fails, it disposes that object and reports
 * the failure as an ArgumentException.
 */
using System.Globalization;
using System.Security.Cryptography;

namespace ERP.Core.Catalog;

/// <summary>Katalog imza anahtarinin parolayla sifrelenmis PKCS#8 PEM yedegi.</summary>
public static class CatalogKeyBackup
{
    public const int Iterasyon = 600000;
    public const int EnKisaParola = 12;
    private const string P256Oid = "1.2.840.10045.3.1.7";

    public static string Export(ECDsa key, ReadOnlySpan<char> parola)
    {
        ArgumentNullException.ThrowIfNull(key);
        if (parola.Length < EnKisaParola)
            throw new ArgumentException(string.Create(CultureInfo.InvariantCulture, $"Parola en az {EnKisaParola} karakter olmali."), nameof(parola));
        P256Olmali(key);
        // The encryption algorithm, hash and iteration count are written into the PEM itself, so
        // Import needs only the password.
        return key.ExportEncryptedPkcs8PrivateKeyPem(parola,
            new PbeParameters(PbeEncryptionAlgorithm.Aes256Cbc, HashAlgorithmName.SHA256, Iterasyon));
    }

    public static ECDsa Import(string pem, ReadOnlySpan<char> parola)
    {
        ArgumentNullException.ThrowIfNull(pem);
        var ecdsa = ECDsa.Create();
        try
        {
            ecdsa.ImportFromEncryptedPem(pem.AsSpan(), parola);
            P256Olmali(ecdsa);
            return ecdsa;
        }
        catch (Exception e) when (e is CryptographicException or ArgumentException)
        {
            ecdsa.Dispose();
            // The curve check's error (ParamName "key") is passed through as is, so a non-P-256
            // key is told apart from a wrong password or damaged file, which are wrapped with the
            // cause kept as the inner exception.
            throw e is ArgumentException { ParamName: "key" } keyError
                ? keyError
                : new ArgumentException("Parola yanlis ya da yedek dosyasi bozuk/sifreli bir PKCS#8 anahtari degil.", e);
        }
    }

    private static void P256Olmali(ECDsa key)
    {
        // Only the public parameters are needed to read the curve OID. Both the 256-bit size and
        // the OID must match.
        var curve = key.ExportParameters(false).Curve;
        if (key.KeySize != 256 || curve.Oid?.Value != P256Oid)
            throw new ArgumentException("Anahtar P-256 (nistP256) degil; katalog/guncelleme imzasi yalniz P-256 kullanir.", nameof(key));
    }
}
