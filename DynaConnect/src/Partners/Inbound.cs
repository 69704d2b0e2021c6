using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using DynaConnect.Components;
using ERP.Database;

// Connectors that bring documents and orders into the ERP from partners.

namespace DynaConnect.Onducart
{
    public static class OnducartManager
    {
        public static bool IsConnected => PartnerSettings.IsOn("OnduCart");

        /// <summary>The partner's delivery notes as unsaved inbound documents; errors go to the callback.</summary>
        public static Task<List<ProductTransaction>> ImportInbounds(int transactionTypeId, Action<string, bool> onError) =>
            PartnerRequests.ImportInbounds("OnduCart", transactionTypeId, error => onError?.Invoke(error, false));
    }
}

namespace DynaConnect.Saica
{
    public static class SaicaManager
    {
        public static bool IsConnected => PartnerSettings.IsOn("Saica");

        /// <summary>The partner's delivery notes as unsaved inbound documents; errors go to the callback.</summary>
        public static Task<List<ProductTransaction>> ImportInbounds(int transactionTypeId, Action<string, bool> onError) =>
            PartnerRequests.ImportInbounds("Saica", transactionTypeId, error => onError?.Invoke(error, false));
    }
}

namespace DynaConnect.DrCorr.Out.Processors.PalletStatus
{
    public static class PalletStatusFunctions
    {
        /// <summary>
        /// The transaction type under which the corrugator's pallets are produced: the one coded
        /// "DynaConnect.DrCorr.ProductionTransactionTypeCode"; 0 when there is none.
        /// </summary>
        public static Task<int> GetProductionTransactionTypeId(ErpDatabaseContainer dbContext) => Task.Run(() =>
        {
            string code = PartnerSettings.Get("DrCorr", "ProductionTransactionTypeCode");
            return dbContext.TransactionTypes.Where(x => x.Code == code && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
        });
    }
}

namespace DynaConnect.DynapackIO
{
    public static class DynapackIOManager
    {
        /// <summary>Delivery notes are registered with the DeCA service ("DynaConnect.JalvovikIO.IsDecaLawEnabled").</summary>
        public static bool IsDecaLawEnabled => JalvovikIO.JalvovikIOManager.IsDecaLawEnabled;
    }
}

namespace DynaConnect.JalvovikIO
{
    public static class JalvovikIOManager
    {
        public static bool IsDecaLawEnabled => PartnerSettings.IsOn("JalvovikIO", "IsDecaLawEnabled");
    }

    /// <summary>The maker's JalvovikIO service ("DynaConnect.JalvovikIO.Url").</summary>
    public static class Api
    {
        internal static readonly JsonClient Client = PartnerRequests.Client("JalvovikIO");

        private class Login
        {
            public string token { get; set; }
        }

        /// <summary>Logs in with the account of the settings; false when refused.</summary>
        public static async Task<bool> Authenticate()
        {
            Client.Token = null;
            var login = await Client.PostAsync<Login>("authentication", new
            {
                username = PartnerSettings.Get("JalvovikIO", "Username"),
                password = PartnerSettings.Get("JalvovikIO", "Password"),
            }).ConfigureAwait(false);
            Client.Token = login?.token;
            return !string.IsNullOrEmpty(Client.Token);
        }
    }
}

namespace DynaConnect.JalvovikIO.Requests.Deca
{
    /// <summary>A delivery note registered with the DeCA service: its data and its PDF.</summary>
    public class DecaLawDocument
    {
        public string hash { get; set; }
        public int productTransactionId { get; set; }
        public string documentNumber { get; set; }
        public DateTime? documentDate { get; set; }
        public DateTime? printedAt { get; set; }
        public string sourceSystem { get; set; }
        public string url { get; set; }
        public DecaLawPdfMeta pdf { get; set; }
        public DecaLawData data { get; set; }
    }

    public class DecaLawPdfMeta
    {
        public string title { get; set; }
        public DateTime? creationDate { get; set; }
        public DateTime? modDate { get; set; }
        public string fileName { get; set; }
        public string content { get; set; }
    }

    public class DecaLawData
    {
        public string carrierName { get; set; }
        public string carrierVatNumber { get; set; }
        public string holderName { get; set; }
        public string holderCode { get; set; }
        public string holderVatNumber { get; set; }
        public string depositDescription { get; set; }
        public string depositAddress { get; set; }
        public string depositCap { get; set; }
        public string depositCityName { get; set; }
        public string depositProvinceCode { get; set; }
        public string destinationName { get; set; }
        public string destinationAddress { get; set; }
        public string destinationLocation { get; set; }
        public string appearanceDescription { get; set; }
        public decimal? grossWeight { get; set; }
        public decimal? netWeight { get; set; }
        public DateTime? transportDateTime { get; set; }
        public string licensePlate { get; set; }
        public string trailerLicensePlate { get; set; }
    }

