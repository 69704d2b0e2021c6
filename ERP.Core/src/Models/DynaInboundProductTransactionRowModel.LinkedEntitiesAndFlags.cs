/*
 * Exposes the linked records and derived flags that an inbound product transaction row shows, and
 * fills the row from a purchase order row or a production order row when one is chosen. Most
 * getters open a short-lived ErpDatabaseContainer on the selected connection string, read detached
 * data with AsNoTracking, and dispose it, so each read queries again unless a backing field caches
 * the result. The currency, the system currency and the parent transaction model are cached once
 * built. The two id setters write the id to Entity, copy values from the order row through other
 * properties and Entity, and then raise change notifications. Entity and Entity.ProductTransaction
 * must be set before most members are read.
 */
using ERP.Database;
using ERP.Domain;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    public partial class DynaInboundProductTransactionRowModel : BaseModel<ProductTransactionRow, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Loads the alternative unit on every read and is never cached; First throws if no unit
        /// has the stored id.
        /// </summary>
        public MeasureUnit AlternativeMeasureUnit
        {
            get
            {
                // The cast lets the nullable IsNullOrZero check treat an id of 0 the same as null,
                // returning no unit.
                if (((int?)Entity.AlternativeMeasureUnitId).IsNullOrZero())
                    return null;

                using (ErpDatabaseContainer dataContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    return dataContext.MeasureUnits.Where(x => x.Id == Entity.AlternativeMeasureUnitId).AsNoTracking().First();
                }
            }
        }
        /// <summary>
        /// Same lookup as AlternativeMeasureUnit, for the invoice unit; returns null when the id is
        /// null or 0.
        /// </summary>
        public MeasureUnit InvoiceMeasureUnit
        {
            get
            {
                if (Entity.InvoiceMeasureUnitId.IsNullOrZero())
                    return null;

                using (ErpDatabaseContainer dataContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    return dataContext.MeasureUnits.Where(x => x.Id == Entity.InvoiceMeasureUnitId).AsNoTracking().First();
                }
            }
        }
        /// <summary>
        /// Resolves the row's currency through its parent transaction and caches it in _currency.
        /// </summary>
        public Currency Currency
        {
            get
            {
                if (_currency == null)
                {
                    using (ErpDatabaseContainer dataContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        if (Entity != null)
                        {
                            // With no saved parent id (null or 0), the currency is read through
                            // the in-memory parent's CurrencyId; otherwise it comes from the
                            // stored, non-deleted parent transaction. Once cached, later changes
                            // to the parent's currency are not seen by this getter.
                            if (((int?)Entity.ProductTransactionId).IsNullOrZero())
                                _currency = dataContext.Currencies.Where(x => x.Id == Entity.ProductTransaction.CurrencyId).AsNoTracking().FirstOrDefault();
                            else
                                _currency = dataContext.ProductTransactions.Where(x => x.Id == Entity.ProductTransactionId && !x.IsDeleted).Select(x => x.Currency).AsNoTracking().FirstOrDefault();
                        }
                    }
                    // The default currency is returned without being cached, so a later read
                    // queries again; a null Entity also ends here.
                    if (_currency == null)
                        return CurrencyModel.GetDefaultCurrency();
                }
                return _currency;
            }
        }
        /// <summary>
        /// Lazily caches the default currency on first read.
        /// </summary>
        public Currency SystemCurrency
        {
            get
            {
                if (_systemCurrency == null)
                    _systemCurrency = CurrencyModel.GetDefaultCurrency();
                return _systemCurrency;
            }
        }
        /// <summary>
        /// Returns empty unless both the product and the parent transaction ids are set. First
        /// throws if either record is missing from the database.
        /// </summary>
        public string ProductCustomerReference
        {
            get
            {
                if (!((int?)Entity.ProductId).IsNullOrZero() && !((int?)Entity.ProductTransactionId).IsNullOrZero())
                {
                    using (ErpDatabaseContainer dataContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        Product product = dataContext.Products.Include(nameof(Product.ProductCustomerReferences))
                            .Where(x => x.Id == Entity.ProductId)
                            .AsNoTracking().First();
                        ProductTransaction parentTransaction = dataContext.ProductTransactions.Where(x => x.Id == Entity.ProductTransactionId)
                            .AsNoTracking().First();
                        // A non-deleted reference for the parent transaction's customer wins; for
                        // example, customer 7 with references for customers 3 and 7 returns the
                        // one for 7.
                        if (!parentTransaction.CustomerId.IsNullOrZero() && product.ProductCustomerReferences
                            .Any(x => !x.IsDeleted && x.CustomerId == parentTransaction.CustomerId))
                        {
                            return product.ProductCustomerReferences
                                .Where(x => !x.IsDeleted && x.CustomerId == parentTransaction.CustomerId)
                                .First().Reference;
                        }
                        else if (product.ProductCustomerReferences.Any(x => !x.IsDeleted))
                        {
                            return product.ProductCustomerReferences.Where(x => !x.IsDeleted).First().Reference;
                        }
                    }
                }
                return string.Empty;
            }
        }
        /// <summary>
        /// Built once from Entity.ProductTransaction and cached, so assigning a different parent
        /// transaction afterwards does not refresh it.
        /// </summary>
        public DynaInboundProductTransactionModel InboundProductTransactionModel
        {
            get
            {
                if (_inboundProductTransactionModel == null)
                    _inboundProductTransactionModel = new DynaInboundProductTransactionModel(Entity.ProductTransaction, false);
                return _inboundProductTransactionModel;
            }
        }

        /// <summary>
        /// True only when the product's group, the parent's deposit and the transaction type all
        /// flag UDC handling.
        /// </summary>
        public bool IsUdcHandled
        {
            get
            {
                if (((int?)Entity.ProductId).IsNullOrZero() || Entity.ProductTransaction == null)
                    return false;

                using (ErpDatabaseContainer dataContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    // DefaultIfEmpty(false) turns a missing product or deposit into false instead
                    // of an exception. Both queries run before the transaction type is checked.
                    bool productIsHandled = dataContext.Products.Where(x => x.Id == Entity.ProductId).Select(x => x.ProductGroup.IsUdcHandled).DefaultIfEmpty(false).First();
                    bool depositIsHandled = dataContext.Deposits.Where(x => x.Id == Entity.ProductTransaction.DepositId).Select(x => x.IsUdcHandled).DefaultIfEmpty(false).First();

                    return productIsHandled && depositIsHandled && InboundProductTransactionModel.TransactionTypeModel.Entity.IsUdcHandled;
                }
            }
        }
        /// <summary>
        /// When the invoice unit equals the main or alternative unit, the invoice quantity must
        /// match that unit's quantity. For example, invoice unit equal to main, invoice quantity 10
        /// and main quantity 12 gives false. A missing invoice quantity, or an invoice unit
        /// matching neither unit, counts as aligned.
        /// </summary>
        public bool IsInvoiceQuantityAligned
        {
            get
            {
                if (Entity.InvoiceMeasureUnitId.HasValue)
                {
                    // If the main and alternative units share an id, this main-unit branch is the
                    // one taken.
                    if (Entity.InvoiceMeasureUnitId == Entity.MainMeasureUnitId)
                    {
                        return Entity.InvoiceQuantity.HasValue
                            ? (Entity.InvoiceQuantity == Entity.MainQuantity) : true;
                    }
                    else if (Entity.InvoiceMeasureUnitId == Entity.AlternativeMeasureUnitId)
                    {
                        return Entity.InvoiceQuantity.HasValue
                            ? (Entity.InvoiceQuantity == Entity.AlternativeQuantity) : true;
                    }
                }
                return true;
            }
        }
        /// <summary>
        /// Same rule as IsInvoiceQuantityAligned, applied to prices.
        /// </summary>
        public bool IsInvoiceValuePerUnitAligned
        {
            get
            {
                if (Entity.InvoiceMeasureUnitId.HasValue)
                {
                    if (Entity.InvoiceMeasureUnitId == Entity.MainMeasureUnitId)
                    {
                        return Entity.InvoiceValuePerUnit.HasValue
                            ? (Entity.InvoiceValuePerUnit == Entity.ValuePerUnit) : true;
                    }
                    else if (Entity.InvoiceMeasureUnitId == Entity.AlternativeMeasureUnitId)
                    {
                        // Compares against the AlternativeValuePerUnit property, not an Entity
                        // field; the purchase order setter below computes that value into
                        // _alternativeValuePerUnit.
                        return Entity.InvoiceValuePerUnit.HasValue
                            ? (Entity.InvoiceValuePerUnit == AlternativeValuePerUnit) : true;
                    }
                }
                return true;
            }
        }
        /// <summary>
        /// Quantity decimals come from the product's group, with 2 when no product is set; First
        /// throws if the product is missing.
        /// </summary>
        public int DecimalsNumber
        {
            get
            {
                if (((int?)Entity.ProductId).IsNullOrZero())
                    return 2;

                using (ErpDatabaseContainer dataContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    Product product = dataContext.Products.Include(nameof(Product.ProductGroup))
                        .Where(x => x.Id == Entity.ProductId)
                        .AsNoTracking().First();
                    return product.ProductGroup.DecimalsNumber;
                }
            }
        }
        /// <summary>
        /// Price decimals from the product's group, with the same fallback of 2 and the same lookup
        /// as DecimalsNumber.
        /// </summary>
        public int PriceDecimalsNumber
        {
            get
            {
                if (((int?)Entity.ProductId).IsNullOrZero())
                    return 2;

                using (ErpDatabaseContainer dataContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    Product product = dataContext.Products.Include(nameof(Product.ProductGroup))
                        .Where(x => x.Id == Entity.ProductId)
                        .AsNoTracking().First();
                    return product.ProductGroup.PriceDecimalsNumber;
                }
            }
        }
        /// <summary>
        /// Delegates to ProductTransactionHelpers.GetProductCurrentStock with the parent
        /// transaction's deposit and the row's links.
        /// </summary>
        public decimal ProductCurrentStock
        {
            get
            {
                // For a subcontractor-work deposit type, the eighth argument is forced to true;
                // otherwise it takes the transaction type's IsIsManagementIdNotManaged flag. The
                // ninth argument is always the negation of that flag.
                bool isSubcontractorWork = InboundProductTransactionModel.Deposit.DepositTypeId == DepositModel.SubcontractorWorkDepositTypesId;

                // The issue date is used when present, else the document date; for example, a null
                // issue date with document date D passes D.
                return ProductTransactionHelpers.GetProductCurrentStock(Entity.ProductId, InboundProductTransactionModel.Entity.IssueDate.GetValueOrDefault(InboundProductTransactionModel.Entity.DocumentDate),
                    null, InboundProductTransactionModel.Entity.DepositId, Entity.LinkedProductId, Entity.ProductionOrderRowId, Entity.DeliveryId,
                    isSubcontractorWork ? true : InboundProductTransactionModel.TransactionTypeModel.IsIsManagementIdNotManaged,
                    !InboundProductTransactionModel.TransactionTypeModel.IsIsManagementIdNotManaged,
                    true);
            }
        }
        /// <summary>
        /// False unless both a purchase order row and a production order row are linked; otherwise
        /// compares the products of the two rows, and First throws if either row is missing.
        /// </summary>
        public bool AreOrdersProductsMatching
        {
            get
            {
                if (Entity.PurchaseOrderRowId.IsNullOrZero() || Entity.ProductionOrderRowId.IsNullOrZero())
                    return false;

                using (ErpDatabaseContainer dataContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    int purchaseOrderProductId = dataContext.PurchaseOrderRows.First(x => x.Id == Entity.PurchaseOrderRowId).ProductId;
                    int productionOrderProductId = dataContext.ProductionOrderRows.First(x => x.Id == Entity.ProductionOrderRowId).ProductId;
                    return purchaseOrderProductId == productionOrderProductId;
                }
            }
        }
        /// <summary>
        /// Uses the Currency getter, which falls back to the default currency; a null Entity passes
        /// product id 0.
        /// </summary>
        public int ParsedPriceDecimalsNumber
        {
            get
            {
                return CurrencyModel.GetCurrencyDecimals(Currency.Id, Entity?.ProductId ?? 0);
            }
        }
        /// <summary>
        /// Same as ParsedPriceDecimalsNumber but always with the default currency.
        /// </summary>
        public int DefaultParsedPriceDecimalsNumber
        {
            get
            {
                return CurrencyModel.GetCurrencyDecimals(CurrencyModel.GetDefaultCurrency().Id, Entity?.ProductId ?? 0);
            }
        }
        /// <summary>
        /// True only when tray assembly is active, the current context is not tray assembly, and
        /// the transaction type's action is InFromTrayAssembly.
        /// </summary>
        public bool CanManageIsAssembled
        {
            get
            {
                if (TrayAssemblyHelper.IsActive && !TrayAssemblyHelper.IsTrayAssembly)
                {
                    return InboundProductTransactionModel.TransactionTypeModel.Entity.TrayAssemblyActionType == (int)TrayAssemblyActionType.InFromTrayAssembly;
                }
                return false;
            }
        }
        /// <summary>
        /// Reads and writes Entity.IsAssembled directly.
        /// </summary>
        public bool IsAssembled
        {
            get
            {
                return Entity.IsAssembled;
            }
            set
            {
                // Outside tray assembly the value is discarded, but the notification below still
                // fires, so bindings re-read the unchanged stored value.
                if (TrayAssemblyHelper.IsTrayAssembly)
                    Entity.IsAssembled = value;

                NotifyPropertyChanged(nameof(IsAssembled));
            }
        }
        /// <summary>
        /// Setting a non-zero id fills the row from the purchase order row; null or 0 only stores
        /// the id and leaves previously copied values in place.
        /// </summary>
        public int? PurchaseOrderRowId
        {
            get
            {
                return Entity.PurchaseOrderRowId;
            }
            set
            {
                Entity.PurchaseOrderRowId = value;
                if (!Entity.PurchaseOrderRowId.IsNullOrZero())
                {
                    using (ErpDatabaseContainer dataContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        PurchaseOrderRow purchaseOrderRow = dataContext.PurchaseOrderRows.Include($"{nameof(PurchaseOrderRow.PurchaseOrder)}.{nameof(PurchaseOrderRow.PurchaseOrder.Supplier)}")
                            .Include($"{nameof(PurchaseOrderRow.Product)}.{nameof(Product.ProductGroup)}")
                            .Where(x => x.Id == Entity.PurchaseOrderRowId).AsNoTracking().First();
                        // The production order link is written straight to Entity, so the
                        // ProductionOrderRowId setter's copy logic does not run here.
                        if (InboundProductTransactionModel.TransactionTypeModel.Entity.IsProductionOrderReference)
                        {
                            Entity.ProductionOrderRowId = purchaseOrderRow.ProductionOrderRowId;
                            NotifyPropertyChanged(nameof(ProductionOrderRow));
                        }
                        bool hasBoundRows = dataContext.ProductTransactionRows.Any(x => x.PurchaseOrderRowId == Entity.PurchaseOrderRowId && !x.IsDeleted);
                        // Remaining quantity is the order's main quantity minus the main
                        // quantities of all non-deleted rows stored against it; DefaultIfEmpty
                        // makes the sum 0 when none exist. For example, order 100 with bound rows
                        // of 30 and 50 leaves 20.
                        decimal quantityLeft = purchaseOrderRow.MainQuantity - dataContext.ProductTransactionRows.Where(x => x.PurchaseOrderRowId == Entity.PurchaseOrderRowId && !x.IsDeleted)
                            .Select(X => X.MainQuantity).DefaultIfEmpty().Sum();

                        // These go through the model's properties rather than Entity, so their
                        // setters run as they would for a user edit.
                        ProductCategoryId = purchaseOrderRow.ProductCategoryId;
                        ProductId = purchaseOrderRow.ProductId;
                        CertificationId = purchaseOrderRow.CertificationId;
                        DeclarationId = purchaseOrderRow.DeclarationId;
                        Entity.Description1 = purchaseOrderRow.Description1;
                        Entity.Description2 = purchaseOrderRow.Description2;
                        Entity.Description3 = purchaseOrderRow.Description3;
                        Entity.Dimension1 = purchaseOrderRow.Dimension1;
                        Entity.Dimension2 = purchaseOrderRow.Dimension2;
                        Entity.Dimension3 = purchaseOrderRow.Dimension3;
                        Entity.MainMeasureUnitId = purchaseOrderRow.MainMeasureUnitId;
                        Entity.AlternativeMeasureUnitId = purchaseOrderRow.AlternativeMeasureUnitId;
                        Entity.InvoiceMeasureUnitId = purchaseOrderRow.InvoiceMeasureUnitId;
                        // Entity quantities are reset to zero before the quantity properties below
                        // assign the new values.
                        Entity.MainQuantity = 0M;
                        Entity.AlternativeQuantity = 0M;
                        Entity.InvoiceQuantity = 0M;
                        // The remaining main quantity decides both quantities. For example, order
                        // main 100 and alternative 50, with bound rows totalling main 60 and
                        // alternative 30, gives alternative 20 and main 40; bound main of 110
                        // gives 0 for both. The inner sums run only when hasBoundRows is true, so
                        // they never run over an empty sequence.
                        AlternativeQuantity = hasBoundRows ? (quantityLeft > 0
                            ? purchaseOrderRow.AlternativeQuantity - dataContext.ProductTransactionRows.Where(x => x.PurchaseOrderRowId == Entity.PurchaseOrderRowId && !x.IsDeleted).Sum(x => x.AlternativeQuantity)
                            : 0) : purchaseOrderRow.AlternativeQuantity;
                        MainQuantity = hasBoundRows ? (quantityLeft > 0
                            ? purchaseOrderRow.MainQuantity - dataContext.ProductTransactionRows.Where(x => x.PurchaseOrderRowId == Entity.PurchaseOrderRowId && !x.IsDeleted).Sum(x => x.MainQuantity)
                            : 0) : purchaseOrderRow.MainQuantity;
                        Entity.Discount1 = purchaseOrderRow.Discount1;
                        Entity.Discount2 = purchaseOrderRow.Discount2;
                        Entity.DiscountAmount = purchaseOrderRow.DiscountAmount;
                        Entity.VatId = purchaseOrderRow.VatId;
                        Entity.PreExpensePerUnit = purchaseOrderRow.PreExpensePerUnit;

                        // Header terms are copied only when none of the parent's in-memory,
                        // non-deleted rows already carries a purchase order row id.
                        if (!Entity.ProductTransaction.ProductTransactionRows
                            .Any(x => x.PurchaseOrderRowId.HasValue && !x.IsDeleted))
                        {
                            Entity.ProductTransaction.CarriageTypeId = purchaseOrderRow.PurchaseOrder.CarriageTypeId;
                            Entity.ProductTransaction.TransportTypeId = purchaseOrderRow.PurchaseOrder.TransportTypeId;
                            Entity.ProductTransaction.PaymentMethodId = purchaseOrderRow.PurchaseOrder.PaymentMethodId;
                            Entity.ProductTransaction.DeadlineId = purchaseOrderRow.PurchaseOrder.DeadlineId;
                            Entity.ProductTransaction.CurrencyId = purchaseOrderRow.PurchaseOrder.CurrencyId;
                            Entity.ProductTransaction.SalesAgentId = purchaseOrderRow.PurchaseOrder.Supplier.SalesAgentId;
                            // The rate returned for the order's currency at the transaction's
                            // document date is stored on the header whatever the call reports.
                            CurrencyModel.TryGetCurrencyExchangeRate(purchaseOrderRow.PurchaseOrder.CurrencyId, Entity.ProductTransaction.DocumentDate, dataContext, out decimal exchangeRateValue);
                            Entity.ProductTransaction.ExchangeRateValue = exchangeRateValue;
                            Entity.ProductTransaction.Discount1 = purchaseOrderRow.PurchaseOrder.Discount1;
                            Entity.ProductTransaction.Discount2 = purchaseOrderRow.PurchaseOrder.Discount2;
                        }

                        // A non-zero exchanged invoice price is handed to the
                        // ExchangedInvoiceValuePerUnit property, which handles the pricing from
                        // there.
                        if (!purchaseOrderRow.ExchangedInvoiceValuePerUnit.IsNullOrZero())
                        {
                            ExchangedInvoiceValuePerUnit = purchaseOrderRow.ExchangedInvoiceValuePerUnit;
                        }
                        else
                        {
                            Entity.ValuePerUnit = purchaseOrderRow.ValuePerUnit;
                            // Keeps the line total equal in both units: with value 2, main 40 and
                            // alternative 20, the alternative price is 4. An alternative quantity
                            // of 0 gives 0 instead of dividing by zero.
                            _alternativeValuePerUnit = Entity.AlternativeQuantity == 0 ? (decimal?)0M
                                : ((Entity.ValuePerUnit * Entity.MainQuantity) / Entity.AlternativeQuantity);
                            Entity.InvoiceValuePerUnit = purchaseOrderRow.InvoiceValuePerUnit;
                            // These values were written to Entity or the backing field directly,
                            // so their notifications are raised here.
                            NotifyPropertyChanged(nameof(ValuePerUnit));
                            NotifyPropertyChanged(nameof(AlternativeValuePerUnit));
                            NotifyPropertyChanged(nameof(InvoiceValuePerUnit));
                        }
                        Entity.ManufacturerSupplierId = purchaseOrderRow.ManufacturerSupplierId;
                    }
                }
                // Raised whether or not an order row was loaded, so bindings refresh after the id
                // is cleared too.
                NotifyPropertyChanged(nameof(AlternativeQuantity));
                NotifyPropertyChanged(nameof(PurchaseOrderRowId));
                NotifyPropertyChanged(nameof(AreOrdersProductsMatching));
                NotifyPropertyChanged(nameof(UdcNumber));
            }
        }
        /// <summary>
        /// Setting a non-zero id copies the product, certification, declaration and discounts from
        /// the production order row; null or 0 only stores the id and leaves copied values
        /// unchanged.
        /// </summary>
        public int? ProductionOrderRowId
        {
            get
            {
                return Entity.ProductionOrderRowId;
            }
            set
            {
                Entity.ProductionOrderRowId = value;
                if (!Entity.ProductionOrderRowId.IsNullOrZero())
                {
                    using (ErpDatabaseContainer dataContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        ProductionOrderRow productionsOrderRow = dataContext.ProductionOrderRows.Include(nameof(ProductionOrderRow.Product))
                            .Include($"{nameof(ProductionOrderRow.ProductTransactionRows)}.{nameof(ProductTransactionRow.ProductTransaction)}")
                            .Where(x => x.Id == Entity.ProductionOrderRowId).AsNoTracking().First();

                        // Product, certification and declaration are assigned through properties
                        // so their setters run; discounts go straight to Entity.
                        ProductId = productionsOrderRow.ProductId;
                        CertificationId = productionsOrderRow.CertificationId;
                        DeclarationId = productionsOrderRow.DeclarationId;
                        Entity.Discount1 = productionsOrderRow.Discount1;
                        Entity.Discount2 = productionsOrderRow.Discount2;
                    }
                }
                // Notifies ProductionOrderRow, ProductionOrderRowId and AreOrdersProductsMatching,
                // since the match depends on both order links.
                NotifyPropertyChanged(nameof(ProductionOrderRow));
                NotifyPropertyChanged(nameof(ProductionOrderRowId));
                NotifyPropertyChanged(nameof(AreOrdersProductsMatching));
            }
        }
    }
}
