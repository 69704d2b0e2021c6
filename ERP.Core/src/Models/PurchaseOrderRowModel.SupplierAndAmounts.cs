/*
 * Exposes read-only data for one purchase order row, pulled from the row entity, its purchase
 * order and fresh database queries: machine details through BOM routings, supplier and deposit
 * lookups, surface and volume totals, related transactions, charges and arrivals, and discount and
 * amount figures. Most getters open a new ErpDatabaseContainer on the selected connection string
 * on every read and return a new result each time. Only ProductionOrderRowModel, SupplierModel,
 * DepositModel and ProductTransactionRowsViewListViewModel keep their first result in a backing
 * field. Amount chains row, order and payment-method discounts one after another, while
 * DiscountValue totals only the row's own discounts.
 */
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    public partial class PurchaseOrderRowModel : BaseModel<PurchaseOrderRow, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Looks for BOM components whose routing uses the tool's product as a non-deleted
        /// material, keeps those belonging to the LastBomModel BOM, and returns the first routing
        /// machine's description. With no LastBomModel the result is an empty string, but when
        /// nothing matches FirstOrDefault returns null instead.
        /// </summary>
        public string MachineDescriptionFromTool
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The query is deferred and runs only at FirstOrDefault, so it must finish
                    // inside this using block while the context is still open.
                    var relatedBomComponents = context.BomComponents.Include("BomRouting.BomRoutingMaterials").Where(x =>
                        LastBomModel != null && x.BomRouting.BomRoutingMaterials.
                            Any(y => y.ProductId == ToolModel.Entity.ProductId && !y.IsDeleted));
                    if (relatedBomComponents != null && LastBomModel != null)
                    {
                        return relatedBomComponents.Include("BomRouting.Machine").Where(x =>
                            x.BomId == LastBomModel.Entity.Id && !x.IsDeleted).Select(x => x.BomRouting.Machine.Description).FirstOrDefault();
                    }

                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Same lookup as MachineDescriptionFromTool, but matches the StereoDefinitionModel product
        /// and returns the machine Code.
        /// </summary>
        public string MachineCodeFromStereoDefinition
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var relatedBomComponents = context.BomComponents.Include("BomRouting.BomRoutingMaterials").Where(x =>
                        LastBomModel != null && x.BomRouting.BomRoutingMaterials.
                            Any(y => y.ProductId == StereoDefinitionModel.Entity.ProductId && !y.IsDeleted));
                    if (relatedBomComponents != null && LastBomModel != null)
                    {
                        return relatedBomComponents.Include("BomRouting.Machine").Where(x =>
                            x.BomId == LastBomModel.Entity.Id && !x.IsDeleted).Select(x => x.BomRouting.Machine.Code).FirstOrDefault();
                    }

                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Same match as MachineCodeFromStereoDefinition, but returns the machine Description; a
        /// missing match yields null, not an empty string.
        /// </summary>
        public string MachineDescriptionFromStereoDefinition
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var relatedBomComponents = context.BomComponents.Include("BomRouting.BomRoutingMaterials").Where(x =>
                        LastBomModel != null && x.BomRouting.BomRoutingMaterials.
                            Any(y => y.ProductId == StereoDefinitionModel.Entity.ProductId && !y.IsDeleted));
                    if (relatedBomComponents != null && LastBomModel != null)
                    {
                        return relatedBomComponents.Include("BomRouting.Machine").Where(x =>
                            x.BomId == LastBomModel.Entity.Id && !x.IsDeleted).Select(x => x.BomRouting.Machine.Description)
                            .FirstOrDefault();
                    }

                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Runs a new query on each read and returns the newest non-deleted BOM for the row's
        /// product by VersionDate, with its detail, customer and routing pallet types loaded.
        /// ToList materialises every matching version before it is wrapped in a BomModel. Returns
        /// null when the product has no BOM.
        /// </summary>
        public BomModel BomModel
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return context.Boms.Include("BomDetail").Include("Customer").Include("BomComponents.BomRouting.PalletType")
                        .Where(x => x.ProductId == Entity.ProductId && !x.IsDeleted)
                        .OrderByDescending(x => x.VersionDate).ToList()
                        .Select(x => new BomModel(x)).FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Built once from ProductionOrderRow and then reused. While ProductionOrderRow is null it
        /// returns null and tries again on the next read.
        /// </summary>
        public ProductionOrderRowModel ProductionOrderRowModel
        {
            get
            {
                if (_productionOrderRowModel == null && ProductionOrderRow != null)
                {
                    _productionOrderRowModel = new ProductionOrderRowModel(ProductionOrderRow);
                }

                return _productionOrderRowModel;
            }
        }

        /// <summary>
        /// Returns the supplier of the first non-deleted inbound, supplier-account transaction row
        /// that points at this row's production order row, either directly or through a purchase
        /// order row with the same production order row. Only products whose material type is one
        /// of the two configured product types count. Returns null when there is no production
        /// order row or no match.
        /// </summary>
        public Supplier InboundProductTransactionSupplier
        {
            get
            {
                if (ProductionOrderRow != null)
                    {
                    using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Both product-type ids are read from AppSettings on every access, so a
                        // configuration change takes effect on the next read.
                        var _corrugatedSheet = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:CorrugatedSheet");
                        var _foldingCarton = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:FoldingCarton");
                        var productTransactionRow = context.ProductTransactionRows.Include(x => x.ProductTransaction.Supplier)
                            .Where(x => !x.IsDeleted && x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId &&
                            x.ProductTransaction.TransactionType.AccountTypeId == DynaTransactionTypeModel.SupplierAccountTypeId && (x.ProductionOrderRowId == ProductionOrderRow.Id || (x.PurchaseOrderRowId != null && x.PurchaseOrderRow.ProductionOrderRowId == ProductionOrderRow.Id)) &&
                            (x.Product.ProductGroup.Material.ProductTypeId == _corrugatedSheet ||
                            x.Product.ProductGroup.Material.ProductTypeId == _foldingCarton)).FirstOrDefault();

                        if (productTransactionRow != null)
                        {
                            return productTransactionRow.ProductTransaction.Supplier;
                        }
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Loaded once, without tracking, by the order's SupplierId, then cached. A later change to
        /// the order's supplier is not picked up by this instance.
        /// </summary>
        public SupplierModel SupplierModel
        {
            get
            {
                if (_supplierModel == null)
                {
                    using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var supplier =
                            context.Suppliers.Where(x => x.Id == Entity.PurchaseOrder.SupplierId).AsNoTracking().FirstOrDefault();
                        _supplierModel = new SupplierModel(supplier);
                    }
                }

                return _supplierModel;
            }
        }

        /// <summary>
        /// Cached the same way as SupplierModel, using the order's DepositId.
        /// </summary>
        public DepositModel DepositModel
        {
            get
            {
                if (_depositModel == null)
                {
                    using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var deposit =
                            context.Deposits.Where(x => x.Id == Entity.PurchaseOrder.DepositId).AsNoTracking().FirstOrDefault();
                        _depositModel = new DepositModel(deposit);
                    }
                }

                return _depositModel;
            }
        }

        /// <summary>
        /// Reading this property triggers the SupplierModel query the first time.
        /// </summary>
        public string SupplierFullName => SupplierModel.FullName;

        public string DepositName => DepositModel.Entity.Description;

        /// <summary>
        /// Divides the row discount amount by the order's exchange rate, treating a null amount as
        /// 0. For example, 50 with a rate of 1.25 gives 40. Returns null when the order is not
        /// loaded.
        /// </summary>
        public decimal? ExchangedDiscountAmount => Entity.PurchaseOrder != null ? Entity.DiscountAmount.GetValueOrDefault() / Entity.PurchaseOrder.ExchangeRateValue : (decimal?)null;

        /// <summary>
        /// The getter is always worked out from the order's currency against the default currency.
        /// A value given to the setter is stored in _orderHasForeignCurrency and raises a change
        /// notification, but the getter does not return it.
        /// </summary>
        public bool OrderHasForeignCurrency
        {
            get => Entity != null && Entity.PurchaseOrder.CurrencyId != CurrencyModel.GetDefaultCurrency().Id;
            set
            {
                _orderHasForeignCurrency = value;
                NotifyPropertyChanged(nameof(OrderHasForeignCurrency));
            }
        }

        /// <summary>
        /// Plain stored value that notifies bindings when it is set; nothing in this file
        /// calculates it.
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
        /// True only when the row has a discount amount that is neither null nor zero.
        /// </summary>
        public bool IsDiscountAmountCompiled => Entity != null && !MathExtensions.IsNullOrZero(Entity.DiscountAmount);

        /// <summary>
        /// Returns an empty string when either the product or its group is not loaded.
        /// </summary>
        public string ProductGroupDescription => Entity.Product?.ProductGroup != null ? Entity.Product.ProductGroup.Description : string.Empty;

        public string ProductCategoryDescription => Entity.ProductCategory != null ? Entity.ProductCategory.Description : string.Empty;

        public decimal? PurchaseOrderDiscount1 => Entity.PurchaseOrder != null ? Entity.PurchaseOrder.Discount1 : (decimal?)null;

        public decimal? PurchaseOrderDiscount2 => Entity.PurchaseOrder != null ? Entity.PurchaseOrder.Discount2 : (decimal?)null;

        /// <summary>
        /// Joins the order's purchase request reference and, when one is set, its date. Returns an
        /// empty string when no order is loaded.
        /// </summary>
        public string PurchaseRequestReferenceString
        {
            get
            {
                if (Entity.PurchaseOrder != null)
                {
                    var str = Entity.PurchaseOrder.PurchaseRequestReference;
                    if (Entity.PurchaseOrder.PurchaseRequestReferenceDate.HasValue)
                    {
                        // In a .NET custom format, "/" is the current culture's date separator, so
                        // the separator shown can vary with culture.
                        str += $" - {Entity.PurchaseOrder.PurchaseRequestReferenceDate:dd/MM/yyyy}";
                    }

                    return str;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns square metres for the row. When the invoice unit is a surface unit, the invoice
        /// quantity is already in square metres and is returned as is. Otherwise the BOM's square
        /// metres per unit is multiplied by the main quantity: for example, 2.5 × 400 gives 1000.
        /// The result is 0 when the product or invoice unit is not found, or when the BOM gives no
        /// positive value.
        /// </summary>
        public decimal TotalMQ
        {
            get
            {
                using (var ctx = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Turns off lazy loading so the product and unit lookups do not pull in
                    // navigation properties.
                    ctx.Configuration.LazyLoadingEnabled = false;
                    var product = ctx.Products.Where(x => x.Id == Entity.ProductId).FirstOrDefault();

                    if (product != null)
                    {
                        var measureUnit = ctx.MeasureUnits.Where(x => x.Id == Entity.InvoiceMeasureUnitId).FirstOrDefault();
                        if (measureUnit != null)
                        {
                            if (measureUnit.Type == MeasureUnit.MeasureUnitTypes.Surface)
                            {
                                return Entity.InvoiceQuantity;
                            }
                            else
                            {
                                var m2BomUnit = BomModel.GetM2UnitFromProduct(Entity.ProductId);
                                if (m2BomUnit > 0)
                                {
                                    return m2BomUnit * Entity.MainQuantity;
                                }
                            }
                        }
                    }

                    return 0;

                }
            }
        }

        /// <summary>
        /// Returns cubic metres using the first available source. First comes a BOM for the
        /// product, matched by product id only, with no deleted or version filter. Next comes the
        /// quality and dimensions of the product. Last come the row's own three dimensions, in
        /// millimetres, multiplied by the main quantity. For example, 1000 × 500 × 200 mm gives 0.1
        /// per unit.
        /// </summary>
        public decimal TotalM3
        {
            get
            {
                using (var ctx = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    ctx.Configuration.LazyLoadingEnabled = false;
                    var bom = ctx.Boms.Where(x => x.ProductId == Entity.ProductId).FirstOrDefault();

                    if (bom != null)
                    {
                        using (var BomModel = new BomModel(bom))
                        {
                            // Passes the pallet and piece geometry to the store function
                            // GetTotalTruckLoadM3; a missing pallet type sends zeros for its
                            // width, length and height.
                            var getTotalTruckLoadM3 = ctx.GetTotalTruckLoadM3(
                                                        BomModel.PalletOverallWidth,
                                                        BomModel.PalletOverallLength,
                                                        BomModel.PalletOverallHeight,
                                                        BomModel.QuantityPerBundle,
                                                        BomModel.BundlesPerLayer,
                                                        BomModel.LayersPerPallet,
                                                        BomModel.QuantityPerPallet,
                                                        (int)Entity.MainQuantity,
                                                        BomModel.PalletTypeDynamic?.Width ?? 0,
                                                        BomModel.PalletTypeDynamic?.Length ?? 0,
                                                        BomModel.PalletTypeDynamic?.PalletHeight ?? 0,
                                                        BomModel.PieceWidth,
                                                        BomModel.PieceLength,
                                                        BomModel.M2Unit,
                                                        BomModel.QualityThickness,
                                                        bom.Type
                                                    ).FirstOrDefault();
                            if (getTotalTruckLoadM3 != null)
                            {
                                return getTotalTruckLoadM3.TotalTruckLoadM3;
                            }

                            // Fallback when the store function returns no row. Pallet dimensions
                            // in millimetres are turned into metres and multiplied by the main
                            // quantity: for example, 1200 × 800 × 1000 gives 0.96 per unit.
                            return (BomModel.PalletOverallWidth / 1000 * (BomModel.PalletOverallLength / 1000) * (BomModel.PalletOverallHeight / 1000)) * Entity.MainQuantity;
                        }
                    }
                    var quality = QualityHelper.GetQualityAndDimensionsFromProduct(ctx, Entity.ProductId);
                    if (quality != null)
                    {
                        var MainMeasureUnitType = ctx.MeasureUnits.AsNoTracking().FirstOrDefault(x => x.Id == Entity.MainMeasureUnitId).Type;
                        var AlternativeMeasureUnitType = ctx.MeasureUnits.AsNoTracking().FirstOrDefault(x => x.Id == Entity.AlternativeMeasureUnitId).Type;
                        // Uses the quality's own thickness when it has one, otherwise the flute
                        // definition's thickness, read in millimetres.
                        var Thickness = quality.Quality.Thickness ?? quality.Quality.FluteDefinition.Thickness;
                        if (MainMeasureUnitType == 0)
                        {
                            // The main quantity is treated as a count of sheets. For example, an
                            // M2Sheet of 2 with a thickness of 4 gives 0.008 per sheet, so 500
                            // sheets give 4.
                            return quality.M2Sheet * (Thickness / 1000) * Entity.MainQuantity;
                        }

                        // The alternative quantity is used as the sheet count when its unit type
                        // is 0; otherwise the main quantity is divided by the area of one sheet.
                        var NumberOfUnits = AlternativeMeasureUnitType == 0 ? Entity.AlternativeQuantity : Entity.MainQuantity / quality.M2Sheet;
                        return quality.M2Sheet * (Thickness / 1000) * NumberOfUnits;
                    }

                    return (Entity.Dimension1 / 1000) * (Entity.Dimension2 / 1000) * (Entity.Dimension3 / 1000) * Entity.MainQuantity;
                }
            }
        }

        /// <summary>
        /// Wraps the already loaded Entity.Arrivals in a new collection on every read, without
        /// querying the database.
        /// </summary>
        public ObservableCollection<ArrivalModel> ArrivalModels
        {
            get
            {
                return new ObservableCollection<ArrivalModel>(Entity.Arrivals
                    .Select(x =>
                    {
                        return new ArrivalModel(x);
                    }));
            }
        }

        /// <summary>
        /// A new query on every read. The includes are needed because the context is disposed
        /// before callers use the rows, and in EF6 touching an unloaded navigation after disposal
        /// throws.
        /// </summary>
        public ObservableCollection<ProductTransactionRow> ProductTransactionRows
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return new ObservableCollection<ProductTransactionRow>(context.ProductTransactionRows
                                         .Include("Product.ProductGroup")
                                         .Include("Product.ProductCategory")
                                         .Include("ProductTransaction.TransactionType")
                                         .Include("MainMeasureUnit")
                                         .Include("AlternativeMeasureUnit")
                                         .Include("InvoiceMeasureUnit")
                                         .Where(x => x.PurchaseOrderRowId == Entity.Id && !x.IsDeleted).ToList());
                }
            }
        }

        /// <summary>
        /// ToList runs the query first, so the PassiveChargeModel wrapping happens in memory on
        /// entities whose product group and measure unit are already loaded.
        /// </summary>
        public ObservableCollection<PassiveChargeModel> PassiveChargeModels
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return new ObservableCollection<PassiveChargeModel>(context.PassiveCharges
                        .Include("Product.ProductGroup")
                        .Include("Product.MainMeasureUnit")
                        .Where(x => x.PurchaseOrderRowId == Entity.Id && !x.IsDeleted).ToList()
                        .Select(x => new PassiveChargeModel(x)));
                }
            }
        }

        /// <summary>
        /// Created once per row. The row-id filter has to be added before BuildList so that the
        /// very first list build is already limited to this row's transactions.
        /// </summary>
        public ProductTransactionRowsViewListViewModel ProductTransactionRowsViewListViewModel
        {
            get
            {
                if (_productTransactionRowsViewListViewModel == null)
                {
                    _productTransactionRowsViewListViewModel = new ProductTransactionRowsViewListViewModel(false);
                    _productTransactionRowsViewListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions
                        .Add(x => x.PurchaseOrderRowId == Entity.Id);
                    _productTransactionRowsViewListViewModel.IsFromPurchaseOrderRowModel = true;
                    _productTransactionRowsViewListViewModel.BuildList(_productTransactionRowsViewListViewModel.ModelBuilder);
                }

                return _productTransactionRowsViewListViewModel;
            }
        }

        /// <summary>
        /// Always returns null.
        /// </summary>
        public ObservableCollection<ProductTransactionRowModel> CurrentModelsList => null;

        /// <summary>
        /// Totals only the row's own discounts on main quantity × value per unit. The second
        /// percentage applies to what is left after the first, and then the fixed amount is added.
        /// For example, 10 × 20 = 200; 10% gives 20, leaving 180; 5% of 180 gives 9; with a fixed
        /// 15 the total is 44. Order and payment-method discounts are not included.
        /// </summary>
        public decimal? DiscountValue
        {
            get
            {
                // Reset on each read so repeated reads do not add onto the previous total.
                _discountValue = 0;
                var total = Entity.MainQuantity * Entity.ValuePerUnit;
                var subtotal = total;

                if (Entity.Discount1 != 0)
                {
                    _discountValue = total / 100 * Entity.Discount1;

                    subtotal = total - (total / 100 * Entity.Discount1);
                }

                if (Entity.Discount2 != 0)
                {
                    _discountValue = _discountValue + subtotal / 100 * Entity.Discount2;
                }

                if (!MathExtensions.IsNullOrZero(Entity.DiscountAmount))
                {
                    _discountValue = _discountValue + Entity.DiscountAmount.Value;
                }

                return _discountValue;
            }
        }

        /// <summary>
        /// Starts from invoice quantity × invoice value per unit. Row discounts 1 and 2 are applied
        /// in turn, then the fixed discount is taken off, then order discounts, then payment-method
        /// discounts, each on the remaining value. For example, 100 × 3 = 300; 10% leaves 270; a
        /// fixed 20 leaves 250; an order discount of 4% leaves 240; a payment discount of 2% leaves
        /// 235.2.
        /// </summary>
        public decimal Amount
        {
            get
            {
                var total = Entity.InvoiceQuantity * Entity.InvoiceValuePerUnit;

                var subtotal = total;

                if (Entity.Discount1 != 0)
                {
                    subtotal = total - (total / 100 * Entity.Discount1);
                }

                if (Entity.Discount2 != 0)
                {
                    subtotal = subtotal - (subtotal / 100 * Entity.Discount2);
                }

                if (!MathExtensions.IsNullOrZero(Entity.DiscountAmount))
                {
                    subtotal = subtotal - Entity.DiscountAmount.Value;
                }

                var amount = subtotal;

                using (var ctx = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    PurchaseOrder purchaseOrder;
                    // When there is an order id but the navigation is not loaded, the order is
                    // queried without tracking, together with its payment method. Otherwise the
                    // loaded navigation is used.
                    if (!MathExtensions.IsNullOrZero(Entity.PurchaseOrderId) && Entity.PurchaseOrder == null)
                    {
                        purchaseOrder = ctx.PurchaseOrders.Include("PaymentMethod").Where(x => x.Id == Entity.PurchaseOrderId).AsNoTracking().FirstOrDefault();
                    }
                    else
                    {
                        purchaseOrder = Entity.PurchaseOrder;
                    }

                    if (purchaseOrder.Discount1 != 0)
                    {
                        // Order discounts start again from the row subtotal, so amount only starts
                        // to compound from this step on.
                        amount = subtotal - (subtotal / 100 * purchaseOrder.Discount1);
                    }

                    if (purchaseOrder.Discount2 != 0)
                    {
                        amount = amount - (amount / 100 * purchaseOrder.Discount2);
                    }

                    if (!MathExtensions.IsNullOrZero(purchaseOrder.PaymentMethodId))
                    {
                        // The payment method is read again from the database by id rather than
                        // taken from the loaded navigation.
                        var paymentMethod = ctx.PaymentMethods.Where(x => x.Id == purchaseOrder.PaymentMethodId).AsNoTracking().FirstOrDefault();

                        if (paymentMethod.Discount1 != 0)
                        {
                            amount = amount - (amount / 100 * paymentMethod.Discount1);
                        }
                        if (paymentMethod.Discount2 != 0)
                        {
                            amount = amount - (amount / 100 * paymentMethod.Discount2);
                        }
                    }
                }

                // A null amount becomes 0. Math.Round without a mode uses banker's rounding, so
                // 2.345 becomes 2.34. The result is also stored in _amount.
                _amount = Math.Round(amount.GetValueOrDefault(), 2);

                return _amount;
            }
        }
    }
}
