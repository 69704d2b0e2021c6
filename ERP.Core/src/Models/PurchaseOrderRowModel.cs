/*
 * Wraps one purchase order row entity and adds values derived from it: lookups of related records,
 * delivered quantities, reminder and lateness flags, and summary amounts. Most lookups open a
 * fresh database context on the selected connection string, run one query and dispose of it. They
 * therefore show the database as it is at the moment of access and cost a round trip on every
 * read. The pre-pallet state and the bill-of-materials component lookups are kept in fields after
 * their first successful query. Summary amounts chain: the gross recap amount feeds the row
 * discounts, then the header discounts, then the discounted amount and the document currency
 * figures.
 */
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Helpers;
using ERP.Core.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ERP.Domain.Utilities.MathExtensions;
using System.Data.Entity;
using ERP.Core.Helpers;
using MongoDB.Driver;
using Notification.Wpf;

namespace ERP.Core.Models
{
    #region Managers

    public partial class PurchaseOrderRowModel : Domain.BaseModel<PurchaseOrderRow, IGenericTable<ITableField>>
    {
        #region Constructors

        public PurchaseOrderRowModel() : base() { }

        /// <summary>
        /// A null entity is replaced by a new empty PurchaseOrderRow, so Entity is never null after
        /// this constructor.
        /// </summary>
        public PurchaseOrderRowModel(PurchaseOrderRow entity) : base(entity ?? new PurchaseOrderRow()) { }

        /// <summary>
        /// Loads the row by id through the given context; the base class decides what is fetched.
        /// </summary>
        public PurchaseOrderRowModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }

