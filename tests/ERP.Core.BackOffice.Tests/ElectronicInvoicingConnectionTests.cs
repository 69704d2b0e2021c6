/*
 * Checks how GetElectronicInvoicingConnectionForInvoice picks one of the stored provider
 * connections, passed in as serialized JSON, from the company's provider switches and the module
 * asking. SwitchProviders saves both switches in one unit of work, and Chosen reads with another,
 * so the choice reflects stored values. With both switches on, invoicing takes its own provider
 * and other modules take the documents provider. Invoicing falls back to the documents provider
 * when its own switch is off, and other modules get nothing when that provider is switched off.
 */
using ERP.Constants;
using Fennetix.Common.Serialization;

namespace ERP.Core.BackOffice.Tests
{
    /// <summary>
    /// Which technology provider's connection a module takes, from the stored connections and the
    /// company's switches for each provider.
    /// </summary>
    [Collection("PostgreSql")]
    public class ElectronicInvoicingConnectionTests
    {
        /// <summary>
        /// Each connection's URL is only a label naming its provider, so the chosen connection can
        /// be recognized by it.
        /// </summary>
        private static readonly string Connections = JsonSerialization.Serialize(new List<ElectronicInvoicingConnection>
        {
            new ElectronicInvoicingConnection { TypePT = TipoProveedorPT.Ekomercio, UrlWebService = "ekomercio" },
            new ElectronicInvoicingConnection { TypePT = TipoProveedorPT.BNetEDocuments, UrlWebService = "edocuments" },
        });

        private readonly PostgreSqlDatabase _db;

        public ElectronicInvoicingConnectionTests(PostgreSqlDatabase db)
        {
            _db = db;
        }

        private void SwitchProviders(bool ekomercio, bool edocuments)
        {
            using var uow = _db.CreateUnitOfWork();
            var settings = new SpecialCompanySettings(uow);
            settings.FacturacionElectronicaEkomercio.Value = ekomercio;
            settings.FacturacionElectronicaEkomercio.Save();
            settings.FacturacionElectronicaFennetixEdocuments.Value = edocuments;
            settings.FacturacionElectronicaFennetixEdocuments.Save();
        }

        private string Chosen(ElectronicModule module)
        {
            using var uow = _db.CreateUnitOfWork();
            // Gives the chosen connection's URL, or null when no connection is chosen.
            return ElectronicInvoicingConnection.GetElectronicInvoicingConnectionForInvoice(uow, Connections, module)?.UrlWebService;
        }

        [Fact]
        public void InvoicingTakesItsOwnProviderWhenSwitchedOnAndEveryOtherModuleTheDocumentsProvider()
        {
            SwitchProviders(ekomercio: true, edocuments: true);

            Assert.Equal("ekomercio", Chosen(ElectronicModule.EInvoice));
            Assert.Equal("edocuments", Chosen(ElectronicModule.EPayRoll));
        }

        [Fact]
        public void InvoicingFallsBackWhenItsProviderIsSwitchedOffAndNoSwitchedOnProviderGivesNone()
        {
            SwitchProviders(ekomercio: false, edocuments: true);
            Assert.Equal("edocuments", Chosen(ElectronicModule.EInvoice));

            SwitchProviders(ekomercio: true, edocuments: false);
            // Other modules take only the documents provider, so switching it off leaves them with
            // none even though Ekomercio is on.
            Assert.Null(Chosen(ElectronicModule.EPayRoll));
        }
    }
}
