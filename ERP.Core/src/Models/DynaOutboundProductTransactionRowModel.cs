/*
 * Wraps one outbound transport-document row entity and derives its amounts, related records and
 * display strings from it. The amounts form a chain. RecapAmount is quantity times net unit price.
 * Row discounts, then header and payment-method discounts, are taken off it in cascade. The levy
 * and VAT are then added, and the row totals sum these pieces. Most lookups open a fresh database
 * context on each access, and many read rows untracked, so every property read is its own query.
 * Rows flagged IsRowTotal skip the discount and payment-method logic and give 0 or null.
 */
using ERP.Database;
using System.Collections.Generic;
using ERP.Database.Views;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Linq;
using ERP.Core.ViewModels;
using static ERP.Domain.Components.AppSettings;
using System.Data.Entity;
using ERP.Domain;

namespace ERP.Core.Models {
    /// <summary>
    /// Modello dei righe di DDT in uscita in movimentazione contabile
    /// </summary>
    public partial class DynaOutboundProductTransactionRowModel : BaseModel<ProductTransactionRow, IGenericTable<ITableField>> {
        #region Constructors

        public DynaOutboundProductTransactionRowModel() : base() { }

        /// <summary>
        /// A null entity is replaced by an empty ProductTransactionRow, so Entity is never null
        /// after this constructor.
        /// </summary>
        public DynaOutboundProductTransactionRowModel(ProductTransactionRow entity) : base(entity ?? new ProductTransactionRow()) { }

        /// <summary>
        /// Loads the entity by id through the given context; the overload below also passes
        /// navigation paths to include.
        /// </summary>
        public DynaOutboundProductTransactionRowModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }

        public DynaOutboundProductTransactionRowModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }

        #endregion

        #region Proprietà negate all'entità
        private Quality _productionQuality;

        private ERP.Database.Views.OutboundProductTransactionRowItem _item;

        private DynaOutboundProductTransactionModel _outboundProductTransactionModel;

        private bool? _isUdcHandled;

        private int? _decimalsNumber;
        public int? _priceDecimalsNumber;
        private bool _isChecked;
        private decimal? _alternativeValuePerUnit;
        private bool _isForcingDelivery;
        private int? _salesOrderRowId;
        private SalesOrderRowModel _salesOrderRowModel;
        private BomModel _bomModel;
        private PurchaseOrderRowModel _purchaseOrderRowModel;
        private ProductModel _productModel;
        private ProductionOrderRowModel _productionOrderRowModel;
        private decimal _balance;
        private decimal _rowsRecapAmount;

        /// <summary>
        /// Invoice quantity times the invoice unit price net of the absolute per-unit discount,
        /// with missing values taken as 0, rounded to 2 decimals. Example: InvoiceQuantity 10,
        /// InvoiceValuePerUnit 22, ValuePerUnitDiscount 2 gives 10 x 20 = 200.
        /// </summary>
        public decimal RecapAmount => Math.Round((Entity.InvoiceQuantity ?? 0) * ((Entity.InvoiceValuePerUnit ?? 0) - (Entity.ValuePerUnitDiscount ?? 0)), 2);

        public decimal RowDiscountAmount {
            get {
                // Total rows carry no row discount, which also zeroes this part of DiscountAmount
                // for them.
                if (IsRowTotal) {
                    return 0;
                }
                // The two row percentages are applied in cascade, the second on the amount already
                // reduced by the first. Example: 200 with Discount1 10 gives 180, then Discount2 5
                // gives 171, so the result is 200 - 171 = 29.
                decimal amount1 = RecapAmount;
                if (Entity.Discount1 != 0 && Entity.Discount1 != null) {
                    amount1 -= (amount1 / 100) * Entity.Discount1.Value;
                }

                if (Entity.Discount2 != 0 && Entity.Discount2 != null) {
                    amount1 -= (amount1 / 100) * Entity.Discount2.Value;
                }

                // Returns the amount removed, not the net amount, rounded to 2 decimals.
                return Math.Round(RecapAmount - amount1, 2);
            }
        }

        public PaymentMethod PaymentMethod {
            get {
                // Relies on Entity.ProductTransaction being set; a zero or null payment method id
                // gives null.
                if (IsRowTotal) { return null; }
                if (Entity.ProductTransaction.PaymentMethodId.IsNullOrZero() == false) {
                    // When the navigation is not loaded, the method is read through a new context;
                    // First throws if no payment method has that id.
                    if (Entity.ProductTransaction.PaymentMethod == null)
                        using (var dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
                            .SelectedConnectionString)) {
                            return dbContext.PaymentMethods.First(x => x.Id == Entity.ProductTransaction.PaymentMethodId);
                        }
                    else
                        return Entity.ProductTransaction.PaymentMethod;
                }
                return null;
            }
        }
        public decimal HeaderDiscountAmount { get {
                // The setting is read on every access, so a change to it affects the next read.
                bool addHeaderDiscountsInRowValuePerUnitForOutBoundTransaction = ERP.Domain.Components.AppSettings.GetValue<bool>("DepositInformations.AdvanceInvoiceAdvancedProcedureAddHeaderAndPaymentMethodDiscountsInRowValuePerUnit");
                return GetHeaderDiscountAmount(addHeaderDiscountsInRowValuePerUnitForOutBoundTransaction);
            } }
        
        
        /// <summary>
        /// Gives the amount taken off by the document header discounts and the payment-method
        /// discounts. These are applied after the row discounts.
        /// </summary>
        public decimal GetHeaderDiscountAmount(bool addHeaderAndPaymentMethodDiscountsInRowValuePerUnit) {
            if (IsRowTotal) {
                return 0;
            }

            // This early exit only applies when the flag is on and the row is already saved
            // (non-zero id). Unsaved rows always go on to the cascade below.
            if (addHeaderAndPaymentMethodDiscountsInRowValuePerUnit && ((int?)Entity.Id).IsNullOrZero() == false) {
                // Needs OutboundProductTransactionModel and its transaction type model to be set.
                if (OutboundProductTransactionModel.TransactionTypeModel.Entity.IsAdvanceInvoiceDocument) {
                    return 0;
                }

                using (var dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
                    // A non-deleted link counts in three cases: link type 1 or 3 naming this row
                    // on either side, or link type 2 naming it as ProductTransactionRowId only.
                    // Any such link gives no header discount.
                    if (dbContext.ProductTransactionRowLinks.Any(x => ((((int)x.LinkType == 1) && (x.ProductTransactionRowId == Entity.Id || x.LinkedProductTransactionRowId == Entity.Id))
                    || ((int)x.LinkType == 3 && (x.ProductTransactionRowId == Entity.Id || x.LinkedProductTransactionRowId == Entity.Id))
                    || ((int)x.LinkType == 2 && x.ProductTransactionRowId == Entity.Id)) && !x.IsDeleted)) {
                        return 0;
                    }
                }
            }

            {
                // Starts from the amount net of row discounts, so RowDiscountAmount is computed
                // again here.
                decimal amount = RecapAmount - RowDiscountAmount;
                // Header percentages cascade like the row ones. Example: net 171 with header
                // Discount1 10 gives 153.9.
                if (Entity.ProductTransaction.Discount1 != 0 && Entity.ProductTransaction.Discount1 != null) {
                    amount -= (amount / 100) * Entity.ProductTransaction.Discount1.Value;
                }

                if (Entity.ProductTransaction.Discount2 != 0 && Entity.ProductTransaction.Discount2 != null) {
                    amount -= (amount / 100) * Entity.ProductTransaction.Discount2.Value;
                }

                // Payment-method discounts cascade on what the header discounts left. Example:
                // 153.9 with a payment discount of 2 gives 150.822.
                if (Entity.ProductTransaction.PaymentMethodId.IsNullOrZero() == false) {
                    PaymentMethod paymentMethod = Entity.ProductTransaction.PaymentMethod;
                    if (paymentMethod == null) {
                        using (var dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
                            // First throws when the id names no payment method.
                            paymentMethod = dbContext.PaymentMethods.First(x => x.Id == Entity.ProductTransaction.PaymentMethodId.Value);
                        }
                    }

                    if (paymentMethod.Discount1 != 0) {
                        amount -= (amount / 100) * paymentMethod.Discount1;
                    }

                    if (paymentMethod.Discount2 != 0) {
                        amount -= (amount / 100) * paymentMethod.Discount2;
                    }
                }

                // Continuing the example: 171 - 150.822 = 20.178, which rounds to 20.18. This is
                // the header and payment-method discount together.
                return Math.Round(RecapAmount - RowDiscountAmount - amount, 2);
            }
        }
        /// <summary>
        /// Sums the row and header discounts with the row's absolute discount amount, a missing one
        /// counting as 0.
        /// </summary>
        public decimal DiscountAmount => RowDiscountAmount + HeaderDiscountAmount + (Entity.DiscountAmount ?? 0);
        /// <summary>
        /// Zero on total rows. RowsRecapAmount keeps the net value for every row.
        /// </summary>
        public decimal RecapDiscountedAmount => IsRowTotal == false ? RecapAmount - DiscountAmount : 0;
        /// <summary>
        /// The row's amount net of its row, header and absolute discounts, whatever the row is
        /// (the recap's VAT bases add these up per VAT).
        /// </summary>
        public decimal RowsRecapAmount => RecapAmount - DiscountAmount;
        /// <summary>
        /// The CONAI packaging levy of the row for the document's customer (none without a
        /// customer or a product), as the advance invoices compute it.
        /// </summary>
        public decimal ConaiAmount
        {
            get
            {
                // The customer comes from the outbound document model when it is set, otherwise
                // from the entity's own transaction.
                var customerId = OutboundProductTransactionModel?.Entity.CustomerId ?? Entity.ProductTransaction?.CustomerId;
                // No levy without a customer or product, or when the row has neither a transaction
                // nor a levy price date to price on.
                if (customerId.IsNullOrZero() || Entity.ProductId == 0 || (Entity.ProductTransaction == null && !Entity.ConaiPriceDate.HasValue))
                {
                    return 0;
                }
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Customer ceilings are included because the levy helper receives the
                    // customer; both reads are untracked.
                    var customer = dbContext.Customers.Include("CustomerConaiCeilings").AsNoTracking().FirstOrDefault(x => x.Id == customerId);
                    var product = dbContext.Products.AsNoTracking().FirstOrDefault(x => x.Id == Entity.ProductId);
                    if (customer == null || product == null)
                    {
                        return 0;
                    }
                    // The levy is computed on the main quantity, with the same context passed on
                    // to the helper.
                    return ProductTransactionHelpers.GetAdvanceInvoiceConaiAmount(Entity, product, customer, Entity.MainQuantity, dbContext);
                }
            }
        }
        /// <summary>
        /// The VAT the row should bear: its VAT rate on its net amount plus the levy (as a sales
        /// order row's VAT amount); 0 without a VAT.
        /// </summary>
        public decimal TheoricalVatAmount
        {
            get
            {
                var vat = Vat;
                // Unrounded. Example: net 150, levy 2, VAT 22 gives 152 / 100 x 22 = 33.44. Vat
                // and ConaiAmount each open their own context on every read.
                return vat == null ? 0 : (RowsRecapAmount + ConaiAmount) / 100 * vat.Percentage;
            }
        }
        /// <summary>
        /// The row's invoiced total: net amount, levy and VAT.
        /// </summary>
        public decimal InvoiceAmount => RowsRecapAmount + ConaiAmount + TheoricalVatAmount;
        /// <summary>
        /// Rounded to 2 decimals for display and for RowTotal; the unrounded values stay in the
        /// properties above.
        /// </summary>
        public decimal RecapConaiAmount => Math.Round(ConaiAmount, 2);
        public decimal RecapTheoricalVatAmount => Math.Round(TheoricalVatAmount, 2);
        public bool IsRowTotal { get; set; }
        public bool IsFinalTotal { get; set; }
        public int RecapParsedPriceDecimalsNumber { get; set; }
        public bool IsPalletMovementTotal { get; set; }
        public decimal? MainQuantitesTotal { get; set; }
        public decimal? InvoiceQuantitesTotal { get; set; }
        public MeasureUnit RecapSecondaryMeasureUnit { get; set; }
        public MeasureUnit RecapInvoiceMeasureUnit { get; set; }
        public decimal RecapAmountsTotal { get; set; }
        public decimal DiscountAmountsTotal { get; set; }
        public decimal RecapDiscountedAmountsTotal { get; set; }
        public decimal ExpensePerUnitTotal { get; set; }
        public decimal ExpenseTotal { get; set; }
        public decimal RecapConaiAmountTotal { get; set; }
        public decimal RecapVatAmountTotal { get; set; }
        public decimal UdcTotal { get; set; }
        public Vat RecapVat { get; set; }
        public decimal RecapVatAmount { get; set; }
        /// <summary>
        /// A row counts as a VAT total row only when RecapVat has been assigned.
        /// </summary>
        public bool IsRowVatTotal => RecapVat != null;
        /// <summary>
        /// Adds the discounted amount, expense, rounded levy and rounded VAT. On total rows the
        /// discounted amount is 0, but the expense, levy and VAT still count.
        /// </summary>
        public decimal RowTotal => RecapDiscountedAmount + ExpenseValue + RecapConaiAmount + RecapTheoricalVatAmount;

        public decimal RowsTotal { get; set; }

        /// <summary>
        /// The same sum as RowTotal without the VAT term.
        /// </summary>
        public decimal RowTotalWithoutVat => RecapDiscountedAmount + ExpenseValue + RecapConaiAmount;

        public decimal RowsTotalWithoutVat { get; set; }

        /// <summary>
        /// Equal when both units are missing or both are set with the same Id. One missing and one
        /// set counts as different.
        /// </summary>
        public bool AreSecondaryAndInvoiceMeasureUnitEquals => (RecapSecondaryMeasureUnit == null && RecapInvoiceMeasureUnit == null)
            || (RecapSecondaryMeasureUnit != null && RecapInvoiceMeasureUnit != null && RecapSecondaryMeasureUnit.Id == RecapInvoiceMeasureUnit.Id);
        #endregion Proprietà negate all'entità

        #region Proprietà calcolate

        public decimal ExpenseValue {
            get {
                // The expense is read from the database through a fresh context on every access.
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
                    return ProductValueUtilsViewModel.GetProductValueRowExpense(Entity, context);
                }
            }
        }

        public decimal SecondaryQuantity {
            get {
                // No secondary unit means no secondary quantity.
                if (SecondaryMeasureUnit == null) {
                    return 0;
                }

                // When the secondary unit is the main unit, the main quantity is shown; otherwise
                // the alternative quantity is.
                if (SecondaryMeasureUnit.Id == MainMeasureUnitId) {
                    return MainQuantity;
                }

                return AlternativeQuantity;
            }
        }

        public MeasureUnit SecondaryMeasureUnit {
            get {
                if (Entity == null) {
                    return null;
                }

                // Three cases. All three unit ids equal gives the invoice unit. Main differing
                // from invoice gives the main unit. Main equal to invoice with a different
                // alternative gives the alternative unit.
                return MainMeasureUnitId == AlternativeMeasureUnitId && MainMeasureUnitId == InvoiceMeasureUnitId ? InvoiceMeasureUnit : MainMeasureUnitId != InvoiceMeasureUnitId ? MainMeasureUnit : AlternativeMeasureUnit;
            }
        }

        public ERP.Database.Vat Vat {
            get {
                // Null for a missing or zero VAT id; otherwise the rate is read untracked on every
                // access.
                if (Entity.VatId.IsNullOrZero()) {
                    return null;
                }

                using (var dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
                    return dbContext.Vats.Where(x => x.Id == Entity.VatId).AsNoTracking().FirstOrDefault();
                }
            }
        }

        public BomDetail BomDetail {
            get {
                // Picks the first bill-of-materials detail whose bill belongs to the row's
                // product, loaded with its components, routing pallet type, box and qualities.
                if (((int?)Entity.ProductId).IsNullOrZero()) {
                    return null;
                }

                using (var dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
                    return dbContext.BomDetails.
                        Include("Bom.BomComponents.BomRouting.PalletType").Include("FefcoBox").
                        Include("Bom.Product").
                        Include("ProductionQuality").Include("RequestQuality").
                        Where(x => x.Bom.ProductId == Entity.ProductId).AsNoTracking().FirstOrDefault();
                }
            }
        }

        public PurchaseOrderRow PurchaseOrderRow {
            get {
                if (Entity.PurchaseOrderRowId.IsNullOrZero()) {
                    return null;
                }

                using (var dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
                    // The supplier comes along with the order so the row can be shown without
                    // further queries.
                    return dbContext.PurchaseOrderRows.
                        Include("PurchaseOrder").Include("PurchaseOrder.Supplier").
                        Where(x => x.Id == Entity.PurchaseOrderRowId).AsNoTracking().FirstOrDefault();
                }
            }
        }

        public string PurchaseOrderRowString {
            get {
                PurchaseOrderRow purchaseOrderRow = PurchaseOrderRow;
                if (purchaseOrderRow == null) {
                    return "";
                }

                // Shows the order's document number, a dot and the row number in two digits as
                // stored. Example: RowNumber 4 gives ".04".
                return purchaseOrderRow.PurchaseOrder.DocumentNumber + "." + purchaseOrderRow.RowNumber.ToString("00");
            }
        }

        public ProductionOrderRow OriginalProductionOrderRow {
            get {
                if (Entity.OriginalProductionOrderRowId.IsNullOrZero()) {
                    return null;
                }

                using (var dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
                    // Loads the production row the row originally came from, with its order and
                    // customer.
                    return dbContext.ProductionOrderRows.
                        Include("Order").Include("Order.Customer").
                        Where(x => x.Id == Entity.OriginalProductionOrderRowId).AsNoTracking().FirstOrDefault();
                }
            }
        }

        public ProductionOrderRow ProductionOrderRow {
            get {
                if (Entity.ProductionOrderRowId.IsNullOrZero()) {
                    return null;
                }

                using (var dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
                    // Includes the row's deliveries with their transaction rows and the order's
                    // customer.
                    return dbContext.ProductionOrderRows.
                        Include("Deliveries.ProductTransactionRows").Include("Order.Customer"). 
                        Where(x => x.Id == Entity.ProductionOrderRowId).AsNoTracking().FirstOrDefault();
                }
            }
        }

        public string ProductionOrderRowString {
            get {
                ProductionOrderRow row = ProductionOrderRow;
                if (row == null) {
                    return "";
                }

                // Unlike the purchase string, the row number is shown plus one. Example: RowNumber
                // 0 gives ".01".
                return row.Order.DocumentNumber + "." + (row.RowNumber + 1).ToString("00");
            }
        }

        /// <summary>
        /// One year after the production date found below, or null when none is found.
        /// </summary>
        public DateTime? ProductionOrderRowExpiringDate => FirstTransactionRowPalletProdDate?.AddYears(1);
        

        public DateTime? FirstTransactionRowPalletProdDate {
            get {
                // First source: the first pallet's production row. The first such row is taken
                // from a transformation document for the same product with a positive quantity,
                // and its issue date is used, else its document date. Once pallets exist this
                // result is returned even when it is null.
                if (ProductTransactionRowPallets.Any()) {
                    int? inboundId = ProductTransactionRowPallets.FirstOrDefault().Pallet.ProductionOrderRowId;
                    using (var dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {

                        return dbContext.ProductTransactionRows.Include(p => p.ProductTransaction)
                           .Include(p => p.ProductTransaction.TransactionType)
                           .Where(x =>
                               x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.TransformationTreatmentId
                               && !x.IsDeleted
                               && x.ProductId == Entity.ProductId
                               && x.MainQuantity > 0
                               && x.ProductionOrderRowId == inboundId)
                           .Select(x => x.ProductTransaction.IssueDate != null ? x.ProductTransaction.IssueDate : (DateTime?)x.ProductTransaction.DocumentDate)
                           .FirstOrDefault();
                    }
                }
                // Second source: the production row matching the sales order row by order id and
                // row number. Each use of Delivery runs its own query.
                if (Delivery != null && Delivery.SalesOrderRow != null) {
                    using (var dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
                        ProductionOrderRow productionOrderRow = dbContext.ProductionOrderRows.Where(x => x.ProductionOrderId == Delivery.SalesOrderRow.SalesOrderId
                                                                            && x.RowNumber == Delivery.SalesOrderRow.RowNumber
                                                                            && !x.IsDeleted)
                                                                        .FirstOrDefault();
                        if (productionOrderRow != null) {
                            return new ProductionOrderRowModel(productionOrderRow).ProductionDate;
                        }

                    }
                }
                // Last source: the row's own production order row navigation.
                if (Entity.ProductionOrderRowId.IsNullOrZero() == false) {
                    return new ProductionOrderRowModel(Entity.ProductionOrderRow).ProductionDate;
                }

                return null;
            }
        }

        public Delivery Delivery {
            get {
                if (Entity.DeliveryId.IsNullOrZero()) {
                    return null;
                }

                using (var dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
                    // Both the sales order side and the production order side are included, since
                    // DeliveryString may use either one.
                    return dbContext.Deliveries.
                        Include("SalesOrderRow.Product").Include("SalesOrderRow.Order.Customer").Include("SalesOrderRow.Order.ProductionOrderRows").
                        Include("ProductionOrderRow.Order").
                        Where(x => x.Id == Entity.DeliveryId).AsNoTracking().FirstOrDefault();
                }
            }
        }

        public string DeliveryString {
            get {
                Delivery delivery = Delivery;
                if (delivery != null) {
                    // A delivery with a sales order row is shown by that row; otherwise by its
                    // production order row, in both cases with the row number plus one.
                    if (delivery.SalesOrderRowId.HasValue)
                        return delivery.SalesOrderRow.Order.DocumentNumber + "." + (delivery.SalesOrderRow.RowNumber + 1).ToString("00");
                    else
                        return delivery.ProductionOrderRow.Order.DocumentNumber + "." + (delivery.ProductionOrderRow.RowNumber + 1).ToString("00");
                }

                return "";
            }
        }

        public Charge Charge {
            get {
                if (Entity.ChargeId.IsNullOrZero()) {
                    return null;
                }

                using (var dbContext = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
                    // Loaded with its sales order row and order, untracked.
                    return dbContext.Charges.Include("SalesOrderRow").Include("SalesOrderRow.Order").Where(x => x.Id == Entity.ChargeId).AsNoTracking().FirstOrDefault();
                }
            }
        }

        #endregion Proprietà calcolate

        #region Links and set-up

        public int? PurchaseOrderRowId
        {
            get => Entity.PurchaseOrderRowId;
            set
            {
                // Writes straight to the entity and raises the change notification for bindings.
                Entity.PurchaseOrderRowId = value;
                NotifyPropertyChanged(nameof(PurchaseOrderRowId));
            }
        }

        /// <summary>
        /// The production row's delivery the row ships, kept as the row's delivery.
        /// </summary>
        public int? ProductionOrderRowDeliveryId
        {
            get => Entity.DeliveryId;
            set
            {
                // Stored in the entity's DeliveryId field, so it and the Delivery property read
                // the same value.
                Entity.DeliveryId = value;
                NotifyPropertyChanged(nameof(ProductionOrderRowDeliveryId));
            }
        }

        /// <summary>
        /// Needs OutboundProductTransactionModel and its transaction type model to be set.
        /// </summary>
        public bool IsAccountTypeIdSupplier => OutboundProductTransactionModel.TransactionTypeModel.IsAccountTypeIdSupplier;

        /// <summary>
        /// Starts a new row: the levy price date (transport date where the setting says so, else
        /// the document date), and no carried-over quantities, prices or discounts.
        /// </summary>
        public void InitializeProperties()
        {
            // The inner else belongs to the settings check. The outer else covers a row without a
            // transaction, which takes today's date.
            if (Entity.ProductTransaction != null)
                if (ERP.Domain.Components.AppSettings.GetValue<bool>("DepositInformations.ShouldUseTransportDateTime") && Entity.ProductTransaction.TransportDateTime.HasValue)
                    Entity.ConaiPriceDate = Entity.ProductTransaction.TransportDateTime.Value.Date;
                else
                    Entity.ConaiPriceDate = Entity.ProductTransaction.DocumentDate;
            else
                Entity.ConaiPriceDate = DateTime.Now.Date;

            Entity.MainQuantity = decimal.Zero;
            Entity.ValuePerUnit = default(decimal);
            Entity.AlternativeQuantity = decimal.Zero;
            // The alternative price is reset through the model property rather than on Entity
            // directly.
            AlternativeValuePerUnit = default(decimal);
            Entity.InvoiceQuantity = default(decimal);
            Entity.InvoiceValuePerUnit = default(decimal);
            // Creation date is stamped with the current time each time the row is initialised.
            Entity.CreationDate = DateTime.Now;
            Entity.Discount1 = default(decimal);
            Entity.Discount2 = default(decimal);
            Entity.ValuePerUnitDiscount = default(decimal);
        }

        #endregion


        /// <summary>
        /// In tray assembly mode an assembled row is priced at the assembly price of its product
        /// for the document's partners and date.
        /// </summary>
        private void _setTrayAssemblyPrice(ErpDatabaseContainer dbContext)
        {
            // Skips when tray assembly is off, the row is not assembled, or it has no product.
            if (!ERP.Domain.Helpers.TrayAssemblyHelper.IsTrayAssembly || !Entity.IsAssembled || Entity.ProductId == 0)
            {
                return;
            }

            // Partners and date come from the outbound document model when present, otherwise from
            // the entity's transaction. Without either the price is left unchanged.
            var productTransaction = OutboundProductTransactionModel?.Entity ?? Entity.ProductTransaction;
            if (productTransaction == null)
            {
                return;
            }

            // A null context is replaced by one created here, and only that one is disposed. A
            // context passed in stays open for the caller.
            var disposeOfDbContext = dbContext == null;
            dbContext ??= new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            try
            {
                // Goes through the ValuePerUnit property, not the entity field.
                ValuePerUnit = ERP.Core.Helpers.TrayAssemblyHelper.GetAssemblyPrice(dbContext, ERP.Domain.Helpers.TrayAssemblyHelper.TrayAssemblyCode,
                    productTransaction.SupplierId, productTransaction.InvoiceCustomerId, productTransaction.CustomerId, Entity.ProductId, productTransaction.DocumentDate);
            }
            finally
            {
                if (disposeOfDbContext)
                    dbContext.Dispose();
            }
        }

        /// <summary>
        /// Keeps a packing list made of one line (UDC number x quantity per pallet) in step with the
        /// row's quantity and UDC number; a list of several lines was made by hand and is left.
        /// </summary>
        private void _checkAndSetPackingList(ErpDatabaseContainer dbContext)
        {
            // Only non-deleted lines count, so a line soft-deleted earlier does not block the
            // single-line case.
            var packingLists = Entity.ProductTransactionRowPackingLists.Where(x => !x.IsDeleted).ToList();
            if (packingLists.Count > 1)
            {
                return;
            }

            var packingList = packingLists.FirstOrDefault();
            // A zero UDC number or quantity soft-deletes the single line rather than removing it
            // from the collection.
            if (Entity.UdcNumber == 0 || Entity.MainQuantity == 0)
            {
                if (packingList != null)
                {
                    packingList.IsDeleted = true;
                }
                return;
            }

            if (packingList == null)
            {
                // A new line is linked on both sides: its row reference and the row's collection.
                packingList = new ProductTransactionRowPackingList { ProductTransactionRow = Entity };
                Entity.ProductTransactionRowPackingLists.Add(packingList);
            }
            packingList.UdcNumber = Entity.UdcNumber;
            // Rounds up so a partial pallet counts as one. Example: quantity 1050 with UdcNumber
            // 100 gives ceiling(10.5) = 11 pallets.
            packingList.PalletQuantity = (int)Math.Ceiling(Entity.MainQuantity / Entity.UdcNumber);
        }

        /// <summary>
        /// The unit price of a row taken from an order row: the price given, else the order row's
        /// price, else the catalogue lot price, in the order row's unit (the main or the
        /// alternative one).
        /// </summary>
        private void _setvaluePerUnit(decimal? valuePerUnit, SalesOrderRow salesOrderRow, decimal catalogPrice, ErpDatabaseContainer dbContext)
        {
            // A price of 0 on the order row counts as missing and falls back to the catalogue
            // price; an explicit valuePerUnit always wins, even 0.
            var price = valuePerUnit ?? (salesOrderRow.Price != 0 ? salesOrderRow.Price : catalogPrice);
            // The price is used as is when the order row is in the main unit or the row has no
            // alternative quantity.
            if (salesOrderRow.MeasureUnitId == Entity.MainMeasureUnitId || Entity.AlternativeQuantity == 0)
            {
                ValuePerUnit = price;
            }
            else
            {
                // Otherwise it is converted to a price per main unit and rounded to 7 decimals.
                // Example: 2 per alternative unit, AlternativeQuantity 500, MainQuantity 100 gives
                // 2 x 500 / 100 = 10. MainQuantity must be non-zero on this path.
                ValuePerUnit = decimal.Round(price * Entity.AlternativeQuantity / Entity.MainQuantity, 7);
            }
        }
    }
}
