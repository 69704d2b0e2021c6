using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DynaConnect.Components;
using DynaConnect.Delma.SLO20OCC;
using ERP.Database;
using ERP.Serialization.MelsaNex.ObjectModels;
using ERP.Serialization.MelsaNex.Parsers;
using Microsoft.Data.SqlClient;
using Newtonsoft.Json;

// Connectors to the plant and the warehouses around it: label printers, presses, ink kitchens,
// weighbridges and the outsourced warehouse that ships for the ERP.

namespace DynaConnect.ZEBRA
{
    /// <summary>The label printers' service (ZEBRA), which prints for the listed product groups.</summary>
    public static class BaseHelper
    {
        public static bool IsConnected => PartnerSettings.IsOn("ZEBRA");

        /// <summary>Labels are printed for the product groups of "DynaConnect.ZEBRA.ProductGroupCodes".</summary>
        public static bool CanPrintLabel(string productGroupCode) =>
            !string.IsNullOrWhiteSpace(productGroupCode)
            && (PartnerSettings.Get("ZEBRA", "ProductGroupCodes") ?? string.Empty).Split(',').Select(x => x.Trim()).Contains(productGroupCode.Trim(), StringComparer.OrdinalIgnoreCase);
    }
}

namespace DynaConnect.TALLARIA.Requests
{
    /// <summary>The quality-document service TALLARIA, fed through "TALLARIA#SendQualityDocument".</summary>
    public static class BaseHelper
    {
        public static bool IsActive => PartnerSettings.IsOn("TALLARIA", "IsActive");
    }
}

namespace DynaConnect.DPY.Requests
{
    /// <summary>The quality-document service DPY, fed through "DPY#SendQualityDocument".</summary>
    public static class BaseHelper
    {
        public static bool IsActive => PartnerSettings.IsOn("DPY", "IsActive");
    }
}

namespace DynaConnect.InkMaker
{
    /// <summary>The kinds of records the ink kitchen reads from its IN table.</summary>
    public enum RecordTypes
    {
        SalesOrderRow = 1,
        Products_To_Make = 2,
    }

    /// <summary>
    /// The ink kitchen reads its work from an IN table in its own database
    /// ("DynaConnect.InkMaker.DBConnectionString"): one line per record, with its kind and id.
    /// </summary>
    public static class InkMakerManager
    {
        public static bool IsActive() => PartnerSettings.IsOn("InkMaker", "IsActive");

        public static Task Write_IN_Table(RecordTypes recordType, List<SalesOrderRow> salesOrderRows) =>
            Write_IN_Table(recordType, salesOrderRows.Select(x => x.Id).ToList());

        public static Task Write_IN_Table(RecordTypes recordType, List<int> recordIds) => Task.Run(() =>
        {
            using (var connection = new SqlConnection(PartnerSettings.Get("InkMaker", "DBConnectionString")))
            {
                connection.Open();
                foreach (int recordId in recordIds)
                {
                    using (var command = new SqlCommand("INSERT INTO IN_TABLE (RecordType, RecordId, CreatedAt, IsRead) VALUES (@recordType, @recordId, @createdAt, 0)", connection))
                    {
                        command.Parameters.AddWithValue("@recordType", recordType.ToString());
                        command.Parameters.AddWithValue("@recordId", recordId);
                        command.Parameters.AddWithValue("@createdAt", DateTime.Now);
                        command.ExecuteNonQuery();
                    }
                }
            }
        });
    }
}

namespace DynaConnect.IF_PRESSA
{
    /// <summary>A reading the baling press left in its IF_PRESSA_LETTURA table.</summary>
    public class IF_PRESSA_LETTURA
    {
        public DateTime Timestamp { get; set; }

        /// <summary>The other columns of the reading, by name.</summary>
        public Dictionary<string, object> Values { get; set; } = new Dictionary<string, object>();
    }

    /// <summary>The press settings the ERP writes in the one row of IF_PRESSA_SCRITTURA.</summary>
    public class IF_PRESSA_SCRITTURA
    {
        public int P3_PS_STRETTOIO1 { get; set; }

        public int P3_PS_STRETTOIO2 { get; set; }

        public int P3_LUNGH_BALLA { get; set; }

        public int P3_GIRI_ANNOD { get; set; }
    }

    /// <summary>The baling press's exchange database ("DynaConnect.IF_PRESSA.DBConnectionString").</summary>
    public static class IF_PRESSAManager
    {
        private const string Partner = "IF_PRESSA";

        public static bool IsConnected => PartnerSettings.IsOn(Partner);

        public static string DBConnectionString => PartnerSettings.Get(Partner, nameof(DBConnectionString));

        /// <summary>The product the press makes, its machine and the deposit of the bales.</summary>
        public static string CodArticolo => PartnerSettings.Get(Partner, nameof(CodArticolo));

