/*
 * Works out stock report figures for a production order row. These are a unit price chosen by the
 * row's value type, a stock value derived from that price, the stock quantity converted by area or
 * weight, and the quantities produced and shipped. ValueTypePrice stores its result in
 * _valueTypePrice, so a price found once is reused on later reads.
 * StocksReportTotalDepositsStockValue multiplies that price by the row's total deposit stock. The
 * produced and shipping quantities query transaction rows on every read through a short-lived
 * context. They narrow by deposit type, deposit, and management or fiscal mode before summing.
 * _getConfirmationPrice rescales a sales order row price according to that row's measure unit
 * code.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    using ERP.Domain.ComboBoxItems;

    public partial class ProductionOrderRowModel : BaseModel<ProductionOrderRow, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Each branch runs only while _valueTypePrice is null, so any non-null result is reused on
        /// every later read. When the value type matches neither branch, or a branch finds nothing,
        /// whatever is stored is returned, which is null at first.
        /// </summary>
        public decimal? ValueTypePrice
        {
            get
            {
                if (_valueTypePrice == null && ProductionOrderRowsStocksValueTypeId == ValueTypeSalesOrderRowPrice)
                {
                    using (var erpDbContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        SalesOrderRow salesOrderRow = null;
                        // Without a linked order there is no lock state or date to match against.
                        // Null is returned and nothing is stored, so the next read queries again.
                        if (Entity.Order == null)
                        {
                            return null;
                        }

                        // For a locked order the sales row is matched by this row's
                        // ProductionOrderId and the same row number. For an unlocked order it is
                        // the non-deleted row with the highest Id for the same product on an order
                        // dated on or after this order.
                        if (Entity.Order.IsLocked)
                        {
                            salesOrderRow = erpDbContainer.SalesOrderRows.Where(x => !x.IsDeleted &&
                                                                                     x.SalesOrderId == Entity.ProductionOrderId &&
                                                                                     x.RowNumber == Entity.RowNumber).AsNoTracking().FirstOrDefault();

                        }
                        else
                        {
                            salesOrderRow = erpDbContainer.SalesOrderRows.Where(x => !x.IsDeleted &&
                                                                                    x.ProductId == Entity.ProductId &&
                                                                                    x.Order.Date >= Entity.Order.Date).OrderByDescending(x => x.Id).AsNoTracking().FirstOrDefault();
                        }

                        // If no sales row matches, _valueTypePrice stays null and the lookup
                        // repeats on the next read.
                        if (salesOrderRow != null)
                        {
                            using (var salesOrderRowModel = new SalesOrderRowModel(salesOrderRow))
                            {
                                // All non-deleted prices of the sales row are candidates. When
                                // SituationAtDate is set, only prices effective on or before that
                                // day are kept, and both dates are truncated so a price effective
                                // later that same day still counts.
                                var prices = erpDbContainer.SalesOrderRowPrices.Where(x => !x.IsDeleted && x.SalesOrderRowId == salesOrderRow.Id);
                                if (SituationAtDate != null)
                                {
                                    prices = erpDbContainer.SalesOrderRowPrices.Where(x => !x.IsDeleted && x.SalesOrderRowId == salesOrderRow.Id && DbFunctions.TruncateTime(x.EffectiveDate) <= DbFunctions.TruncateTime(SituationAtDate.Value));
                                }

                                // The latest effective price is rescaled through
                                // _getConfirmationPrice. With no price rows, the sales row model's
                                // ConfirmationPrice is used as is.
                                var lastPrice = prices.OrderByDescending(x => x.EffectiveDate).FirstOrDefault();
                                if (lastPrice != null)
                                {
                                    _valueTypePrice = _getConfirmationPrice(salesOrderRow, lastPrice.Price);
                                }
                                else
                                {
                                    _valueTypePrice = salesOrderRowModel.ConfirmationPrice;
                                }
                            }
                        }
                    }
                }
                else if(_valueTypePrice == null && ProductionOrderRowsStocksValueTypeId == ValueTypeAveragePurchasePriceOrLastPurchasePrice)
                {
                    using (var erpDbContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The first non-deleted monthly value for the product that has both a
                        // starting quantity and a starting value acts as opening stock. It is
                        // added to the purchase totals below.
                        var monthlyValue = erpDbContainer.MonthlyValues.Where(x => !x.IsDeleted && x.ProductId == Entity.ProductId && x.StartingLoadQuantity != null && x.StartingLoadValue != null).AsNoTracking().FirstOrDefault();
                        // Only non-deleted inbound transactions of supplier account types that are
                        // not marked not-fiscal feed the average. The includes load each
                        // transaction with its type and both deposits for the filters below and
                        // for the row models built from these rows.
                        var productTransactionRows = erpDbContainer.ProductTransactionRows
                             .Include(nameof(ProductTransactionRow.ProductTransaction))
                             .Include($"{nameof(ProductTransactionRow.ProductTransaction)}.{nameof(ProductTransaction.TransactionType)}")
                             .Include($"{nameof(ProductTransactionRow.ProductTransaction)}.{nameof(ProductTransaction.Deposit)}")
                             .Include($"{nameof(ProductTransactionRow.ProductTransaction)}.{nameof(ProductTransaction.HolderDeposit)}")
                             .Where(x => !x.IsDeleted
                                         && !x.ProductTransaction.IsDeleted
                                         && x.ProductId == Entity.ProductId
                                         && x.ProductTransaction.TransactionType.AccountTypeId == DynaTransactionTypeModel.SupplierAccountTypeId
                                         && x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId
                                         && x.ProductTransaction.TransactionType.IsFiscalId != transactionTypeNotFiscal
                                         );
                        if (SituationAtDate != null)
                        {
                            // A transaction's date is its issue date; the document date is used
                            // only when no issue date exists.
                            productTransactionRows = productTransactionRows.Where(x => x.ProductTransaction.IssueDate != null && x.ProductTransaction.IssueDate <= SituationAtDate ||
                                                                                       x.ProductTransaction.IssueDate == null && x.ProductTransaction.DocumentDate <= SituationAtDate);
                        }

                        // The deposit type and deposit filters apply only when the value is set
                        // and nonzero. A transaction matches when either its holder deposit or its
                        // deposit fits.
                        if (!DepositTypeId.IsNullOrZero())
                        {
                            productTransactionRows = productTransactionRows.Where(x => x.ProductTransaction.HolderDeposit != null && x.ProductTransaction.HolderDeposit.DepositTypeId == DepositTypeId ||
                                                                                   x.ProductTransaction.Deposit != null && x.ProductTransaction.Deposit.DepositTypeId == DepositTypeId);
                        }
                        if (!DepositId.IsNullOrZero())
                        {
                            productTransactionRows = productTransactionRows.Where(x => x.ProductTransaction.HolderDeposit != null && x.ProductTransaction.HolderDepositId == DepositId ||
                                                                                   x.ProductTransaction.Deposit != null && x.ProductTransaction.DepositId == DepositId);
                        }

                        var productTransactionRowModels = new List<ProductTransactionRowModel>();
                        // Enumerating the query runs it. Each row model loads its loaded and
                        // unloaded quantities with the same deposit filters, and the fiscal flag
                        // is the opposite of IsManagement.
                        foreach (var productTransactionRow in productTransactionRows)
                        {
                            var productTransactionRowModel = new ProductTransactionRowModel(productTransactionRow);
                            productTransactionRowModel.LoadLoadedQuantity(ignorePositive: true, isFiscal: !this.IsManagement, depositTypeId: DepositTypeId, depositId: DepositId);
                            productTransactionRowModel.LoadUnloadedQuantity(ignorePositive: true, isFiscal: !IsManagement, depositTypeId: DepositTypeId, depositId: DepositId);
                            productTransactionRowModels.Add(productTransactionRowModel);
                        }

                        // The result is a weighted average: quantity times unit value summed,
                        // divided by the summed quantity. Example: 100 at 2.00 and 50 at 3.00,
                        // plus an opening 50 valued 90, gives 440 / 200 = 2.20.
                        var mainQuantityTotal = 0m;
                        var priceTotal = 0m;
                        if (productTransactionRowModels.Any())
                        {
                            mainQuantityTotal = productTransactionRowModels.Sum(x => x.Entity.InvoiceQuantity.GetValueOrDefault());
                            priceTotal = productTransactionRowModels.Sum(x => x.Entity.InvoiceQuantity.GetValueOrDefault() * x.Entity.InvoiceValuePerUnit.GetValueOrDefault());
                        }
                        if (monthlyValue != null)
                        {
                            mainQuantityTotal += monthlyValue.StartingLoadQuantity;
                            priceTotal += monthlyValue.StartingLoadValue;
                        }

                        // When either total is zero, the product's last purchase cost is used
                        // instead. This covers having no purchases and no opening stock, and it
                        // keeps the division away from a zero quantity.
                        if (mainQuantityTotal != 0 && priceTotal != 0)
                        {
                            _valueTypePrice = priceTotal / mainQuantityTotal;
                        }
                        else
                        {
                            _valueTypePrice = Entity.Product.LastPurchaseCost;
                        }
                    }
                }

                return _valueTypePrice;
            }
        }

        /// <summary>
        /// Uses its own context with lazy loading off. Returns 0 when the product or measure unit
        /// is not found, when the row quantity is zero, or when the unit code is none of those
        /// listed.
        /// </summary>
        private decimal _getConfirmationPrice(SalesOrderRow salesOrderRow, decimal price)
        {
            using (var con = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                con.Configuration.LazyLoadingEnabled = false;
                var product = con.Products.Where(x => x.Id == salesOrderRow.ProductId).FirstOrDefault();
                if (product != null)
                {
                    var measureUnit = con.MeasureUnits.Where(x => x.Id == salesOrderRow.MeasureUnitId).FirstOrDefault();
                    if (measureUnit != null && !new decimal?(salesOrderRow.Quantity).IsNullOrZero())
                    {
                        // When the row's unit is already the product's main unit, no conversion is
                        // needed.
                        if (product.MainMeasureUnitId == salesOrderRow.MeasureUnitId)
                        {
                            return price;
                        }

                        // Count-type codes return the price unchanged. For the area codes, the
                        // quantity is multiplied and then divided back out, so only the factor
                        // from GetM2UnitFromProduct scales the price. Example: price 10 with a
                        // factor of 0.5 gives 5.
                        switch (measureUnit.Code)
                        {
                            case "N":
                            case "NR":
                            case "FG":
                            case "PL":
                            case "PZ":
                                return price;
                            case "M2":
                            case "MQ":
                            case "SQ":
                                return salesOrderRow.Quantity * BomModel.GetM2UnitFromProduct(salesOrderRow.ProductId) * price / salesOrderRow.Quantity;
                            case "KG":

                                // With a BomModel, its ConaiWeight divided by 1000 scales the
                                // price. Without one, the product's own ConaiWeight is tried
                                // first, then its two dimensions and grammage.
                                if(BomModel != null)
                                {
                                    return salesOrderRow.Quantity * BomModel.ConaiWeight / 1000 * price / salesOrderRow.Quantity;
                                }

                                var kgWeight = 0m;
                                if (!product.ConaiWeight.IsNullOrZero())
                                {
                                    kgWeight = product.ConaiWeight.Value / 1000;
                                }
                                else if (!product.Dimension1.IsNullOrZero() &&
                                         !product.Dimension2.IsNullOrZero() &&
                                         !product.Grammage.IsNullOrZero())
                                {
                                    // Dimensions divided by a million give area, then grammage
                                    // divided by 1000 gives weight per piece. Example: 1000 by 700
                                    // with grammage 300 gives 0.7 * 300 / 1000 = 0.21.
                                    kgWeight = product.Dimension1.GetValueOrDefault() * product.Dimension2.GetValueOrDefault() / 1000 / 1000 * product.Grammage.GetValueOrDefault() / 1000;
                                }

                                // kgWeight is already in kilograms when it scales the price. If
                                // neither the weight nor all three sizes are set, kgWeight stays 0
                                // and the result is 0.
                                return salesOrderRow.Quantity * kgWeight * price / salesOrderRow.Quantity;
                        }
                    }
                }

                return 0;
            }
        }

        /// <summary>
        /// Reading this triggers ValueTypePrice and may query the database. When a price exists,
        /// the value is recomputed as price times total deposit stock. When the price is null, the
        /// previously stored value, if any, is returned unchanged.
        /// </summary>
        public decimal? StocksReportTotalDepositsStockValue
        {
            get
            {
                if (ValueTypePrice != null)
                {
                    _stocksReportOnStockValue = ValueTypePrice * StocksReportTotalDepositsStock;
                }

                return _stocksReportOnStockValue;
            }
        }

        /// <summary>
        /// A plain stored value; the setter raises a change notification so bound views refresh.
        /// </summary>
        public decimal? StocksReportTotalDepositsStockDecreased
        {
            get
            {
                return _stocksReportTotalDepositsStockDecreased;
            }
            set
            {
                _stocksReportTotalDepositsStockDecreased = value;
                NotifyPropertyChanged(nameof(StocksReportTotalDepositsStockDecreased));
            }
        }

        /// <summary>
        /// Finished goods use the factor GetM2UnitFromProduct returns for the product. Other
        /// products use Dimension1 times Dimension2 divided by a million, so a missing dimension
        /// yields 0. Example: 10 in stock at 500 by 400 gives 10 * 0.2 = 2.
        /// </summary>
        public decimal MQQuantity
        {
            get
            {
                if (Product.ProductGroup.Material.ProductTypeId == ProductGroupProductTypes.FinishedGood)
                {
                    var quantityMq = BomModel.GetM2UnitFromProduct(Entity.ProductId);
                    return StocksReportTotalDepositsStock * quantityMq;
                }

                return StocksReportTotalDepositsStock * (Product.Dimension1.GetValueOrDefault() * Product.Dimension2.GetValueOrDefault() / (1000 * 1000));
            }
        }

        /// <summary>
        /// Finished goods use ConaiWeight divided by 1000 per unit, and paper rolls return the
        /// stock unchanged. Everything else uses area times grammage divided by 1000. Example: 10
        /// in stock at 1000 by 700 with grammage 300 gives 10 * 0.21 = 2.1.
        /// </summary>
        public decimal KGQuantity
        {
            get
            {
                if (Product.ProductGroup.Material.ProductTypeId == ProductGroupProductTypes.FinishedGood)
                {
                    return StocksReportTotalDepositsStock * (Product.ConaiWeight.GetValueOrDefault() / 1000);
                }
                else if (Product.ProductGroup.Material.ProductTypeId == ProductGroupProductTypes.PaperRoll)
                {
                    return StocksReportTotalDepositsStock;
                }
                else
                {
                    return StocksReportTotalDepositsStock * (Product.Dimension1.GetValueOrDefault() * Product.Dimension2.GetValueOrDefault() / (1000 * 1000) * Product.Grammage.GetValueOrDefault() / 1000);
                }
            }
        }
        /// <summary>
        /// Queried fresh on every read with no stored result. Sums MainQuantity of non-deleted
        /// inbound or transformation rows linked to this row and product, leaving out deposit
        /// account types.
        /// </summary>
        public decimal? AdvancedStocksReportProducedQuantity
        {
            get
            {
                using (var erpDbContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var productTransactionsRows = erpDbContainer.ProductTransactionRows
                    .Include(nameof(ProductTransactionRow.ProductTransaction))
                    .Include($"{nameof(ProductTransactionRow.ProductTransaction)}.{nameof(ProductTransaction.TransactionType)}")
                    .Include($"{nameof(ProductTransactionRow.ProductTransaction)}.{nameof(ProductTransaction.Deposit)}")
                    .Include($"{nameof(ProductTransactionRow.ProductTransaction)}.{nameof(ProductTransaction.HolderDeposit)}")
                    .Where(x => !x.IsDeleted
                            && !x.ProductTransaction.IsDeleted
                            && x.ProductionOrderRowId == Entity.Id
                            && x.ProductId == Entity.ProductId
                            && x.ProductTransaction.TransactionType.AccountTypeId != DynaTransactionTypeModel.DepositAccountTypeId
                            && (x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId || x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.TransformationTreatmentId)
                    );
                    // The same deposit type and deposit filters as the price lookup apply, and
                    // only when nonzero.
                    if (!DepositTypeId.IsNullOrZero())
                    {
                        productTransactionsRows = productTransactionsRows.Where(x => x.ProductTransaction.HolderDeposit != null && x.ProductTransaction.HolderDeposit.DepositTypeId == DepositTypeId ||
                                                                                     x.ProductTransaction.Deposit != null && x.ProductTransaction.Deposit.DepositTypeId == DepositTypeId);
                    }

                    if (!DepositId.IsNullOrZero())
                    {
                        productTransactionsRows = productTransactionsRows.Where(x => x.ProductTransaction.HolderDeposit != null && x.ProductTransaction.HolderDepositId == DepositId ||
                                                                                     x.ProductTransaction.Deposit != null && x.ProductTransaction.DepositId == DepositId);
                    }

                    // IsManagement takes precedence, and the fiscal filter applies only when
                    // IsManagement is false. When neither flag is set, rows of every type are
                    // counted.
                    if (IsManagement)
                    {
                        productTransactionsRows = productTransactionsRows.Where(x=> x.ProductTransaction.TransactionType.IsManagementId != transactionTypeNotManaged);
                    }
                    else if (IsFiscal)
                    {
                        productTransactionsRows = productTransactionsRows.Where(x => x.ProductTransaction.TransactionType.IsFiscalId != transactionTypeNotFiscal);
                    }

                    // The Any check makes an empty match return 0 rather than null.
                    if (productTransactionsRows.Any())
                    {
                        return productTransactionsRows.Sum(x => x.MainQuantity);
                    }
                    return 0;
                }
            }
        }

        /// <summary>
        /// Outbound rows count if they are linked directly to this row. They also count if they
        /// belong to a delivery of a locked sales order whose production order rows include this
        /// row under the same row number. Deposit account types are excluded.
        /// </summary>
        public decimal? AdvancedStocksReportShippingQuantity
        {
            get
            {
                using (var erpDbContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var productTransactionsRows = erpDbContainer.ProductTransactionRows
                    .Include(nameof(ProductTransactionRow.ProductTransaction))
                    .Include($"{nameof(ProductTransactionRow.ProductTransaction)}.{nameof(ProductTransaction.TransactionType)}")
                    .Include($"{nameof(ProductTransactionRow.ProductTransaction)}.{nameof(ProductTransaction.Deposit)}")
                    .Include($"{nameof(ProductTransactionRow.ProductTransaction)}.{nameof(ProductTransaction.HolderDeposit)}")
                    .Where(x => !x.IsDeleted
                            && !x.ProductTransaction.IsDeleted
                            && x.ProductId == Entity.ProductId
                            && (x.ProductionOrderRowId == Entity.Id
                                || (x.DeliveryId != null
                                    && x.Delivery.SalesOrderRow.Order.IsLocked
                                    && x.Delivery.SalesOrderRow.Order.ProductionOrderRows.Any(xx => xx.RowNumber == x.Delivery.SalesOrderRow.RowNumber && xx.Id == Entity.Id)
                                    )
                               )
                            && x.ProductTransaction.TransactionType.AccountTypeId != DynaTransactionTypeModel.DepositAccountTypeId
                            && x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId
                    );
                    // The deposit filters mirror those of the produced quantity, so both figures
                    // describe the same set of deposits.
                    if (!DepositTypeId.IsNullOrZero())
                    {
                        productTransactionsRows = productTransactionsRows.Where(x => x.ProductTransaction.HolderDeposit != null && x.ProductTransaction.HolderDeposit.DepositTypeId == DepositTypeId ||
                                                                                     x.ProductTransaction.Deposit != null && x.ProductTransaction.Deposit.DepositTypeId == DepositTypeId);
                    }

                    if (!DepositId.IsNullOrZero())
                    {
                        productTransactionsRows = productTransactionsRows.Where(x => x.ProductTransaction.HolderDeposit != null && x.ProductTransaction.HolderDepositId == DepositId ||
                                                                                     x.ProductTransaction.Deposit != null && x.ProductTransaction.DepositId == DepositId);
                    }


                    if (IsManagement)
                    {
                        productTransactionsRows = productTransactionsRows.Where(x => x.ProductTransaction.TransactionType.IsManagementId != transactionTypeNotManaged);
                    }
                    else if (IsFiscal)
                    {
                        // In fiscal mode, transactions of not-fiscal types still count when they
                        // carry a nonzero holder deposit.
                        productTransactionsRows = productTransactionsRows.Where(x => x.ProductTransaction.TransactionType.IsFiscalId != transactionTypeNotFiscal || (x.ProductTransaction.TransactionType.IsFiscalId == transactionTypeNotFiscal && x.ProductTransaction.HolderDepositId != null && x.ProductTransaction.HolderDepositId != 0));
                    }

                    if (productTransactionsRows.Any())
                    {
                        // Absolute values make every shipped quantity add positively whatever its
                        // stored sign. Example: rows of -5 and 3 give 8.
                        return productTransactionsRows.Sum(x=> Math.Abs(x.MainQuantity));
                    }
                    return 0;
                }
            }
        }
    }
}