        /// <summary>
        /// Same as the id constructor, with navigation paths to include in the load.
        /// </summary>
        public PurchaseOrderRowModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }

        #endregion

        public int? ProductId
        {
            // Entity.ProductId is read straight through; the setter below converts null to the
            // entity's default.
            get => Entity.ProductId;
            set
            {
                // A null assignment stores the default value (0 for an int), so clearing the
                // product leaves 0, which the IsNullOrZero checks elsewhere treat as "no product".
                Entity.ProductId = value.GetValueOrDefault();
                NotifyPropertyChanged();
            }
        }

        public int ParsedPriceDecimalsNumber
        {
            get
            {
                // A row with no purchase order uses the default currency's decimals.
                int? currencyId = Entity.PurchaseOrder?.CurrencyId ?? CurrencyModel.GetDefaultCurrency().Id;
                // The two trailing nulls are passed unchanged to GetCurrencyDecimals;
                // DefaultParsedPriceDecimalsNumber below calls it without them.
                return CurrencyModel.GetCurrencyDecimals(currencyId, Entity.ProductId, null, null);
            }
        }

        /// <summary>
        /// The price decimals of the row's product in the default currency.
        /// </summary>
        public int DefaultParsedPriceDecimalsNumber => CurrencyModel.GetCurrencyDecimals(CurrencyModel.GetDefaultCurrency().Id, Entity.ProductId);

        /// <summary>
        /// The quality of the row's product; null when the row has no product or the product none.
        /// </summary>
        public Quality Quality
        {
            get
            {
                // The cast to int? lets the IsNullOrZero extension handle both "never set" and the
                // 0 the ProductId setter stores for null.
                if (((int?)Entity.ProductId).IsNullOrZero())
                {
                    return null;
                }

                using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                // The product's quality is resolved inside the short-lived context; the returned
                // object outlives that context.
                return QualityHelper.GetQualityFromProduct(dbContext, Entity.ProductId);
            }
        }

        /// <summary>
        /// The certification of the purchase order's supplier.
        /// </summary>
        public int? SupplierCertificationId
        {
            get
            {
                // Null when the row is not attached to a purchase order, or when the order has no
                // supplier.
                int? supplierId = Entity.PurchaseOrder?.SupplierId;
                if (supplierId.IsNullOrZero())
                {
                    return null;
                }

                using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                // Projects only CertificationId, so the supplier entity is not loaded; an unknown
                // supplier id gives null.
                return dbContext.Suppliers.Where(x => x.Id == supplierId).Select(x => x.CertificationId).FirstOrDefault();
            }
        }

        /// <summary>
        /// The main quantity received so far on the row: its live stock movement rows.
        /// </summary>
        public decimal Delivered
        {
            get
            {
                // An unsaved row (id null or zero) skips the query and returns the last cached
                // value, which starts at 0.
                if (!Entity.Id.IsNullOrZero())
                {
                    using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                    // Movement rows count only when neither the row nor its parent transaction is
                    // soft-deleted. DefaultIfEmpty(0) makes an empty set sum to 0 instead of
                    // failing the database Sum. Example: live rows of 40 and 60 plus a deleted one
                    // of 25 give 100.
                    _delivered = dbContext.ProductTransactionRows.Where(x => x.PurchaseOrderRowId == Entity.Id && !x.IsDeleted && !x.ProductTransaction.IsDeleted).Select(x => x.MainQuantity).DefaultIfEmpty(decimal.Zero).Sum();
                }

                // The sum is also stored in _delivered, so a later call made after the id is
                // cleared still returns this figure.
                return _delivered;
            }
        }

        /// <summary>
        /// The alternative quantity received so far on the row: its live stock movement rows.
        /// </summary>
        public decimal AlternativeDelivered
        {
            get
            {
                // Same filter and caching as Delivered, summing AlternativeQuantity instead of
                // MainQuantity.
                if (!Entity.Id.IsNullOrZero())
                {
                    using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                    _alternativeDelivered = dbContext.ProductTransactionRows.Where(x => x.PurchaseOrderRowId == Entity.Id && !x.IsDeleted && !x.ProductTransaction.IsDeleted).Select(x => x.AlternativeQuantity).DefaultIfEmpty(decimal.Zero).Sum();
                }

                return _alternativeDelivered;
            }
        }

        public int RowNumber => Entity.RowNumber;

        /// <summary>
        /// A row is reminded once a reminder has been sent to the supplier for it.
        /// </summary>
        public bool HasBeenReminded
        {
            get
            {
                // An unsaved row cannot have reminders stored against it, so no query is made.
                if (Entity.Id.IsNullOrZero())
                {
                    return false;
                }

                using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                // Soft-deleted reminders are ignored; one live reminder is enough.
                return dbContext.PurchaseOrderRowReminders.Any(x => x.PurchaseOrderRowId == Entity.Id && !x.IsDeleted);
            }
        }

        public string CostCenterFullName
        {
            get
            {
                // No cost center gives null rather than an empty string.
                if (Entity.CostCenterId.IsNullOrZero())
                {
                    return null;
                }

                using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                // The label is built in the query as Code, " - ", Description, e.g. "100 -
                // Logistics"; an id with no matching record gives null.
                return dbContext.CostCenters.Where(x => x.Id == Entity.CostCenterId).Select(x => x.Code + " - " + x.Description).FirstOrDefault();
            }
        }

        /// <summary>
        /// A row is late when its delivery date has passed and part of it is still to deliver.
        /// </summary>
        public bool IsLate => Entity.DeliveryDate.HasValue && Entity.DeliveryDate.Value.Date < DateTime.Today && ToDeliverQuantity > decimal.Zero;

        /// <summary>
        /// Set on the row that stands for several merged rows of the same quality when the order
        /// is printed with its rows merged.
        /// </summary>
        public bool IsGrouped { get; set; }

        public PurchaseRequestModel PurchaseRequestModel
        {
            get
            {
                // Rows not created from a purchase request return null without a query.
                if (Entity.PurchaseRequestId.IsNullOrZero())
                {
                    return null;
                }

                using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                // The request is read with AsNoTracking from a context that is disposed
                // immediately, so the model wraps a detached entity.
                return new PurchaseRequestModel(dbContext.PurchaseRequests.Where(x => x.Id == Entity.PurchaseRequestId).AsNoTracking().FirstOrDefault());
            }
        }

        #region Properties

        /// <summary>
        /// Together with _isPrePalletManagementEnabled, filled once by _loadPrePalletState; a null
        /// value here means "not loaded yet".
        /// </summary>
        private bool? _hasPrePallet;
        private bool? _isPrePalletManagementEnabled;
        /// <summary>
        /// Cache for BomComponentByProduct; it stays null when no component is found, so the lookup
        /// is retried on every access.
        /// </summary>
        private BomComponent _bomComponentByProduct;
        /// <summary>
        /// Cache for BomComponentsByProduct; once filled (even with an empty list) it is not
        /// queried again.
        /// </summary>
        private List<BomComponent> _bomComponentsByProduct;
        private BomComponent _nextBomComponent;
        private ERP.Database.Currency _currency;
        public ERP.Database.Currency _systemCurrency;
        private string _foreignCurrencySymbol;

        #endregion
        private MultiBomAssemblyInfo _multiBomAssemblyInfos;
        private List<ParsedPurchaseValidationRule> _validationSteps;
        private List<Tuple<ParsedPurchaseValidationRule,string, string, string>> _validationStepsWithUserInfos;
        private string _productSupplierReference;
        private bool _isChecked;
        private BomModel _lastBomModel;
        private ProductionOrderRowModel _productionOrderRowModel;
        private SupplierModel _supplierModel;
        private DepositModel _depositModel;
        private bool _orderHasForeignCurrency;
        private string _totalForeignCurrency;
        private bool _totalOrderHasForeignCurrency;
        ProductTransactionRowsViewListViewModel _productTransactionRowsViewListViewModel;
        private decimal? _discountValue;
        private decimal _amount;
        public decimal? _alternativeValuePerUnit;
        private decimal? _preExpenseTotal;
        private IGenericTable<ITableField> _table;
        /// <summary>
        /// Last values computed by Delivered and AlternativeDelivered, returned as-is for unsaved
        /// rows.
        /// </summary>
        private decimal _delivered;
        private decimal _alternativeDelivered;
        private decimal _remains;

        #region Summary

        public decimal RecapForeignAmount
        {
            get
            {
                var decimals = 1;
                // Total rows return 0 from every computed amount; their figures live in the
                // settable total properties instead.
                if (IsRowTotal) return 0;
                else
                {
                    // When the exchanged value per unit is null or zero, 1 is used in its place,
                    // so the amount becomes the invoice quantity alone.
                    var exchangeValuePerUnit = (Entity.ExchangedInvoiceValuePerUnit.IsNullOrZero() ? decimals : Entity.ExchangedInvoiceValuePerUnit).GetValueOrDefault();
                    // Example: InvoiceQuantity 12 at an exchanged value of 2.505 gives 30.06,
                    // rounded to two places.
                    return Math.Round(Entity.InvoiceQuantity * exchangeValuePerUnit, 2);
                }
            }
        }
        public decimal RowDiscountForeignAmount
        {
            get
            {
                if (IsRowTotal) return 0;
                else
                {
                    decimal recapForeignAmount = RecapForeignAmount;
                    if (Entity.Discount1 != 0)
                    {
                        // Discounts compound: the second percentage applies to what is left after
                        // the first. Example: 100 with 10 and 5 leaves 90, then 85.5.
                        recapForeignAmount = recapForeignAmount - ((recapForeignAmount / 100) * Entity.Discount1);
                    }
                    if (Entity.Discount2 != 0)
                    {
                        recapForeignAmount = recapForeignAmount - ((recapForeignAmount / 100) * Entity.Discount2);
                    }

                    // The discount is gross minus net; for the example above, 100 − 85.5 = 14.5.
                    return Math.Round(RecapForeignAmount - recapForeignAmount, 2);
                }
            }
        }
        public decimal HeaderDiscountForeignAmount
        {
            get
            {

                if (IsRowTotal) return 0;
                else
                {
                    // Header discounts apply to the amount left after the row discounts.
                    // Entity.PurchaseOrder is dereferenced without a null check here.
                    decimal recapForeignAmount = (RecapForeignAmount - RowDiscountForeignAmount);

                    if (Entity.PurchaseOrder.Discount1 != 0)
                    {
                        recapForeignAmount = recapForeignAmount - ((recapForeignAmount / 100) * Entity.PurchaseOrder.Discount1);
                    }
                    if (Entity.PurchaseOrder.Discount2 != 0)
                    {
                        recapForeignAmount = recapForeignAmount - ((recapForeignAmount / 100) * Entity.PurchaseOrder.Discount2);
                    }

                    // Returns only the part removed by the header discounts. Example: 85.5 after
                    // row discounts, header 10 % leaves 76.95, so the header discount is 8.55.
                    return Math.Round(RecapForeignAmount - RowDiscountForeignAmount - recapForeignAmount, 2);
                }
            }
        }
        public decimal DiscountForeignAmount
        {
            get
            {
                // Row and header parts are each rounded before they are added.
                return RowDiscountForeignAmount + HeaderDiscountForeignAmount;
            }
        }
        public decimal RecapDiscountedForeignAmount
        {
            get
            {
                if (IsRowTotal) return 0;

                // A fixed discount amount on the entity is subtracted after the percentage
                // discounts, null as zero.
                return RecapForeignAmount - DiscountForeignAmount - (Entity.DiscountAmount ?? 0);

            }
        }

        /// <summary>
        /// The total properties below are plain settable values with no logic here; they carry the
        /// figures of rows flagged IsRowTotal.
        /// </summary>
        public decimal RecapForeignAmountsTotal { get; set; }
        public decimal TotalRecapDiscountedForeignAmount { get; set; }
        public decimal TotalDiscountAmount { get; set; }
        public decimal TotalDiscountForeignAmount { get; set; }
        public decimal ExchangedDiscountAmountsTotal { get; set; }
        public decimal TotalExchangedInvoiceValuePerUnit { get; set; }

        public decimal DiscountForeignAmountsTotal { get; set; }

        public decimal ExchangedDiscountForeignAmountsTotal { get; set; }
       

        public decimal RecapDiscountedForeignAmountsTotal { get; set; }
        public decimal RecapAmount
        {
            get
            {
                if (IsRowTotal) return 0;

                // A null invoice value per unit counts as 0; the result is rounded to two places.
                return Math.Round(Entity.InvoiceQuantity * Entity.InvoiceValuePerUnit.GetValueOrDefault(), 2);
            }
        }
        public decimal RowDiscountAmount
        {
            get
            {
                if (IsRowTotal) return 0;
                else
                {
                    decimal recapAmount = RecapAmount;
                    if (Entity.Discount1 != 0)
                    {
                        // Same compounding as RowDiscountForeignAmount. Example: 200 with 10 %
                        // then 5 % leaves 180, then 171, so the row discount is 29.
                        recapAmount = recapAmount - ((recapAmount / 100) * Entity.Discount1);
                    }
                    if (Entity.Discount2 != 0)
                    {
                        recapAmount = recapAmount - ((recapAmount / 100) * Entity.Discount2);
                    }

                    return Math.Round(RecapAmount - recapAmount, 2);
                }
            }
        }
        public PaymentMethod PaymentMethod
        {
            get
            {
                // Total rows have no payment method.
                if (IsRowTotal) return null;
                if (!((int?)Entity.PurchaseOrder.PaymentMethodId).IsNullOrZero())
                {
                    // The loaded navigation property is used when present; otherwise the method is
                    // read by id in a separate context. First throws if that id has no record.
                    PaymentMethod paymentMethod = Entity.PurchaseOrder.PaymentMethod;
                    if (paymentMethod == null)
                    {
                        using (var dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            paymentMethod = dbContext.PaymentMethods.First(x => x.Id == Entity.PurchaseOrder.PaymentMethodId);
                        }
                    }
                    return paymentMethod;
                }
                return null;
            }
        }
        public decimal HeaderDiscountAmount
        {
            get
            {

                if (IsRowTotal) return 0;
                else
                {
                    // Starts from the amount left after the row discounts, as in the foreign
                    // version.
                    decimal recapAmount = (RecapAmount - RowDiscountAmount);

                    if (Entity.PurchaseOrder.Discount1 != 0)
                    {
                        recapAmount = recapAmount - ((recapAmount / 100) * Entity.PurchaseOrder.Discount1);
                    }
                    if (Entity.PurchaseOrder.Discount2 != 0)
                    {
                        recapAmount = recapAmount - ((recapAmount / 100) * Entity.PurchaseOrder.Discount2);
                    }
                    // Unlike HeaderDiscountForeignAmount, the payment method's two percentages are
                    // also applied here, after the order's own discounts. They are all part of
                    // this header discount.
                    if (!((int?)Entity.PurchaseOrder.PaymentMethodId).IsNullOrZero())
                    {
                        PaymentMethod paymentMethod = Entity.PurchaseOrder.PaymentMethod;
                        if (paymentMethod == null)
                        {
                            using (var dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                            {
                                paymentMethod = dbContext.PaymentMethods.First(x => x.Id == Entity.PurchaseOrder.PaymentMethodId);
                            }
                        }
                        if (paymentMethod.Discount1 != 0)
                        {
                            recapAmount = recapAmount - ((recapAmount / 100) * paymentMethod.Discount1);
                        }
                        if (paymentMethod.Discount2 != 0)
                        {
                            recapAmount = recapAmount - ((recapAmount / 100) * paymentMethod.Discount2);
                        }
                    }

                    // Example: 171 after row discounts, order discount 10 % leaves 153.9, payment
                    // discount 2 % leaves 150.822, so the header discount is 20.18.
                    return Math.Round(RecapAmount - RowDiscountAmount - recapAmount, 2);
                }
            }
        }
        public decimal DiscountAmount
        {
            get
            {
                return RowDiscountAmount + HeaderDiscountAmount;
            }
        }
        public decimal RecapDiscountedAmount
        {
            get
            {
                if (IsRowTotal) return 0;

                // Unlike the foreign version, the fixed amount subtracted here is
                // ExchangedDiscountAmount, null as zero.
                return RecapAmount - DiscountAmount - (ExchangedDiscountAmount?? 0);

            }
        }

        public decimal RecapAmountsTotal { get; set; }
        public decimal DiscountAmountsTotal { get; set; }
        public decimal RecapDiscountedAmountsTotal { get; set; }


        /// <summary>
        /// Each document currency figure is the already rounded amount times the exchanged value
        /// per unit; when that value is null they are all 0, and they are not rounded again.
        /// </summary>
        public decimal DocumentCurrencyRecapAmount => RecapAmount * Entity.ExchangedInvoiceValuePerUnit.GetValueOrDefault();
        public decimal DocumentCurrencyRowDiscountAmount => RowDiscountAmount * Entity.ExchangedInvoiceValuePerUnit.GetValueOrDefault();
        public decimal DocumentCurrencyHeaderDiscountAmount => HeaderDiscountAmount * Entity.ExchangedInvoiceValuePerUnit.GetValueOrDefault();
        public decimal DocumentCurrencyDiscountAmount => DiscountAmount * Entity.ExchangedInvoiceValuePerUnit.GetValueOrDefault();
        public decimal DocumentCurrencyRecapDiscountedAmount => RecapDiscountedAmount * Entity.ExchangedInvoiceValuePerUnit.GetValueOrDefault();
        public decimal DocumentCurrencyRecapAmountsTotal { get; set; }
        public decimal DocumentCurrencyDiscountAmountsTotal { get; set; }
        public decimal DocumentCurrencyRecapDiscountedAmountsTotal { get; set; }
        /// <summary>
        /// When set, the computed amounts above return 0 and PaymentMethod returns null.
        /// </summary>
        public bool IsRowTotal { get; set; }
        public int DefaultRecapParsedPriceDecimalsNumber { get; set; }
        public int RecapParsedPriceDecimalsNumber { get; set; }
        public decimal? MainQuantitesTotal { get; set; }
        public decimal? InvoiceQuantitesTotal { get; set; }
        public MeasureUnit RecapSecondaryMeasureUnit { get; set; }
        public MeasureUnit RecapInvoiceMeasureUnit { get; set; }
        public ERP.Database.Currency RecapCurrency { get; set; }
        public ERP.Database.Currency RecapSystemCurrency { get; set; }



        public bool AreSecondaryAndInvoiceMeasureUnitEquals
        {
            get
            {
                // Both units null counts as equal; one null and one set counts as different;
                // otherwise the ids are compared.
                return (RecapSecondaryMeasureUnit == null && RecapInvoiceMeasureUnit == null) ||
                       ((RecapSecondaryMeasureUnit != null && RecapInvoiceMeasureUnit != null) && (RecapSecondaryMeasureUnit.Id == RecapInvoiceMeasureUnit.Id));
            }
        }

        public decimal SecondaryQuantity
        {
            get
            {
                // Returns the quantity in whichever unit SecondaryMeasureUnit picked: the main
                // quantity when that unit is the main one, otherwise the alternative quantity.
                if (SecondaryMeasureUnit == null) return 0;
                else
                    if (SecondaryMeasureUnit.Id == MainMeasureUnitId) return MainQuantity;
                else return AlternativeQuantity;
            }
        }
        public MeasureUnit SecondaryMeasureUnit
        {
            get
            {
                if (Entity == null) return null;
                // When main, alternative and invoice units all match, the invoice unit is used.
                // When main differs from invoice, main is used. In the remaining case (main equals
                // invoice but alternative differs), the alternative unit is used.
                if (MainMeasureUnitId == AlternativeMeasureUnitId && MainMeasureUnitId == InvoiceMeasureUnitId)
                    return InvoiceMeasureUnit;
                if (MainMeasureUnitId != InvoiceMeasureUnitId)
                    return MainMeasureUnit;
                return AlternativeMeasureUnit;
            }
        }
        public bool HasPrePallet
        {
            get
            {
                // Both pre-pallet flags are loaded together on first access and then kept for this
                // instance's lifetime, so later database changes are not seen.
                _loadPrePalletState();
                return _hasPrePallet.Value;
            }
        }
        public bool IsPrePalletManagementEnabled
        {
            get
            {
                _loadPrePalletState();
                return _isPrePalletManagementEnabled.Value;
            }
        }
        private void _loadPrePalletState()
        {
            // A non-null _hasPrePallet means both fields were already set by an earlier call.
            if (_hasPrePallet != null) return;
            using (var DbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var transactionTypeId = TransformationHelpers.GetPrePalletsTransactionTypeId(DbContext);
                // Pre-pallet management counts as enabled only when a pre-pallet transaction type
                // is configured (non-null, non-zero id).
                _isPrePalletManagementEnabled = !((int?)transactionTypeId).IsNullOrZero();
                // The && chain keeps the stock query from running when management is off or the
                // row is unsaved; then _hasPrePallet is false.
                _hasPrePallet = _isPrePalletManagementEnabled.Value &&
                        !((int?)Entity.Id).IsNullOrZero() &&
                        DbContext.ProductTransactionRows.Any
                    (x => !x.IsDeleted && x.PurchaseOrderRowId == Entity.Id && x.ProductTransaction.TransactionTypeId == transactionTypeId);
            }
        }
        public Plant Plant
        {
            get
            {
                using (var dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // City and its Province are included so they can be read after the context is
                    // disposed.
                    return dbContext.Plants.Where(x => x.Id == Entity.PlantId).Include(x => x.City.Province).FirstOrDefault();
                }
            }
        }
        public Product Product
        {
            get
            {
                using (var dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Soft-deleted products are excluded, so a deleted product gives null. The
                    // includes load the related data callers need, since the entity is detached
                    // once the context closes.
                    return dbContext.Products.Where(x => x.Id == Entity.ProductId && !x.IsDeleted)
                                                .Include(x => x.Boms)
                                                .Include(x => x.ProductGroup.Material.ProductTypeIdComboBoxItem)
                                                .Include(x => x.ProductCategory)
                                                .Include(x => x.Certification)
                                                .Include(x => x.Declaration)
                                                .Include(x => x.ProductSheetDetails)
                                                .Include(x => x.MainMeasureUnit)
                                                .Include(x => x.ProductCustomerReferences)
                                                .Include(x => x.Vat)
                                                .AsNoTracking().FirstOrDefault();
                }
            }
        }
        public Bom Bom
        {
            get
            {
                using (var dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Product is read inside the query expression, so its own query runs first;
                    // the first non-deleted component of that product supplies the bill of
                    // materials.
                    return dbContext.BomComponents.Include("Bom.BomDetail.ProductionQuality").Where(x => x.ProductId == Product.Id && !x.IsDeleted).Select(x => x.Bom).FirstOrDefault();
                }
            }
        }
        public decimal? ProductionQualityEct
        {
            get
            {
                using (var dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var bomComponent = dbContext.BomComponents.Include("Bom.BomDetail.ProductionQuality").Where(x => x.ProductId == Product.Id && !x.IsDeleted).FirstOrDefault();
                    // No matching component gives 0 rather than null.
                    return bomComponent?.Bom.BomDetail.ProductionQuality.Ect ?? 0;
                }
            }
        }
        public ProductCategory ProductCategory
        {
            get
            {
                using (var dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.ProductCategories.Where(x => x.Id == Entity.ProductCategoryId && !x.IsDeleted).AsNoTracking().FirstOrDefault();
                }
            }
        }
        public Bom BomByProduct
        {
            get
            {
                using (var dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Looks up a bill of materials owned by the product itself, unlike Bom, which
                    // goes through a component that uses the product.
                    return dbContext.Boms.Include("BomDetail.ProductionQuality").Where(x => x.ProductId == Entity.ProductId && !x.IsDeleted).AsNoTracking().FirstOrDefault();
                }
            }
        }
        public ProductionOrderRow ProductionOrderRow
        {
            get
            {
                using (var dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Includes the order's customer and the multi-bom product so they can be read
                    // after the context closes.
                    return dbContext.ProductionOrderRows.Include("Order.Customer").Include("Order.MultiBom.Product").Where(x => x.Id == Entity.ProductionOrderRowId && !x.IsDeleted).AsNoTracking().FirstOrDefault();
                }
            }
        }
        public MeasureUnit MainMeasureUnit
        {
            get
            {
                using (var dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The three measure unit properties each run their own query, so
                    // SecondaryMeasureUnit can issue several per call.
                    return dbContext.MeasureUnits.Where(x => x.Id == Entity.MainMeasureUnitId && !x.IsDeleted).AsNoTracking().FirstOrDefault();
                }
            }
        }
        public MeasureUnit AlternativeMeasureUnit
        {
            get
            {
                using (var dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.MeasureUnits.Where(x => x.Id == Entity.AlternativeMeasureUnitId && !x.IsDeleted).AsNoTracking().FirstOrDefault();
                }
            }
        }
        public MeasureUnit InvoiceMeasureUnit
        {
            get
            {
                using (var dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.MeasureUnits.Where(x => x.Id == Entity.InvoiceMeasureUnitId && !x.IsDeleted).AsNoTracking().FirstOrDefault();
                }
            }
        }
        public Certification Certification
        {
            get
            {
                using (var dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.Certifications.Where(x => x.Id == Entity.CertificationId && !x.IsDeleted).AsNoTracking().FirstOrDefault();
                }
            }
        }
        public Declaration Declaration
        {
            get
            {
                using (var dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.Declarations.Where(x => x.Id == Entity.DeclarationId && !x.IsDeleted).AsNoTracking().FirstOrDefault();
                }
            }
        }
        public BomComponentModel BomComponentModelByProduct
        {
            get
            {
                // BomComponentByProduct is read twice, so when nothing is found its lookup runs
                // twice.
                if (BomComponentByProduct!=null)
                {
                    return new BomComponentModel(BomComponentByProduct);
                }
                return null;
            }
        }
        public List<BomComponentModel> BomComponentModelsByProduct
        {
            get
            {
                // Null, not an empty list, when the product has no components.
                if (BomComponentsByProduct != null && BomComponentsByProduct.Any())
                {
                    return BomComponentsByProduct.Select(x => new BomComponentModel(x)).ToList();
                }

                return null;
            }
        }

        public BomComponent BomComponentByProduct
        {
            get
            {
                if (_bomComponentByProduct == null)
                {
                    using (var dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Prefers a component whose routing matches the row's subcontractor work.
                        var bomComponent = dbContext.BomComponents.Where(y => y.ProductId == Entity.ProductId && y.BomRouting.SubcontractorWorkId == Entity.SubcontractorWorkId && !y.IsDeleted).Include("BomRouting.BomRoutingMaterials").AsNoTracking().FirstOrDefault();
                        if (bomComponent == null)
                        {
                            // Falls back to any live component of the product. The routing
                            // materials are included in both queries.
                            bomComponent = dbContext.BomComponents.Where(y => y.ProductId == Entity.ProductId && !y.IsDeleted).Include("BomRouting.BomRoutingMaterials").AsNoTracking().FirstOrDefault();
                        }
                        _bomComponentByProduct = bomComponent;
                    }
                   
                }
                return _bomComponentByProduct;
            }
        }


        public List<BomComponent> BomComponentsByProduct
        {
            get
            {
                if (_bomComponentsByProduct == null)
                {
                    using (var dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var bomComponents = dbContext.BomComponents.Where(y => y.ProductId == Entity.ProductId && y.BomRouting.SubcontractorWorkId == Entity.SubcontractorWorkId && !y.IsDeleted).Include("BomRouting.BomRoutingMaterials").AsNoTracking().ToList();
                        // The broad query also replaces the result when the row has no
                        // subcontractor work. Example: SubcontractorWorkId null matches no
                        // routing, so all live components of the product are used.
                        if (!bomComponents.Any() || Entity.SubcontractorWorkId.IsNullOrZero())
                        {
                            bomComponents = dbContext.BomComponents.Where(y => y.ProductId == Entity.ProductId && !y.IsDeleted).Include("BomRouting.BomRoutingMaterials").AsNoTracking().ToList();
                        }
                        _bomComponentsByProduct = bomComponents;
                    }

                }
                return _bomComponentsByProduct;
            }
        }

        /// <summary>
        /// Queues the order sheets of a purchase order row bound to a production order row that is
        /// still open, for the transfer with the corrugator planning system; with cancel the other
        /// side is asked to remove them.
        /// </summary>
        public static void WriteOrderSheets(PurchaseOrderRow purchaseOrderRow, ErpDatabaseContainer dbContext, bool cancel = false)
        {
            if (purchaseOrderRow.ProductionOrderRowId.IsNullOrZero())
            {
                return;
            }

            // A production order row id with no record gives false here, so the log entry is still
            // written.
            var isClosed = dbContext.ProductionOrderRows.Where(x => x.Id == purchaseOrderRow.ProductionOrderRowId).Select(x => x.IsClosed).FirstOrDefault();
            if (isClosed)
            {
                return;
            }

            // The entry records the row id and the cancel flag through the caller's context.
            Domain.Utilities.SyncDataLog.Write(dbContext, Domain.Utilities.DrDataTransferClass.PurchaseOrderRowOrderSheets, purchaseOrderRow.Id, isCancel: cancel);
        }
        #endregion
    }
    #endregion

}