        public static string CodMacchina => PartnerSettings.Get(Partner, nameof(CodMacchina));

        public static string CodDeposito => PartnerSettings.Get(Partner, nameof(CodDeposito));

        /// <summary>The newest readings between the dates, at most <paramref name="limit"/>.</summary>
        public static Task<List<IF_PRESSA_LETTURA>> GetReadings(DateTime? from, DateTime? to, int limit) => Task.Run(() =>
        {
            var readings = new List<IF_PRESSA_LETTURA>();
            using (var connection = new SqlConnection(DBConnectionString))
            using (var command = new SqlCommand("SELECT TOP (@limit) * FROM IF_PRESSA_LETTURA WHERE Timestamp >= @from AND Timestamp <= @to ORDER BY Timestamp DESC", connection))
            {
                command.Parameters.AddWithValue("@limit", limit);
                command.Parameters.AddWithValue("@from", from ?? DateTime.MinValue.AddYears(1800));
                command.Parameters.AddWithValue("@to", to ?? DateTime.MaxValue);
                connection.Open();
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var reading = new IF_PRESSA_LETTURA();
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            if (string.Equals(reader.GetName(i), nameof(IF_PRESSA_LETTURA.Timestamp), StringComparison.OrdinalIgnoreCase))
                                reading.Timestamp = reader.GetDateTime(i);
                            else
                                reading.Values[reader.GetName(i)] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                        }
                        readings.Add(reading);
                    }
                }
            }
            return readings;
        });

        public static Task<IF_PRESSA_SCRITTURA> GetWritings() => Task.Run(() =>
        {
            using (var connection = new SqlConnection(DBConnectionString))
            using (var command = new SqlCommand("SELECT TOP 1 P3_PS_STRETTOIO1, P3_PS_STRETTOIO2, P3_LUNGH_BALLA, P3_GIRI_ANNOD FROM IF_PRESSA_SCRITTURA", connection))
            {
                connection.Open();
                using (var reader = command.ExecuteReader())
                {
                    if (!reader.Read())
                        return new IF_PRESSA_SCRITTURA();
                    return new IF_PRESSA_SCRITTURA
                    {
                        P3_PS_STRETTOIO1 = Convert.ToInt32(reader.GetValue(0)),
                        P3_PS_STRETTOIO2 = Convert.ToInt32(reader.GetValue(1)),
                        P3_LUNGH_BALLA = Convert.ToInt32(reader.GetValue(2)),
                        P3_GIRI_ANNOD = Convert.ToInt32(reader.GetValue(3)),
                    };
                }
            }
        });

        /// <summary>Writes the settings in the press's row; false when there is no row.</summary>
        public static bool Write(IF_PRESSA_SCRITTURA writing)
        {
            using (var connection = new SqlConnection(DBConnectionString))
            using (var command = new SqlCommand("UPDATE IF_PRESSA_SCRITTURA SET P3_PS_STRETTOIO1 = @s1, P3_PS_STRETTOIO2 = @s2, P3_LUNGH_BALLA = @length, P3_GIRI_ANNOD = @turns", connection))
            {
                command.Parameters.AddWithValue("@s1", writing.P3_PS_STRETTOIO1);
                command.Parameters.AddWithValue("@s2", writing.P3_PS_STRETTOIO2);
                command.Parameters.AddWithValue("@length", writing.P3_LUNGH_BALLA);
                command.Parameters.AddWithValue("@turns", writing.P3_GIRI_ANNOD);
                connection.Open();
                return command.ExecuteNonQuery() > 0;
            }
        }
    }
}

namespace DynaConnect.XPORT
{
    /// <summary>
    /// The weighbridge (XPORT): the DynaConnect service reads the truck's weight for the trip and
    /// keeps it as the trip's gross or tare weight.
    /// </summary>
    public static class XPORTManager
    {
        /// <summary>Queues the weighing; gives the reason it was not queued, or an empty string.</summary>
        public static Task<string> GetTripWeight(int tripId, ErpDatabaseContainer dbContext, bool isGrossWeight) => Task.Run(() =>
        {
            if (!PartnerSettings.IsOn("XPORT"))
                return "XPORT: the connection is not active.";

            DynaConnectivityHelper.Request(dbContext, ERP.Domain.Components.SessionHandler.CurrentSession?.UserId ?? 0, isGrossWeight ? "XPORT#GrossWeight" : "XPORT#TareWeight", tripId);
            return string.Empty;
        });
    }
}

namespace DynaConnect.Delma.SLO20OCC
{
    /// <summary>
    /// A shipment the Delma warehouse made for the ERP: the file it left, the document and the
    /// pallets (SSCC) loaded.
    /// </summary>
    public class DelmaOutbound
    {
        [JsonIgnore]
        public string FilePath { get; set; }

        public ProductTransactionObjectModel Document { get; set; }

        public List<DelmaPallet> Pallets { get; set; } = new List<DelmaPallet>();
    }

