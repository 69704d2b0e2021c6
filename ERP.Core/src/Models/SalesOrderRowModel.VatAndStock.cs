/*
 * Adds read-only computed properties to a sales order row model for VAT, invoice totals, stock
 * held in deposits, CONAI pricing and formatted order and production dates. Each getter that
 * queries the database opens its own ErpDatabaseContainer on the selected connection string and
 * disposes it before returning. No state is kept between calls, so every read queries the database
 * again. The four stock getters share one path: load the row's order with its production order
 * rows. If the order is locked, count only pallets tied to the production row with the same row
 * number; otherwise count every in-stock pallet of the product.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    public partial class SalesOrderRowModel : BaseModel<SalesOrderRow, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Read from application settings on every access; the model keeps no copy.
        /// </summary>
        public string ConaiMeasureUnit
        {
            get
            {
                return AppSettings.GetValue("DepositInformations.ConaiMeasureUnit");
            }
        }

        /// <summary>
        /// Week number computed from the row's shipping date by Utility.GetWeekFromDatetime.
        /// </summary>
        public int WeekFromShippingDate
        {
            get
            {
                return Utility.GetWeekFromDatetime(Entity.ShippingDate);
            }
        }

        /// <summary>
        /// Looked up by VatId on each access, so repeated reads repeat the query; the returned
        /// entity belongs to a context that is disposed as the getter returns.
        /// </summary>
        public Vat Vat
        {
            get
            {
                using var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                return db.Vats.FirstOrDefault(x => x.Id == Entity.VatId);
            }
        }

        /// <summary>
        /// VAT is charged on the row amount plus the CONAI amount, using the percentage of the VAT
        /// record referenced by VatId.
        /// </summary>
        public decimal VatAmount
        {
            get
            {
                using var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                decimal vatAmount = 0;
                Vat vat = db.Vats.Where(x => x.Id == Entity.VatId).AsNoTracking().FirstOrDefault();
                // A row whose VatId matches no record gets a VAT amount of 0 rather than an error.
                if (vat is not null)
                {
                    var vatBasis = Amount + ConaiAmount;
                    // Divides before multiplying: Amount 200 plus ConaiAmount 50 gives a basis of
                    // 250, and at 22 percent that is 250 / 100 = 2.5, times 22 = 55.
                    vatAmount = (vatBasis / 100) * vat.Percentage;
                }
                return vatAmount;
            }
        }

        /// <summary>
        /// With the figures above this is 200 + 50 + 55 = 305; each read queries the VAT table
        /// again through VatAmount.
        /// </summary>
        public decimal InvoiceAmount
        {
            get
            {
                return Amount + ConaiAmount + VatAmount;
            }
        }

        /// <summary>
        /// Sums the quantities of pallets of this product stored in deposits whose type id equals
        /// the configured internal deposit type.
        /// </summary>
        public decimal InternalDepositsStock
        {
            get
            {
                using var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                // ProductionOrderRows comes only from the Include below, so nothing else on the
                // order is loaded on demand.
                db.Configuration.LazyLoadingEnabled = false;
                var depositInternalTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositTypes:Internal");

                // When no order has the row's SalesOrderId this getter returns 0, while the other
                // stock getters use First and throw InvalidOperationException.
                var order = db.Orders.Include(nameof(Order.ProductionOrderRows)).Where(x => x.Id == Entity.SalesOrderId).FirstOrDefault();

                if (order is not null)
                {
                    // On a locked order, stock is tied to the production row; without a matching
                    // production row the result is 0, not the product's total stock.
                    if (order.IsLocked)
                    {
                        // The production row is matched by the sales row's RowNumber, and rows
                        // flagged as deleted are skipped.
                        var productionOrderRow = order.ProductionOrderRows.Where(x => x.RowNumber == Entity.RowNumber && !x.IsDeleted).FirstOrDefault();
                        if (productionOrderRow is not null)
                        {
                            var firstProductionOrderRow = order.ProductionOrderRows.Where(x => x.JobNumber == productionOrderRow.JobNumber).OrderBy(x => x.RowNumber).FirstOrDefault();
                            if (firstProductionOrderRow is not null)
                            {
                                // A pallet counts as in stock when it has an inbound transaction
                                // row, has no outbound one, is neither downloaded nor deleted,
                                // sits in a deposit of the requested type and belongs to the
                                // matched production row.
                                var pQuantities = db.Pallets.Include(nameof(Pallet.DepositLocation)).Include($"{nameof(Pallet.DepositLocation)}.{nameof(DepositLocation.Deposit)}")
                                    .Where(x => x.ProductId == Entity.ProductId && x.InboundProductTransactionRowId != null && x.OutboundProductTransactionRowId == null && !x.HasBeenDownloaded
                                    && !x.IsDeleted && x.DepositLocation.Deposit.DepositTypeId == depositInternalTypeId && x.ProductionOrderRowId == productionOrderRow.Id).Select(x => x.Quantity).ToList();

                                // Quantities are loaded into a list first and summed in memory.
                                return pQuantities.Count > 0 ? pQuantities.Sum() : 0;
                            }
                        }

                        return 0;
                    }

                    // On an unlocked order, every in-stock pallet of the product in an internal
                    // deposit counts, whichever order produced it.
                    var pQuantitiesWithoutProductionOrderRow = db.Pallets.Include(nameof(Pallet.DepositLocation)).Include($"{nameof(Pallet.DepositLocation)}.{nameof(DepositLocation.Deposit)}")
                        .Where(x => x.ProductId == Entity.ProductId && x.InboundProductTransactionRowId != null && x.OutboundProductTransactionRowId == null && !x.HasBeenDownloaded
                        && !x.IsDeleted && x.DepositLocation.Deposit.DepositTypeId == depositInternalTypeId).Select(x => x.Quantity).ToList();

                    return pQuantitiesWithoutProductionOrderRow.Count > 0 ? pQuantitiesWithoutProductionOrderRow.Sum() : 0;
                }

                return 0;
            }
        }

        /// <summary>
        /// Same steps as InternalDepositsStock, filtered on the configured external deposit type
        /// id; here the sum is run by the database.
        /// </summary>
        public decimal ExternalDepositsStock
        {
            get
            {
                using var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                db.Configuration.LazyLoadingEnabled = false;
                var depositExternalTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositTypes:Extern");

                // First throws InvalidOperationException if the order does not exist.
                var order = db.Orders.Include(nameof(Order.ProductionOrderRows)).Where(x => x.Id == Entity.SalesOrderId).First();

                if (order.IsLocked)
                {
                    var productionOrderRow = order.ProductionOrderRows.Where(x => x.RowNumber == Entity.RowNumber && !x.IsDeleted).FirstOrDefault();
                    if (productionOrderRow is not null)
                    {
                        var firstProductionOrderRow = order.ProductionOrderRows.Where(x => x.JobNumber == productionOrderRow.JobNumber).OrderBy(x => x.RowNumber).FirstOrDefault();
                        if (firstProductionOrderRow is not null)
                        {
                            var pQuantities = db.Pallets.Include(nameof(Pallet.DepositLocation)).Include($"{nameof(Pallet.DepositLocation)}.{nameof(DepositLocation.Deposit)}")
                            .Where(x => x.ProductId == Entity.ProductId && x.InboundProductTransactionRowId != null && x.OutboundProductTransactionRowId == null && !x.HasBeenDownloaded
                            && !x.IsDeleted && x.DepositLocation.Deposit.DepositTypeId == depositExternalTypeId && x.ProductionOrderRowId == productionOrderRow.Id).Select(x => x.Quantity);

                            // Any is checked before Sum because a database Sum over no rows
                            // returns null, which cannot be read as a non-nullable decimal; the
                            // check costs a second query.
                            return pQuantities.Any() ? pQuantities.Sum() : 0;
                        }
                    }

                    return 0;
                }

                var externalQuantities = db.Pallets.Include(nameof(Pallet.DepositLocation)).Include($"{nameof(Pallet.DepositLocation)}.{nameof(DepositLocation.Deposit)}")
                    .Where(x => x.ProductId == Entity.ProductId && x.InboundProductTransactionRowId != null && x.OutboundProductTransactionRowId == null && !x.HasBeenDownloaded
                    && !x.IsDeleted && x.DepositLocation.Deposit.DepositTypeId == depositExternalTypeId).Select(x => x.Quantity);

                return externalQuantities.Any() ? externalQuantities.Sum() : 0;
            }
        }

        /// <summary>
        /// Same steps as ExternalDepositsStock, but the type id comes from the Quality setting,
        /// even though the local variable keeps the depositExternalTypeId name.
        /// </summary>
        public decimal QualityDepositsStock
        {
            get
            {
                using var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                db.Configuration.LazyLoadingEnabled = false;
                var depositExternalTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositTypes:Quality");

                var order = db.Orders.Include(nameof(Order.ProductionOrderRows)).Where(x => x.Id == Entity.SalesOrderId).First();

                if (order.IsLocked)
                {
                    var productionOrderRow = order.ProductionOrderRows.Where(x => x.RowNumber == Entity.RowNumber && !x.IsDeleted).FirstOrDefault();
                    if (productionOrderRow is not null)
                    {
                        var firstProductionOrderRow = order.ProductionOrderRows.Where(x => x.JobNumber == productionOrderRow.JobNumber).OrderBy(x => x.RowNumber).FirstOrDefault();
                        if (firstProductionOrderRow is not null)
                        {
                            var pQuantities = db.Pallets.Include(nameof(Pallet.DepositLocation)).Include($"{nameof(Pallet.DepositLocation)}.{nameof(DepositLocation.Deposit)}")
                            .Where(x => x.ProductId == Entity.ProductId && x.InboundProductTransactionRowId != null && x.OutboundProductTransactionRowId == null && !x.HasBeenDownloaded
                            && !x.IsDeleted && x.DepositLocation.Deposit.DepositTypeId == depositExternalTypeId && x.ProductionOrderRowId == productionOrderRow.Id).Select(x => x.Quantity);

                            return pQuantities.Any() ? pQuantities.Sum() : 0;
                        }
                    }

                    return 0;
                }

                var externalQuantities = db.Pallets.Include(nameof(Pallet.DepositLocation)).Include($"{nameof(Pallet.DepositLocation)}.{nameof(DepositLocation.Deposit)}")
                    .Where(x => x.ProductId == Entity.ProductId && x.InboundProductTransactionRowId != null && x.OutboundProductTransactionRowId == null && !x.HasBeenDownloaded
                    && !x.IsDeleted && x.DepositLocation.Deposit.DepositTypeId == depositExternalTypeId).Select(x => x.Quantity);

                return externalQuantities.Any() ? externalQuantities.Sum() : 0;
            }
        }

        /// <summary>
        /// Same branching as the deposit-specific getters without a deposit type filter, so the
        /// total covers pallets in deposits of every type.
        /// </summary>
        public decimal StockQuantity
        {
            get
            {
                using var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                db.Configuration.LazyLoadingEnabled = false;

                var order = db.Orders.Include(nameof(Order.ProductionOrderRows)).Where(x => x.Id == Entity.SalesOrderId).First();

                if (order.IsLocked)
                {
                    var productionOrderRow = order.ProductionOrderRows.Where(x => x.RowNumber == Entity.RowNumber && !x.IsDeleted).FirstOrDefault();
                    if (productionOrderRow is not null)
                    {
                        var firstProductionOrderRow = order.ProductionOrderRows.Where(x => x.JobNumber == productionOrderRow.JobNumber).OrderBy(x => x.RowNumber).FirstOrDefault();
                        if (firstProductionOrderRow is not null)
                        {
                            var pQuantities = db.Pallets.Include(nameof(Pallet.DepositLocation)).Include($"{nameof(Pallet.DepositLocation)}.{nameof(DepositLocation.Deposit)}")
                            .Where(x => x.ProductId == Entity.ProductId && x.InboundProductTransactionRowId != null && x.OutboundProductTransactionRowId == null && !x.HasBeenDownloaded
                            && !x.IsDeleted && x.ProductionOrderRowId == productionOrderRow.Id).Select(x => x.Quantity);

                            return pQuantities.Any() ? pQuantities.Sum() : 0;
                        }
                    }

                    return 0;
                }

                var quantities = db.Pallets.Include(nameof(Pallet.DepositLocation)).Include($"{nameof(Pallet.DepositLocation)}.{nameof(DepositLocation.Deposit)}")
                    .Where(x => x.ProductId == Entity.ProductId && x.InboundProductTransactionRowId != null && x.OutboundProductTransactionRowId == null && !x.HasBeenDownloaded
                    && !x.IsDeleted).Select(x => x.Quantity);

                return quantities.Any() ? quantities.Sum() : 0;
            }
        }

        /// <summary>
        /// Empty when the Order navigation is null on the entity; nothing is queried here.
        /// </summary>
        public string OrderDocumentNumber
        {
            get
            {
                if (Entity.Order is not null)
                {
                    return Entity.Order.DocumentNumber;
                }

                return string.Empty;
            }
        }

        public string OrderDocumentDate
        {
            get
            {
                if (Entity.Order is not null)
                {
                    // In a custom format string "/" is replaced by the current culture's date
                    // separator, so the output can vary by culture.
                    return Entity.Order.Date.ToString("dd/MM/yyyy");
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Day-level end date taken from the linked production row model, or empty when that model
        /// has no ProductionEnd.
        /// </summary>
        public string ProductionEndDate
        {
            get
            {
                if (ProductionOrderRowModel.ProductionEnd.HasValue)
                {
                    return ProductionOrderRowModel.ProductionEnd.Value.ToString("dd/MM/yyyy");
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Reads ProductionDate from the production row entity, not ProductionEnd, in the general
        /// "G" format (culture short date plus long time); empty when no production row model is
        /// linked.
        /// </summary>
        public string FullProductionEndDate
        {
            get
            {
                if (ProductionOrderRowModel != null)
                {
                    return ProductionOrderRowModel.Entity.ProductionDate.ToString("G");
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Start timestamp in the same "G" format, empty when ProductionStart has no value.
        /// </summary>
        public string FullProductionStartDate
        {
            get
            {
                if (ProductionOrderRowModel.ProductionStart.HasValue)
                {
                    return ProductionOrderRowModel.ProductionStart.Value.ToString("G");
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Passes through the production row model's Output, giving null when it has none.
        /// </summary>
        public int? Output
        {
            get
            {
                var output = ProductionOrderRowModel.Output;
                if (output.HasValue)
                {
                    output = ProductionOrderRowModel.Output;
                    return output.Value;
                }

                output = null;
                return output;
            }
        }

        /// <summary>
        /// Joins product code and first customer reference, for example code P100 and reference R7
        /// give "P100 - R7"; empty when the Product navigation is null.
        /// </summary>
        public string ReportProductFullName
        {
            get
            {
                if (Entity.Product is not null)
                {
                    var productModel = new ProductModel(Entity.Product);
                    return Entity.Product.Code + " - " + productModel.FirstCustomerReference;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// CONAI price per unit for the row's product, taken from the price list of the product's
        /// CONAI codification.
        /// </summary>
        public decimal ConaiPrice
        {
            get
            {
                using var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                // First throws InvalidOperationException if the row's ProductId matches no
                // product.
                var product = db.Products.Where(x => x.Id == Entity.ProductId).AsNoTracking().First();
                var conaiQuantity = product.ConaiWeight.GetValueOrDefault() * DivideQuantity;
                // Picks the most recent non-deleted price dated on or before the shipping date:
                // with prices dated on days 1, 10 and 20 and shipping on day 15, the day 10 price
                // is returned; 0 when none qualifies. All matching prices are loaded before the
                // last one is taken.
                return db.ConaiCodificationPrices.Where(x => !x.IsDeleted && x.ConaiCodificationId == product.ConaiId && x.Date <= Entity.ShippingDate).OrderBy(x => x.Date).ToList().LastOrDefault()?.Price ?? 0;
            }
        }
    }
}
