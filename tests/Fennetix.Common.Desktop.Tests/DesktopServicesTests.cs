using Fennetix.Common.Desktop;
using Fennetix.Common.Desktop.Criptography;
using System.Security.Cryptography;
using System.Xml.Linq;

namespace Fennetix.Common.Desktop.Tests;

public class DesktopServicesTests
{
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
        string key = "sales_anchoimpresion_" + Guid.NewGuid().ToString("N");

        Assert.False(settings.Contains(key));
        settings.SetValue(key, 45);
        Assert.Equal("45", StoredValue(key));
        Assert.True(settings.Contains(key));
        Assert.Equal(45, settings.GetValue<int>(key));

        settings.SetValue(key, 60);
        Assert.Equal("60", StoredValue(key));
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
        Assert.NotEqual(first, second);
        Assert.Equal(secret, CriptoERPUtil.ERPDecrypt(first));
        Assert.Equal(secret, CriptoERPUtil.ERPDecrypt(second));
    }

    [Fact]
    public void DecryptingWithAnotherPasswordDoesNotGiveTheText()
    {
        const string secret = "licencia-0042";
        string encrypted = CriptoUtil.EncryptAES(secret, "clave correcta");

        string result = null;
        var error = Record.Exception(() => result = CriptoUtil.DecryptAES(encrypted, "clave equivocada"));

        // A wrong key almost always breaks the padding; when it happens not to, the text is garbage.
        Assert.True(error is CryptographicException || result != secret);
    }
}
