/*
 * Wraps one inbound product transaction row and derives its money figures, its related records and
 * its unit conversions from the entity. Amounts build on each other in a chain: RecapAmount feeds
 * RowDiscountAmount, both feed HeaderDiscountAmount, and the sum of the two discounts feeds
 * RecapDiscountedAmount and RowTotal. The foreign-currency figures follow a parallel chain. When
 * IsRowTotal is set, the computed getters return zero or null, and the many settable total
 * properties carry figures assigned from outside. Each lookup property opens a new database
 * context on every read and returns a detached result. The unit setters first convert the main
 * quantity, then recompute the alternative price, and then align the invoice quantity and price.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using System.Linq;
using ERP.Core.Components;
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    public partial class DynaInboundProductTransactionRowModel : BaseModel<ProductTransactionRow, IGenericTable<ITableField>>
    {
        private Currency? _currency;

        public Currency? _systemCurrency;

        private DynaInboundProductTransactionModel? _inboundProductTransactionModel;

        private string? _productSupplierReference;

        private string? _foreignCurrencySymbol;

        /// <summary>
        /// Overwritten on every read of OrderHasForeignCurrency. That getter never returns a stale
        /// value from it.
        /// </summary>
        private bool _orderHasForeignCurrency;

        private string? _totalForeignCurrency;

        private bool _totalOrderHasForeignCurrency;

        public decimal? _alternativeValuePerUnit;

        private int _depositLocationId;

        private decimal? _quantityPerPallet;

        private KeyValuePair<string, decimal>? _supplierLotAvailableStock;

        private ProductTransactionRow _linkedProductTransactionRow;

        private DynaInboundProductTransactionModel? _dynaInboundProductTransactionModel;

        private DynaInboundProductTransactionRowModel? _dynaInboundLinkedProductTransactionRowModel;

        private List<DynaInboundProductTransactionRowPalletModel> _dynaInboundProductTransactionRowPalletModels;

        private ProductionOrderRowModel? _productionOrderRowModel;

        private PurchaseOrderRowModel? _purchaseOrderRowModel;

        private decimal _amount;

        private decimal _exchangedAmount;

        public bool _shouldUseQuantityFromBomRouting;

        /// <summary>
        /// Invoice quantity times the invoice price net of the per-unit discount, with nulls taken
        /// as 0, rounded to 2 decimals with Math.Round's default to-even rounding. Example: 10 ×
        /// (2.50 − 0.30) = 22.00.
        /// </summary>
        public decimal RecapAmount { get { return Math.Round(Entity.InvoiceQuantity.GetValueOrDefault() * (
            Entity.InvoiceValuePerUnit.GetValueOrDefault() - Entity.ValuePerUnitDiscount.GetValueOrDefault()),2); } }

        /// <summary>
        /// No per-unit discount is subtracted on the foreign side. The exchanged invoice price is
        /// used as it stands.
        /// </summary>
        public decimal RecapForeignAmount { get { return Math.Round(Entity.InvoiceQuantity.GetValueOrDefault() * Entity.ExchangedInvoiceValuePerUnit.GetValueOrDefault(),2); } }

        /// <summary>
        /// Zero on a total row. Otherwise it applies the row's percentage discounts in cascade,
        /// each on what the previous one left, then the flat discount amount, and returns how much
        /// was taken off.
        /// </summary>
        public decimal RowDiscountAmount
        {
            get
            {
                if (IsRowTotal)
                {
                    return 0;
                }

                var amount = RecapAmount;

                if (Entity.Discount1 != 0)
                {
                    // A null percentage still enters this branch, because a lifted null != 0 is
                    // true, but the product is null and the ?? 0 takes nothing off.
                    amount -= (amount / 100 * Entity.Discount1) ?? 0;
                }
                if (Entity.Discount2 != 0)
                {
                    amount -= (amount / 100 * Entity.Discount2) ?? 0;
                }

                amount -= (Entity.DiscountAmount) ?? 0;

                // Returns the reduction, not the reduced amount. Example: 200 with 10% gives 180,
                // then 5% gives 171, then minus 6 gives 165, so the result is 35.00.
                return Math.Round(RecapAmount - amount, 2);
            }
        }

        public PaymentMethod? PaymentMethod
        {
            get
            {
                if (IsRowTotal)
                {
                    return null;
                }

                // Needs Entity.ProductTransaction to be non-null. A null or zero payment method id
                // yields null without touching the database.
                if (!Entity.ProductTransaction.PaymentMethodId.IsNullOrZero())
                {
                    var paymentMethod = Entity.ProductTransaction.PaymentMethod;

                    if (paymentMethod == null)
                    {
                        // Used only when the navigation property is not loaded. First throws when
                        // no payment method has that id.
                        using var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                        paymentMethod = db.PaymentMethods.First(x => x.Id == Entity.ProductTransaction.PaymentMethodId);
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
                if (IsRowTotal)
                {
                    return 0;
                }

                // Header discounts start from the amount already reduced by the row discounts, so
                // the two never overlap.
                var amount = RecapAmount - RowDiscountAmount;

                if (Entity.ProductTransaction.Discount1 != 0)
                {
                    amount -= (amount / 100 * Entity.ProductTransaction.Discount1) ?? 0;
                }
                if (Entity.ProductTransaction.Discount2 != 0)
                {
                    amount -= (amount / 100 * Entity.ProductTransaction.Discount2) ?? 0;
                }

                // As in PaymentMethod, a null or zero id skips the lookup, and First throws when
                // no row has that id.
                if (!Entity.ProductTransaction.PaymentMethodId.IsNullOrZero())
                {
                    var paymentMethod = Entity.ProductTransaction.PaymentMethod;

                    if (paymentMethod == null)
                    {
                        using var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                        paymentMethod = db.PaymentMethods.First(x => x.Id == Entity.ProductTransaction.PaymentMethodId.Value);
                    }

                    // Payment-method percentages compound on what the header discounts left.
                    // Example: 165 less 10% is 148.50, less 2% is 145.53, so 200 − 35 − 145.53 =
                    // 19.47.
                    if (paymentMethod.Discount1 != 0)
                    {
                        amount -= (amount / 100 * paymentMethod.Discount1);
                    }
                    if (paymentMethod.Discount2 != 0)
                    {
                        amount -= (amount / 100 * paymentMethod.Discount2);
                    }
                }

                return Math.Round(RecapAmount - RowDiscountAmount - amount, 2);
            }
        }

        public decimal DiscountAmount
        {
            get
            {
                // Every read recomputes both parts, and HeaderDiscountAmount recomputes
                // RowDiscountAmount inside it, so a read can query the payment method more than
                // once.
                return RowDiscountAmount + HeaderDiscountAmount;
            }
        }

        public decimal RecapDiscountedAmount
        {
            get
            {
                if (IsRowTotal)
                {
                    return 0;
                }

                // RecapAmount already nets the per-unit discount. Here the row, header and
                // exchanged discounts come off and the expense is added. Reading ExpenseValue
                // opens a database context each time.
                return RecapAmount - DiscountAmount - ExchangedDiscountAmount + ExpenseValue;
            }
        }

        public decimal RecapDiscountedForeignAmount
        {
            get
            {
                if (IsRowTotal)
                {
                    return 0;
                }

                // RowDiscountForeignAmount leaves out the flat discount amount, so it is
                // subtracted here directly.
                return RecapForeignAmount - DiscountForeignAmount - Entity.DiscountAmount.GetValueOrDefault() + ForeignExpenseValue;
            }
        }

        /// <summary>
        /// This and the other auto-properties below carry no logic and are not derived from Entity.
        /// They hold whatever is assigned to them.
        /// </summary>
        public decimal TotalRecapDiscountedForeignAmount { get; set; }
        public decimal TotalDiscountAmount { get; set; }

        public decimal RowDiscountForeignAmount
        {
            get
            {
                if (IsRowTotal)
                {
                    return 0;
                }

                // Same percentage cascade as RowDiscountAmount, but on the foreign amount and
                // without the flat discount amount.
                var amount = RecapForeignAmount;

                if (Entity.Discount1 != 0)
                {
                    amount -= (amount / 100 * Entity.Discount1) ?? 0;
                }
                if (Entity.Discount2 != 0)
                {
                    amount -= (amount / 100 * Entity.Discount2) ?? 0;
                }

                return Math.Round(RecapForeignAmount - amount, 2);
            }
        }

        public decimal HeaderDiscountForeignAmount
        {
            get
            {
                if (IsRowTotal)
                {
                    return 0;
                }

                // Only the document's two percentages apply here. Unlike HeaderDiscountAmount, no
                // payment method discount is taken.
                var amount = RecapForeignAmount - RowDiscountForeignAmount;

                if (Entity.ProductTransaction.Discount1 != 0)
                {
                    amount -= (amount / 100 * Entity.ProductTransaction.Discount1) ?? 0;
                }

                if (Entity.ProductTransaction.Discount2 != 0)
                {
                    amount -= (amount / 100 * Entity.ProductTransaction.Discount2) ?? 0;
                }

                return Math.Round(RecapForeignAmount - RowDiscountForeignAmount - amount, 2);
            }
        }

        public decimal DiscountForeignAmount
        {
            get
            {
                return RowDiscountForeignAmount + HeaderDiscountForeignAmount;
            }
        }

        public decimal ForeignDiscountAmountsTotal { get; set; }

        public bool IsRowTotal { get; set; }

        public int RecapParsedPriceDecimalsNumber { get; set; }

        public int DefaultRecapParsedPriceDecimalsNumber { get; set; }

        public decimal? MainQuantitesTotal { get; set; }
        public decimal? InvoiceQuantitesTotal { get; set; }
        public MeasureUnit? RecapSecondaryMeasureUnit { get; set; }

        public MeasureUnit? RecapInvoiceMeasureUnit { get; set; }

        public decimal RecapAmountsTotal { get; set; }

        public decimal RecapForeignAmountsTotal { get; set; }
        public decimal ExchangedDiscountAmountsTotal { get; set; }
        public decimal TotalDiscountForeignAmount {  get; set; }
        public decimal DiscountAmountsTotal { get; set; }

        public decimal RecapDiscountedAmountsTotal { get; set; }

        public decimal ExpensePerUnitTotal { get; set; }

        public decimal DiscountAmountTotal { get; set; }

        public decimal ExpenseTotal { get; set; }

        public decimal ForeignExpenseTotal { get; set; }

        public decimal UdcTotal { get; set; }

        /// <summary>
        /// An alias of RecapDiscountedAmount, so it is 0 on a total row. RowsTotal is a separate
        /// value that is set, not derived.
        /// </summary>
        public decimal RowTotal { get { return RecapDiscountedAmount; } }

        public decimal RowsTotal { get; set; }

        /// <summary>
        /// &amp;&amp; binds tighter than ||. The result is true when both units are null, or when
        /// both are set and share an Id. If only one is set, the result is false.
        /// </summary>
        public bool AreSecondaryAndInvoiceMeasureUnitEquals => RecapSecondaryMeasureUnit == null && RecapInvoiceMeasureUnit == null || (RecapSecondaryMeasureUnit != null && RecapInvoiceMeasureUnit != null && RecapSecondaryMeasureUnit.Id == RecapInvoiceMeasureUnit.Id);

        public decimal ExpenseValue
        {
            get
            {
                // The helper receives a context that is disposed when the getter returns. Anything
                // it returns must not rely on lazy loading afterwards.
                using var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                return ProductValueUtilsViewModel.GetProductValueRowExpense(Entity, db);
            }
        }

        public decimal ForeignExpenseValue
        {
            get
            {
                using var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                return ProductValueUtilsViewModel.GetProductValueRowNotExchangedExpense(Entity, db);
            }
        }

        /// <summary>
        /// These three helpers work on the entity alone and open no database context here.
        /// </summary>
        public decimal ForeignExpensePerUnit
        {
            get
            {
                return ProductTransactionHelpers.GetExpensePerUnit(Entity);
            }
        }

        public decimal ExchangedExpensePerUnit
        {
            get
            {
                return ProductTransactionHelpers.GetExchangedExpensePerUnit(Entity);
            }
        }

        public decimal ExchangedDiscountAmount
        {
            get
            {
                return ProductTransactionHelpers.GetExchangedDiscountAmount(Entity);
            }
        }

        public decimal SecondaryQuantity
        {
            get
            {
                // Reading SecondaryMeasureUnit resolves unit objects, and MainMeasureUnit queries
                // the database, so each read of this property costs queries.
                if (SecondaryMeasureUnit == null)
                {
                    return 0;
                }

                // The quantity follows the chosen unit. It is the main quantity when the secondary
                // unit is the main unit, otherwise the alternative quantity.
                return SecondaryMeasureUnit.Id == MainMeasureUnitId ? MainQuantity : AlternativeQuantity;
            }
        }

        public MeasureUnit SecondaryMeasureUnit
        {
            get
            {
                if (Entity == null)
                {
                    return null;
                }

                // With all three ids equal, the invoice unit is used. When main differs from
                // invoice, the main unit is used. Otherwise the alternative unit is used. Example:
                // main 1, alternative 2, invoice 1 gives unit 2. Main 1, alternative 2, invoice 2
                // gives unit 1. A null invoice id also differs from main and gives the main unit.
                return MainMeasureUnitId == AlternativeMeasureUnitId && MainMeasureUnitId == InvoiceMeasureUnitId
                    ? InvoiceMeasureUnit
                    : MainMeasureUnitId != InvoiceMeasureUnitId ? MainMeasureUnit : AlternativeMeasureUnit;
            }
        }

        public Certification? Certification
        {
            get
            {
                if (Entity.CertificationId.IsNullOrZero())
                {
                    return null;
                }

                using var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                // A soft-deleted certification yields null, the same as a missing one. The result
                // is untracked, so edits to it are not saved through this context.
                return db.Certifications.Where(x => x.Id == Entity.CertificationId && x.IsDeleted == false).AsNoTracking().FirstOrDefault();
            }
        }

        public CostCenter? CostCenter
        {
            get
            {
                if (Entity.CostCenterId.IsNullOrZero())
                {
                    return null;
                }

                using var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                // Same pattern as Certification: deleted or missing records give null.
                return db.CostCenters.Where(x => x.Id == Entity.CostCenterId && x.IsDeleted == false).AsNoTracking().FirstOrDefault();
            }
        }

        public Declaration? Declaration
        {
            get
            {
                if (Entity.DeclarationId.IsNullOrZero())
                {
                    return null;
                }

                using var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                // Same pattern as Certification: deleted or missing records give null.
                return db.Declarations.Where(x => x.Id == Entity.DeclarationId && x.IsDeleted == false).AsNoTracking().FirstOrDefault();
            }
        }

        public BomDetail? BomDetail
        {
            get
            {
                if (MathExtensions.IsNullOrZero(Entity.ProductId))
                {
                    return null;
                }

                using var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                // Loads the BOM, its product and customer, and both qualities. No ordering is
                // applied, so when several BOM details match the product, which one comes back is
                // up to the database.
                return db.BomDetails.Include(nameof(BomDetail.Bom)).Include(nameof(BomDetail.Bom) + "."
                        + nameof(Bom.Product)).Include(nameof(BomDetail.ProductionQuality)).
                    Include(nameof(BomDetail.Bom) + "." + nameof(Bom.Customer)).Include(nameof(BomDetail.RequestQuality)).
                    Where(x => x.Bom.ProductId == Entity.ProductId).AsNoTracking().FirstOrDefault();
            }
        }

        public PurchaseOrderRow? PurchaseOrderRow
        {
            get
            {
                if (Entity.PurchaseOrderRowId.IsNullOrZero())
                {
                    return null;
                }

                using var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                // No IsDeleted filter is applied here. A missing row gives null, and the order and
                // its supplier come loaded.
                return db.PurchaseOrderRows
                    .Include(nameof(PurchaseOrderRow.PurchaseOrder))
                    .Include(nameof(PurchaseOrderRow.PurchaseOrder) + "." + nameof(PurchaseOrder.Supplier))
                    .Where(x => x.Id == Entity.PurchaseOrderRowId)
                    .AsNoTracking()
                    .FirstOrDefault();
            }
        }

        public ProductionOrderRow? OriginalProductionOrderRow
        {
            get
            {
                if (Entity.OriginalProductionOrderRowId.IsNullOrZero())
                {
                    return null;
                }

                using var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                // Loads the order and its customer. A missing row gives null.
                return db.ProductionOrderRows
                    .Include(nameof(ProductionOrderRow.Order))
                    .Include(nameof(ProductionOrderRow.Order) + "." + nameof(Order.Customer))
                    .Where(x => x.Id == Entity.OriginalProductionOrderRowId)
                    .AsNoTracking()
                    .FirstOrDefault();
            }
        }

        public ProductionOrderRow? ProductionOrderRow
        {
            get
            {
                if (Entity.ProductionOrderRowId.IsNullOrZero())
                {
                    return null;
                }

                using var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                // Same query as OriginalProductionOrderRow, keyed on ProductionOrderRowId instead.
                return db.ProductionOrderRows
                    .Include(nameof(ProductionOrderRow.Order))
                    .Include(nameof(ProductionOrderRow.Order) + "." + nameof(Order.Customer))
                    .Where(x => x.Id == Entity.ProductionOrderRowId)
                    .AsNoTracking()
                    .FirstOrDefault();
            }
        }

        public Destination? Destination
        {
            get
            {
                if (Entity.ProductionOrderRowId.IsNullOrZero())
                {
                    return null;
                }

                using var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                // First throws when the production order row id matches no row.
                var productionOrderRow =
                    db.ProductionOrderRows.Include(nameof(ProductionOrderRow.Order) + "." + nameof(Order.Customer))
                    .Where(x => x.Id == Entity.ProductionOrderRowId).AsNoTracking().First();

                // Matches a non-deleted sales order row on ProductionOrderRow's order id and row
                // number. The deliveries are loaded with their destination and its city.
                var salesOrderRow = db.SalesOrderRows.Include(nameof(SalesOrderRow.Deliveries) + "." + nameof(Delivery.Destination)
                + "." + nameof(Destination.City)).Where(x => x.SalesOrderId == ProductionOrderRow.ProductionOrderId
                && x.RowNumber == ProductionOrderRow.RowNumber && !x.IsDeleted).FirstOrDefault();

                // Only the first loaded delivery is checked. If it has no destination id, the
                // result is null even when later deliveries have one.
                if (salesOrderRow != null && salesOrderRow.Deliveries.Any() && !salesOrderRow.Deliveries.First().DestinationId.IsNullOrZero())
                {
                    return salesOrderRow.Deliveries.First().Destination;
                }

                return null;
            }
        }

        public Delivery? Delivery
        {
            get
            {
                if (Entity.DeliveryId.IsNullOrZero())
                {
                    return null;
                }

                using var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                // Loads the sales order row, its order and the customer. Unlike most lookups here,
                // First throws when the delivery id matches nothing.
                return db.Deliveries.Include(x => x.SalesOrderRow).Include(x => x.SalesOrderRow.Order)
                    .Include(x => x.SalesOrderRow.Order.Customer).Where(x => x.Id == Entity.DeliveryId).AsNoTracking().First();
            }
        }

        public Product? Product
        {
            get
            {
                if (MathExtensions.IsNullOrZero(Entity.ProductId))
                {
                    return null;
                }

                using var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                // Loads the group's material and the product's customer references. A missing
                // product gives null.
                return db.Products.Include(x => x.ProductGroup.Material).Include(x => x.ProductCustomerReferences).Where(x => x.Id == Entity.ProductId).AsNoTracking().FirstOrDefault();
            }
        }

        public Product? LinkedProduct
        {
            get
            {
                if (Entity.LinkedProductId.IsNullOrZero())
                {
                    return null;
                }

                using var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                // First throws when the linked product id matches no product.
                return db.Products.Include(x => x.ProductGroup.Material).Where(x => x.Id == Entity.LinkedProductId)
                    .AsNoTracking().First();
            }
        }

        public ProductGroup ProductGroup
        {
            get
            {
                if (MathExtensions.IsNullOrZero(Entity.ProductId))
                {
                    return null;
                }

                using var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                // Projects only the group. First throws when no product has the row's id.
                return db.Products.Where(x => x.Id == Entity.ProductId).Select(x => x.ProductGroup).AsNoTracking().First();
            }
        }

        public ProductCategory ProductCategory
        {
            get
            {
                if (Entity.ProductCategoryId.IsNullOrZero())
                {
                    return null;
                }

                using var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                // First throws when the category id matches nothing.
                return db.ProductCategories.Where(x => x.Id == Entity.ProductCategoryId).AsNoTracking().First();
            }
        }

        public MeasureUnit MainMeasureUnit
        {
            get
            {
                if (MathExtensions.IsNullOrZero(Entity.MainMeasureUnitId))
                {
                    return null;
                }

                using var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                // First throws when the unit id matches nothing. A null or zero id gives null.
                return db.MeasureUnits.Where(x => x.Id == Entity.MainMeasureUnitId).AsNoTracking().First();
            }
        }

        #region Foreign currency

        /// <summary>
        /// Whether the row's document is in a currency other than the system one.
        /// </summary>
        public bool OrderHasForeignCurrency
        {
            get
            {
                // False when either currency is missing, so an unset currency counts as the system
                // one.
                _orderHasForeignCurrency = Currency != null && SystemCurrency != null && Currency.Id != SystemCurrency.Id;
                return _orderHasForeignCurrency;
            }
        }

        /// <summary>
        /// The symbol of the document's currency when it is a foreign one, else empty.
        /// </summary>
        public string ForeignCurrencySymbol
        {
            get
            {
                // The check before the Symbol read requires Currency to be set.
                _foreignCurrencySymbol = OrderHasForeignCurrency ? Currency.Symbol : string.Empty;
                return _foreignCurrencySymbol;
            }
        }

        /// <summary>
        /// On a total row: the foreign currency symbol of the rows it sums.
        /// </summary>
        public string TotalForeignCurrency
        {
            get => _totalForeignCurrency;
            set
            {
                _totalForeignCurrency = value;
                NotifyPropertyChanged(nameof(TotalForeignCurrency));
            }
        }

        /// <summary>
        /// On a total row: whether the rows it sums are in a foreign currency.
        /// </summary>
        public bool TotalOrderHasForeignCurrency
        {
            get => _totalOrderHasForeignCurrency;
            set
            {
                _totalOrderHasForeignCurrency = value;
                NotifyPropertyChanged(nameof(TotalOrderHasForeignCurrency));
            }
        }

        /// <summary>
        /// As GetIsClosedFromTresholdCheck, with the stored quantity of the row itself left out,
        /// so a row saved before is not counted twice.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> GetIsClosedFromTresholdCheckAsync(int productTransactionRowId, int productId, int? purchaseOrderRowId, decimal quantity, ErpDatabaseContainer dbContext)
        {
            // When productId matches no product, product is null, and the paper-roll check below
            // would dereference it.
            Product product = await dbContext.Products.Include("ProductGroup.Material").FirstOrDefaultAsync(x => x.Id == productId);

            // With a null purchaseOrderRowId, or one that matches nothing, no row is found and the
            // method returns false.
            PurchaseOrderRow purchaseOrderRow = await dbContext.PurchaseOrderRows.FirstOrDefaultAsync(x => x.Id == purchaseOrderRowId);

            // Excludes the row being checked. DefaultIfEmpty makes an empty set sum to 0 instead
            // of failing.
            decimal quantityFromInboundProductTransactions = await dbContext.ProductTransactionRows
                .Where(x => !x.IsDeleted && x.PurchaseOrderRowId == purchaseOrderRowId && x.Id != productTransactionRowId)
                .Select(x => x.MainQuantity)
                .DefaultIfEmpty(0m)
                .SumAsync();

            // The setting multiplies the ordered main quantity as it stands, so 0.95 means 95% of
            // the order.
            decimal threshold = AppSettings.GetValue<decimal>("ManufacturingInformations.AutoCloseInboundRowThresholdPercentage");

            // For the customized-code case, a paper-roll material overrides the setting with 0.9.
            if (CustomizedCode.IsQualeTro() && !((int?)productId).IsNullOrZero() && product.ProductGroup.Material.ProductTypeId == ProductGroupProductTypes.PaperRoll)
            {
                threshold = (decimal)0.9;
            }

            // Example: ordered 1000, threshold 0.95, other rows 600, new quantity 360. Since 960 ≥
            // 950, the result is true.
            return purchaseOrderRow != null && quantityFromInboundProductTransactions + quantity >= purchaseOrderRow.MainQuantity * threshold;
        }

        #endregion

        #region Units, quantities and links

        public int? ProductCategoryId
        {
            get => Entity.ProductCategoryId;
            set
            {
                Entity.ProductCategoryId = value;
                NotifyPropertyChanged(nameof(ProductCategoryId));
            }
        }

        public int? CertificationId
        {
            get => Entity.CertificationId;
            set
            {
                Entity.CertificationId = value;
                NotifyPropertyChanged(nameof(CertificationId));
            }
        }

        public int? DeclarationId
        {
            get => Entity.DeclarationId;
            set
            {
                Entity.DeclarationId = value;
                NotifyPropertyChanged(nameof(DeclarationId));
            }
        }

        /// <summary>
        /// This pass-through and the next two write the entity without raising a change
        /// notification.
        /// </summary>
        public int? DeliveryId
        {
            get => Entity.DeliveryId;
            set => Entity.DeliveryId = value;
        }

        public int? LinkedProductTransactionRowId
        {
            get => Entity.LinkedProductTransactionRowId;
            set => Entity.LinkedProductTransactionRowId = value;
        }

        public int? LinkedProductId
        {
            get => Entity.LinkedProductId;
            set => Entity.LinkedProductId = value;
        }

        public decimal? InvoiceQuantity
        {
            get => Entity.InvoiceQuantity;
            set
            {
                Entity.InvoiceQuantity = value;
                NotifyPropertyChanged(nameof(InvoiceQuantity));
            }
        }

        /// <summary>
        /// Whether the row's document is locked.
        /// </summary>
        public bool IsDocumentLocked => DynaInboundProductTransactionModel?.IsDocumentLocked ?? false;

        /// <summary>
        /// Setting the main unit converts the main quantity into the alternative unit and keeps the
        /// line total the same in both units.
        /// </summary>
        public int MainMeasureUnitId
        {
            get => Entity.MainMeasureUnitId;
            set
            {
                // Order matters here. The conversion must update the alternative quantity before
                // RefreshAlternativeValuePerUnit divides by it.
                Entity.MainMeasureUnitId = value;
                FromMainQuantityToAlternativeQuantity();
                RefreshAlternativeValuePerUnit();

                // When main equals alternative, the invoice takes the main unit, quantity and
                // price. Otherwise an invoice unit equal to the alternative one takes the
                // alternative figures. Any other invoice unit is left unchanged.
                if (Entity.MainMeasureUnitId == Entity.AlternativeMeasureUnitId)
                {
                    Entity.InvoiceMeasureUnitId = Entity.MainMeasureUnitId;
                    Entity.InvoiceQuantity = Entity.MainQuantity;
                    Entity.InvoiceValuePerUnit = Entity.ValuePerUnit;
                }
                else if (Entity.AlternativeMeasureUnitId == Entity.InvoiceMeasureUnitId)
                {
                    Entity.InvoiceQuantity = Entity.AlternativeQuantity;
                    Entity.InvoiceValuePerUnit = AlternativeValuePerUnit;
                }

                NotifyPropertyChanged(nameof(MainMeasureUnitId));
                NotifyPropertyChanged(nameof(InvoiceMeasureUnitId));
            }
        }

        /// <summary>
        /// Setting the alternative unit converts the main quantity into it and keeps the line
        /// total the same in both units.
        /// </summary>
        public int AlternativeMeasureUnitId
        {
            get => Entity.AlternativeMeasureUnitId;
            set
            {
                // Same order as MainMeasureUnitId: convert first, then reprice. The invoice
                // figures are not touched by this setter.
                Entity.AlternativeMeasureUnitId = value;
                FromMainQuantityToAlternativeQuantity();
                RefreshAlternativeValuePerUnit();
                NotifyPropertyChanged(nameof(AlternativeMeasureUnitId));
            }
        }

        /// <summary>
        /// Setting the invoice unit takes the quantity and price of the unit it matches, the
        /// alternative one first; a unit matching neither leaves the invoice figures unchanged.
        /// </summary>
        public int? InvoiceMeasureUnitId
        {
            get => Entity.InvoiceMeasureUnitId;
            set
            {
                Entity.InvoiceMeasureUnitId = value;

                // When main and alternative are the same unit, this branch matches first. The
                // results agree, because the alternative figures then mirror the main ones.
                if (Entity.InvoiceMeasureUnitId == Entity.AlternativeMeasureUnitId)
                {
                    // Reads AlternativeValuePerUnit as it stands, so it should already be
                    // refreshed for the current quantities.
                    Entity.InvoiceQuantity = Entity.AlternativeQuantity;
                    Entity.InvoiceValuePerUnit = AlternativeValuePerUnit;
                }
                else if (Entity.InvoiceMeasureUnitId == Entity.MainMeasureUnitId)
                {
                    Entity.InvoiceQuantity = Entity.MainQuantity;
                    Entity.InvoiceValuePerUnit = Entity.ValuePerUnit;
                }

                NotifyPropertyChanged(nameof(InvoiceMeasureUnitId));
                NotifyPropertyChanged(nameof(InvoiceQuantity));
                NotifyPropertyChanged(nameof(InvoiceValuePerUnit));
            }
        }

        /// <summary>
        /// Converts the main quantity into the alternative unit, rounded to the product group's
        /// decimals; nothing changes when the units cannot be converted.
        /// </summary>
        public void FromMainQuantityToAlternativeQuantity()
        {
            // A null grammage is passed as 0. When TryConvert fails, AlternativeQuantity keeps its
            // old value and no notice is raised.
            if (MeasureUnitsHelpers.TryConvert(Entity.ProductId, Entity.MainMeasureUnitId, Entity.AlternativeMeasureUnitId, Entity.Dimension1, Entity.Dimension2, Entity.Grammage ?? 0, Entity.MainQuantity, out decimal convertedQuantity))
            {
                // The alternative price is not refreshed here. Callers that change the quantity
                // call RefreshAlternativeValuePerUnit afterwards, as the unit setters do.
                Entity.AlternativeQuantity = Math.Round(convertedQuantity, DecimalsNumber);
                NotifyPropertyChanged(nameof(AlternativeQuantity));
            }
        }

        /// <summary>
        /// The invoice quantity follows the main quantity only when it was aligned before the
        /// change: the main or the alternative quantity, by the invoice unit.
        /// </summary>
        public void FromMainQuantityToInvoiceQuantity(bool isInvoiceQuantityAligned)
        {
            // The caller has to work out alignment before changing the main quantity, because
            // afterwards the old value is gone.
            if (!isInvoiceQuantityAligned)
            {
                return;
            }

            // The main unit is checked first. An invoice unit matching neither keeps its quantity,
            // yet the notification below is still raised.
            if (Entity.InvoiceMeasureUnitId == Entity.MainMeasureUnitId)
            {
                Entity.InvoiceQuantity = Entity.MainQuantity;
            }
            else if (Entity.InvoiceMeasureUnitId == Entity.AlternativeMeasureUnitId)
            {
                Entity.InvoiceQuantity = Entity.AlternativeQuantity;
            }

            NotifyPropertyChanged(nameof(InvoiceQuantity));
        }

        /// <summary>
        /// The price per alternative unit that keeps the line total of the main unit: value per
        /// unit times main quantity over alternative quantity (0 with no alternative quantity).
        /// </summary>
        public void RefreshAlternativeValuePerUnit()
        {
            // A zero alternative quantity gives 0 instead of dividing by zero. Example: 2.00 per
            // unit × 500 main ÷ 250 alternative = 4.0000000, rounded to 7 decimals.
            AlternativeValuePerUnit = Entity.AlternativeQuantity == 0 ? 0 : decimal.Round((Entity.ValuePerUnit ?? 0) * Entity.MainQuantity / Entity.AlternativeQuantity, 7);
            NotifyPropertyChanged(nameof(AlternativeValuePerUnit));
        }

        #endregion

    }
}
