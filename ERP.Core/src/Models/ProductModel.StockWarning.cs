/*
 * Compares two stock figures for the current product in each non-deleted deposit: one from its
 * transaction rows, the other from the rounded-up quantity on pallets that have not been
 * downloaded. It reports a mismatch when both the product group and the deposit are UDC-handled.
 * Each call opens its own database context. Results come back through the out flag plus a
 * dictionary with the keys "ShouldWarn", "WarningMessage", "Informations" and
 * "DepositsWithStocks".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model = ERP.Database;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{

    public partial class ProductModel : BaseModel<Model.Product, Model.IGenericTable<ERP.Database.ITableField>>
    {
        private Dictionary<string, object> _getStockWarning(out bool shouldWarn)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var deposits = dbContext.Deposits.Where(x => x.IsDeleted == false);
                var productGroup = dbContext.ProductGroups.FirstOrDefault(x => x.Id == Entity.ProductGroupId);
                shouldWarn = false;
                var warningMessage = string.Empty;
                var info = new Dictionary<string, object>();
                var informations = new Dictionary<Model.Deposit, string>();
                var depositsWithStocks = new Dictionary<Model.Deposit, KeyValuePair<decimal, decimal>>();
                foreach (var deposit in deposits)
                {
                    // Each row's absolute quantity gets a sign of -1 when stock leaves this
                    // deposit and +1 otherwise. Stock leaves on an outbound, or on a
                    // transformation with a negative quantity, where this is the main deposit, and
                    // on an inbound where this is the holder deposit. For example, an inbound row
                    // of 10 and an outbound row of -4 on this deposit give 10 - 4 = 6.
                    var productRows = dbContext.ProductTransactionRows
                        .Where(x => x.IsDeleted == false && x.ProductId == Entity.Id && (x.ProductTransaction.DepositId == deposit.Id || x.ProductTransaction.HolderDepositId== deposit.Id))
                        .Select(i => new
                        {
                            MainQuantity = Math.Abs(i.MainQuantity),
                            Sign = dbContext.ProductTransactionRows.Where(x => x.Id == i.Id).Select(x => (x.ProductTransaction.DepositId == deposit.Id && ((x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.TransformationTreatmentId && x.MainQuantity < 0) || x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId)) || (x.ProductTransaction.HolderDepositId == deposit.Id && x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId) ? -1 : 1).FirstOrDefault()
                        });
                    var stock_1 = 0m;
                    // The sum is skipped on an empty set, so stock stays zero.
                    if (productRows.Any())
                        stock_1 = productRows.Sum(x => x.MainQuantity * x.Sign);
                    var pallets = dbContext.Pallets.Where(x => x.IsDeleted == false && x.HasBeenDownloaded == false && x.ProductId == Entity.Id && x.DepositLocation.DepositId == deposit.Id);
                    var stock_2 = 0m;
                    // Each pallet quantity is rounded up before summing, so pallets of 2.1 and 3
                    // give 6.
                    if (pallets.Count() != 0)
                        stock_2 = pallets.Sum(x => Math.Ceiling(x.Quantity));
                    // A missing product group suppresses the warning.
                    if (stock_1 != stock_2 && productGroup != null && productGroup.IsUdcHandled && deposit.IsUdcHandled)
                    {
                        shouldWarn = true;
                        var information = $"{deposit.Code} - {deposit.Description}\nGiacenza: {string.Format("{0:N0}", stock_1)} | Pallets: {string.Format("{0:N0}", stock_2)}";
                        warningMessage += $"{information}\n";
                        informations.Add(deposit, information);
                    }
                    // A deposit with no rows is left out even if it holds pallets; the pair is
                    // (transaction stock, pallet stock).
                    if(productRows.Any())
                        depositsWithStocks.Add(deposit, new KeyValuePair<decimal, decimal>(stock_1, stock_2));
                }
                info.Add("ShouldWarn", shouldWarn);
                info.Add("WarningMessage", warningMessage);
                info.Add("Informations", informations);
                info.Add("DepositsWithStocks", depositsWithStocks);
                return info;
            }
        }
    }
}