    public class DelmaPallet
    {
        public string Sscc { get; set; }

        public decimal Quantity { get; set; }
    }

    /// <summary>The SLO20OCC shipment confirmation of the Delma warehouse.</summary>
    public static class SLO20OCC
    {
        /// <summary>
        /// Puts the shipped pallets on the rows of the document's trip that carry their product.
        /// </summary>
        public static Task AddTripRowPallets(ErpDatabaseContainer dbContext, DelmaOutbound delmaOutbound, ProductTransaction productTransaction) => Task.Run(() =>
        {
            if (productTransaction?.TripId == null)
                return;

            var tripRows = dbContext.TripRows.Where(x => x.TripId == productTransaction.TripId && !x.IsDeleted).ToList();
            foreach (DelmaPallet delmaPallet in delmaOutbound.Pallets)
            {
                var pallet = dbContext.Pallets.FirstOrDefault(x => x.Sscc == delmaPallet.Sscc && !x.IsDeleted);
                var tripRow = tripRows.FirstOrDefault(x => pallet != null && x.ProductId == pallet.ProductId);
                if (tripRow == null)
                    continue;

                dbContext.TripRowPallets.Add(new TripRowPallet { TripRowId = tripRow.Id, PalletId = pallet.Id, Quantity = delmaPallet.Quantity });
            }
            dbContext.SaveChanges();
        });
    }
}

namespace DynaConnect.Delma
{
    /// <summary>
    /// The outsourced Delma warehouse: transfers and trip plannings go to it (queued), and its
    /// shipments come back as files in "DynaConnect.Delma.OutboundFolder".
    /// </summary>
    public static class DelmaManager
    {
        private const string Partner = "Delma";

        public static bool IsConnected => PartnerSettings.IsOn(Partner);

        public static bool CanConnectToDelma() => PartnerSettings.CanConnect(Partner);

        public static Task<string> TrySendTransferToDelma(int productTransactionId) => PartnerRequests.Queue(Partner, "Transfer", productTransactionId);

        public static Task<string> SendTripPlanningToDelma(int tripId) => PartnerRequests.Queue(Partner, "TripPlanning", tripId);

        /// <summary>The deposits Delma holds ("DynaConnect.Delma.DepositCodes").</summary>
        public static List<int> GetDepositIds()
        {
            var codes = (PartnerSettings.Get(Partner, "DepositCodes") ?? string.Empty).Split(',').Select(x => x.Trim()).Where(x => x.Length > 0).ToList();
            using (var dbContext = PartnerRequests.OpenErp())
                return dbContext.Deposits.Where(x => codes.Contains(x.Code) && !x.IsDeleted).Select(x => x.Id).ToList();
        }

        /// <summary>
        /// The shipments waiting in the folder, each as an unsaved outbound document of the type,
        /// with the context it is to be saved in. A file that cannot be read gives no document.
        /// </summary>
        public static Task<List<(ErpDatabaseContainer dbContext, ProductTransaction productTransaction, DelmaOutbound delmaOutbound)>> GetDelmasProductTransactions(int transactionTypeId, CancellationToken cancellationToken) => Task.Run(() =>
        {
            var outbounds = new List<(ErpDatabaseContainer, ProductTransaction, DelmaOutbound)>();
            string folder = PartnerSettings.Get(Partner, "OutboundFolder");
            if (string.IsNullOrWhiteSpace(folder) || !Directory.Exists(folder))
                return outbounds;

            foreach (string file in Directory.GetFiles(folder, "*.json"))
            {
                cancellationToken.ThrowIfCancellationRequested();
                DelmaOutbound delmaOutbound;
                try
                {
                    delmaOutbound = JsonConvert.DeserializeObject<DelmaOutbound>(File.ReadAllText(file));
                }
                catch (JsonException)
                {
                    continue;
                }
                if (delmaOutbound == null)
                    continue;

                delmaOutbound.FilePath = file;
                ProductTransaction productTransaction = ProductTransactionMelsaNexParser.Decode(delmaOutbound.Document);
                if (productTransaction != null)
                {
                    productTransaction.TransactionType = null;
                    productTransaction.TransactionTypeId = transactionTypeId;
                }
                outbounds.Add((PartnerRequests.OpenErp(), productTransaction, delmaOutbound));
            }
            return outbounds;
        }, cancellationToken);

        /// <summary>Moves the imported shipment's file to the "Parsed" folder beside it.</summary>
        public static void MoveFileToParsed(DelmaOutbound delmaOutbound)
        {
            string parsed = Path.Combine(Path.GetDirectoryName(delmaOutbound.FilePath), "Parsed");
            Directory.CreateDirectory(parsed);
            File.Move(delmaOutbound.FilePath, Path.Combine(parsed, Path.GetFileName(delmaOutbound.FilePath)), true);
        }
    }
}
