using ERP.Domain.Services;

namespace ERP.Domain.Tests;

/// <summary>
/// A1: the company code the program starts with comes from the installed licence; with none
/// installed it answers as no licence.
/// </summary>
public class LicenceTests
{
    [Fact]
    public void WithoutAnInstalledLicenceThereIsNoCompanyCode()
    {
        var dataDirectory = Path.Combine(Path.GetTempPath(), "erp-domain-tests-" + Guid.NewGuid().ToString("N"));
        ApplicationUpdatesManager.DataDirectory = dataDirectory;
        try
        {
            Assert.Null(ProductActivator.GetActiveLicenseData<string>("Customer.CompanyCode"));
        }
        finally
        {
            Directory.Delete(dataDirectory, true);
        }
    }
}
