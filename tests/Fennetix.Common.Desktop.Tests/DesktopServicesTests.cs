/*
 * Tests the desktop services: settings are written to the config file and read back from it, and
 * the ERP and plain AES helpers encrypt and decrypt strings.
 */
using Fennetix.Common.Desktop;
using Fennetix.Common.Desktop.Criptography;
using System.Security.Cryptography;
using System.Xml.Linq;

namespace Fennetix.Common.Desktop.Tests;

public class DesktopServicesTests
{
    /// <summary>
    /// Returns the value of the add element with the given key under appSettings, or null when the
    /// section, element or attribute is missing.
    /// </summary>
    private static string StoredValue(string key)
    {
        // Read from the file itself, not from the cached configuration.
        var file = XDocument.Load(AppSettingsService.Config.FilePath);
        return file.Root.Element("appSettings")?.Elements("add")
            .FirstOrDefault(e => (string)e.Attribute("key") == key)?.Attribute("value")?.Value;
    }

    [Fact]
    public void AppSettingsAreWrittenToAndReadFromTheConfigFile()
    {
        var settings = new AppSettingsService();
        // A fresh GUID suffix keeps the key unique, so it starts absent and cannot clash with
        // other runs or real settings.
        string key = "sales_anchoimpresion_" + Guid.NewGuid().ToString("N");

        Assert.False(settings.Contains(key));
        settings.SetValue(key, 45);
        Assert.Equal("45", StoredValue(key));
        Assert.True(settings.Contains(key));
        Assert.Equal(45, settings.GetValue<int>(key));

        settings.SetValue(key, 60);
        Assert.Equal("60", StoredValue(key));
        // A new service instance also reads 60, so the change is not held only in the first
        // instance.
        Assert.Equal(60, new AppSettingsService().GetValue<int>(key));

        settings.Remove(key);
        Assert.Null(StoredValue(key));
        Assert.False(settings.Contains(key));
    }

    [Fact]
    public void ErpValuesRoundTripThroughAes()
    {
        const string secret = "Server=erp;Password=clave segura ñ";

        string first = CriptoERPUtil.ERPEncrypt(secret);
        string second = CriptoERPUtil.ERPEncrypt(secret);

        Assert.NotEqual(secret, first);
        // Two encryptions of the same text give different output, yet both decrypt back to the
        // original.
        Assert.NotEqual(first, second);
        Assert.Equal(secret, CriptoERPUtil.ERPDecrypt(first));
        Assert.Equal(secret, CriptoERPUtil.ERPDecrypt(second));
    }

    [Fact]
    public void DecryptingWithAnotherKeyFailsOnThePadding()
    {
        const string secret = "licencia-0042";
        byte[] key = Enumerable.Range(1, 32).Select(i => (byte)i).ToArray();
        byte[] otherKey = Enumerable.Range(2, 32).Select(i => (byte)i).ToArray();
        byte[] iv = new byte[16];
        byte[] encrypted = CriptoUtil.EncryptAES(secret, key, iv);

        Assert.Equal(secret, CriptoUtil.DecryptAES(encrypted, key, iv));
        // Both calls use the same iv, so only the key differs; the wrong key leads to bad padding
        // and a CryptographicException, not garbled text.
        Assert.Throws<CryptographicException>(() => CriptoUtil.DecryptAES(encrypted, otherKey, iv));
    }
}
