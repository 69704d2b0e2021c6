using System.Data.SqlClient;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Tests;

/// <summary>
/// The start with the update arguments; a fourth argument "beta" arms the names rule and
/// marks the installation beta, as App's startup handler does: every database it opens is then
/// the _Beta shadow, and updates come from the prerelease ring.
/// </summary>
public class StartTests
{
    [Fact]
    public void ABetaStartOpensOnlyTheBetaShadowOfEachDatabase()
    {
        const string production = "Data Source=localhost;Initial Catalog=Stock;Integrated Security=True";
        Assert.Equal(production, BetaInstallation.ConnectionStringToOpen(production));

        BetaInstallation.EnableNamesRule();
        ApplicationUpdatesStringsManager.MarkAsBeta();
        BetaInstallation.MarkAsBeta();

        var opened = new SqlConnectionStringBuilder(BetaInstallation.ConnectionStringToOpen(production));
        Assert.Equal("Stock_Beta", opened.InitialCatalog);
        Assert.Equal("Stock_Beta", BetaInstallation.CatalogToOpen("Stock_Beta"));
        Assert.Equal(ApplicationUpdatesStringsManager.PrereleaseRing, ApplicationUpdatesStringsManager.Ring);
        // A beta connection naming no database would land on the login's default one.
        Assert.Throws<InvalidOperationException>(() =>
            BetaInstallation.ConnectionStringToOpen("Data Source=localhost;Integrated Security=True"));
    }
}