    /// <summary>The service's verdict: compliant, or the issues it found.</summary>
    public class DecaLawDocumentResult
    {
        public bool isCompliant { get; set; }
        public List<string> issues { get; set; } = new List<string>();
    }

    public static class Helper
    {
        /// <summary>Registers the document with its PDF; null when the service refuses.</summary>
        public static async Task<DecaLawDocumentResult> Create(DecaLawDocument document, string pdfPath)
        {
            if (document.pdf != null && File.Exists(pdfPath))
                document.pdf.content = Convert.ToBase64String(File.ReadAllBytes(pdfPath));
            return await Api.Client.PostAsync<DecaLawDocumentResult>("deca/documents", document).ConfigureAwait(false);
        }
    }
}

namespace DynaConnect.DOLE
{
    /// <summary>One call-off line of the DOLE customer: what to deliver, where and how.</summary>
    public class DOLEItem
    {
        public string CustomerCode { get; set; }
        public string CustomerReference { get; set; }
        public string CallOff { get; set; }
        public string DestinationCode { get; set; }
        public string ProductCustomerReference { get; set; }
        public string Quantity { get; set; }
        public DateTime Date { get; set; }
        public string LicensePlate { get; set; }
        public string DrivingLicense { get; set; }
        public string ConductorName { get; set; }
        public int GeneratedOrderId { get; set; }
        public List<string> Errors { get; set; } = new List<string>();
    }

    /// <summary>The DOLE call-off service ("DynaConnect.DOLE.Url").</summary>
    public static class DOLEManager
    {
        /// <summary>The folder of the error reports ("DynaConnect.DOLE.AttachmentPath").</summary>
        public static string AttachmentPath => PartnerSettings.Get("DOLE", nameof(AttachmentPath));

        /// <summary>The call-off files waiting, each with its lines; null when the service cannot be read.</summary>
        public static Task<List<List<DOLEItem>>> DownloadAndParseOrders() => PartnerRequests.Client("DOLE").GetAsync<List<List<DOLEItem>>>("orders");

        /// <summary>Writes the lines that could not be imported, with their errors, as CSV; gives its path.</summary>
        public static async Task<string> CreateErrorExport(List<DOLEItem> errorItems)
        {
            var csv = new StringBuilder("CustomerCode;CustomerReference;CallOff;DestinationCode;ProductCustomerReference;Quantity;Date;Errors");
            foreach (DOLEItem item in errorItems)
                csv.AppendLine().Append(string.Join(";", item.CustomerCode, item.CustomerReference, item.CallOff, item.DestinationCode,
                    item.ProductCustomerReference, item.Quantity, item.Date.ToString("yyyy-MM-dd"), string.Join(" | ", item.Errors)));

            string folder = string.IsNullOrWhiteSpace(AttachmentPath) ? Path.GetTempPath() : AttachmentPath;
            string path = Path.Combine(folder, $"DOLE_Errors_{DateTime.Now:yyyyMMdd_HHmmss}.csv");
            await File.WriteAllTextAsync(path, csv.ToString()).ConfigureAwait(false);
            return path;
        }
    }
}

namespace DynaConnect.EasyRollsInbound
{
    /// <summary>A paper roll read from the supplier's EasyRolls list.</summary>
    public class EasyRollsPallet
    {
        public string Sscc { get; set; }
        public string Barcode { get; set; }
        public string ExternalReference { get; set; }
        public decimal Quantity { get; set; }
    }

    /// <summary>
    /// The supplier's list of the rolls it delivered (EasyRolls), a CSV file with the columns
    /// SSCC; barcode; reference; paper type; width; weight.
    /// </summary>
    public static class EasyRollsInboundManager
    {
        public static bool CanLoadPallets => PartnerSettings.IsOn("EasyRollsInbound", "IsActive");

        /// <summary>Hands each roll of the paper type and width in the file to <paramref name="onPallet"/>.</summary>
        public static async Task LoadPallets(string paperType, decimal width, string filePath, Action<EasyRollsPallet> onPallet)
        {
            foreach (string line in (await File.ReadAllLinesAsync(filePath).ConfigureAwait(false)).Skip(1))
            {
                string[] cells = line.Split(';', ',').Select(x => x.Trim()).ToArray();
                if (cells.Length < 6 || !decimal.TryParse(cells[4], System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out decimal rollWidth)
                    || !decimal.TryParse(cells[5], System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out decimal weight))
                    continue;
                if ((!string.IsNullOrEmpty(paperType) && !string.Equals(cells[3], paperType, StringComparison.OrdinalIgnoreCase)) || rollWidth != width)
                    continue;

                onPallet(new EasyRollsPallet { Sscc = cells[0], Barcode = cells[1], ExternalReference = cells[2], Quantity = weight });
            }
        }
    }
}
