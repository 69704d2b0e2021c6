/*
 * A price picker for a requirement, a purchase order row or an estimate machine material: it loads
 * purchase catalogue rows, purchase order rows, inbound delivery rows and, when a quality id is
 * given, priced quality catalogue rows for the product, then writes the chosen supplier, invoice
 * unit and unit price back into whichever source model it was built with. Each constructor only
 * captures the source and its quantity, and the first load starts from OnAfterWindowLoaded.
 * _buildList queries on thread-pool tasks, cancelling any build still in progress. Changing
 * FilterBySupplier or ShowOnlyOpen starts a new build. Choosing a row through Price, BestPrice,
 * BestPriceCartonFolding or SelectPriceCommand writes the values back and closes the window.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Estimates.Classes;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Core.Components;
using LinqKit;

namespace ERP.Core.ViewModels.Requirements
{
    public class RequirementPriceSelectionViewModel : BaseViewModel
    {
        /// <summary>
        /// Pairs a priced quality catalogue row with whether it may be chosen and with the next
        /// larger quantity tier of the same catalogue, if one exists.
        /// </summary>
        public class QualityCatalogQualityRowWrapper : BaseViewItem
        {
            /// <summary>
            /// Set to false by _buildList when the production order's bill of materials has a raw
            /// material restriction for this quality, quality supplier and catalogue supplier.
            /// </summary>
            public bool IsEnabled { get; set; }

            public QualityCatalogQualityRow QualityCatalogQualityRow { get; set; }

            /// <summary>
            /// Filled by _addNextLot with the smallest catalogue quantity above this row's quantity
            /// and that tier's price; it stays null when no larger tier exists.
            /// </summary>
            public QualityCatalogQualityRow NextQualityCatalogQualityRow { get; set; }

            public QualityCatalogQualityRowWrapper(QualityCatalogQualityRow qualityCatalogQualityRow)
            {
                QualityCatalogQualityRow = qualityCatalogQualityRow;
            }
        }

        #region Propiedades extra
        private int _supplierId;
        /// <summary>
        /// Starts true but is overwritten in every constructor, so it is false whenever the
        /// supplier id passed in is zero.
        /// </summary>
        private bool _filterBySupplier = true;
        /// <summary>
        /// Taken from the requirement first, then the purchase order row, then the estimate
        /// parameter; the same precedence is used by the properties below.
        /// </summary>
        public int ProductId => RequirementModel?.Entity.ProductId ?? PurchaseOrderRowModel?.Entity?.ProductId ?? EstimateMachineMaterialParam.ProductId.GetValueOrDefault();
        /// <summary>
        /// A value of zero means no quality catalogue rows are built in _buildList.
        /// </summary>
        public int QualityId;
        /// <summary>
        /// Used by the purchase catalogue query, which keeps only catalogue rows whose Quantity is
        /// at least this value.
        /// </summary>
        public decimal MainQuantity => RequirementModel?.Entity.MainQuantity ?? PurchaseOrderRowModel?.Entity?.MainQuantity ?? EstimateMachineMaterialParam.Quantity;
        /// <summary>
        /// The getter reads the first source present, but the setter writes to every source that is
        /// not null, keeping them in step.
        /// </summary>
        public int InvoiceMeasureUnitId
        {
            get => RequirementModel?.Entity.InvoiceMeasureUnitId ?? PurchaseOrderRowModel?.Entity?.InvoiceMeasureUnitId ?? EstimateMachineMaterialParam.MeasureUnitId;
            set
            {
                if (RequirementModel != null) RequirementModel.InvoiceMeasureUnitId = value;
                if (PurchaseOrderRowModel != null) PurchaseOrderRowModel.InvoiceMeasureUnitId = value;
                if (EstimateMachineMaterialParam != null) EstimateMachineMaterialParam.MeasureUnitId = value;
            }
        }
        /// <summary>
        /// Only SelectBestPrice writes this; the other selections write InvoiceValuePerUnit
        /// instead. A null value is stored as zero on the purchase order row and the estimate
        /// parameter.
        /// </summary>
        public decimal? ValuePerUnit
        {
            get => RequirementModel?.Entity.ValuePerUnit ?? PurchaseOrderRowModel?.Entity?.ValuePerUnit ?? EstimateMachineMaterialParam.CostPerUnit;
            set
            {
                if (RequirementModel != null) RequirementModel.ValuePerUnit = value;
                if (PurchaseOrderRowModel != null) PurchaseOrderRowModel.ValuePerUnit = value.GetValueOrDefault();
                if (EstimateMachineMaterialParam != null) EstimateMachineMaterialParam.CostPerUnit = value.GetValueOrDefault();
            }
        }

        /// <summary>
        /// For an estimate parameter this shares CostPerUnit with ValuePerUnit, so both setters
        /// overwrite the same value there.
        /// </summary>
        public decimal? InvoiceValuePerUnit
        {
            get => RequirementModel?.Entity.InvoiceValuePerUnit ?? PurchaseOrderRowModel?.Entity?.InvoiceValuePerUnit ?? EstimateMachineMaterialParam.CostPerUnit;
            set
            {
                if (RequirementModel != null) RequirementModel.InvoiceValuePerUnit = value;
                if (PurchaseOrderRowModel != null) PurchaseOrderRowModel.InvoiceValuePerUnit = value.GetValueOrDefault();
                if (EstimateMachineMaterialParam != null) EstimateMachineMaterialParam.CostPerUnit = value.GetValueOrDefault();
            }
        }

        /// <summary>
        /// The setter only reaches the requirement and purchase order row entities; an estimate
        /// parameter keeps its PurchaseSupplierId here, which is changed through ParallelSupplierId
        /// instead.
        /// </summary>
        public int? QualitySupplierId
        {
            get => RequirementModel?.Entity.QualitySupplierId ?? PurchaseOrderRowModel?.Entity?.QualitySupplierId ?? EstimateMachineMaterialParam.PurchaseSupplierId;
            set
            {
                if (RequirementModel != null) RequirementModel.Entity.QualitySupplierId = value;
                if (PurchaseOrderRowModel != null) PurchaseOrderRowModel.Entity.QualitySupplierId = value;
            }
        }

        /// <summary>
        /// Reads only from the requirement, yet writes to the requirement and the estimate
        /// parameter; a purchase order row is not changed through this property.
        /// </summary>
        public int? ParallelSupplierId
        {
            get => RequirementModel?.SupplierId;
            set
            {
                if (RequirementModel != null) RequirementModel.SupplierId = value;
                if (EstimateMachineMaterialParam != null) EstimateMachineMaterialParam.PurchaseSupplierId = value;
            }
        }

        /// <summary>
        /// Product dimensions are taken from the requirement's product first, then from the
        /// purchase order row's product; _buildList substitutes 1000 when they are null.
        /// </summary>
        public decimal? Dimension1 => RequirementModel?.Product?.Dimension1 ?? PurchaseOrderRowModel.Product?.Dimension1;
        public decimal? Dimension2 => RequirementModel?.Product?.Dimension2 ?? PurchaseOrderRowModel.Product?.Dimension2;
        public string Description1 => RequirementModel?.Product?.Description1 ?? PurchaseOrderRowModel.Product?.Description1;
        public string Description2 => RequirementModel?.Product?.Description2 ?? PurchaseOrderRowModel.Product?.Description2;

        public int SupplierId
        {
            get
            {
                return _supplierId;
            }

            set
            {
                _supplierId = value;
                NotifyPropertyChanged("SupplierId");
            }
        }

        /// <summary>
        /// The setter starts a rebuild only when the value actually changes, and it raises no
        /// change notification itself.
        /// </summary>
        public bool FilterBySupplier
        {
            get
            {
                return _filterBySupplier;
            }

            set
            {
                if (_filterBySupplier != value)
                {
                    _filterBySupplier = value;
                    _buildList();
                }
            }
        }

        /// <summary>
        /// True only when the quality row collection exists and has at least one entry.
        /// </summary>
        public bool IsCartonQualityRowPopulated => CartonQualityRow != null && CartonQualityRow.Any();

        public bool IsBestPriceCatalogVisible => BestPriceCatalogs != null && BestPriceCatalogs.Any();

        public bool IsBestPriceCartonFoldingCatalogVisible => BestPriceCartonFoldingCatalogs != null && BestPriceCartonFoldingCatalogs.Any();
        #endregion

        public ObservableCollection<QualityCatalogQualityRow> BestPriceCartonFoldingCatalogs { get; set; }
        public ObservableCollection<PurchaseCatalogRow> BestPriceCatalogs { get; set; }

        /// <summary>
        /// The getter always returns null and the setter acts as a command, so a bound selector
        /// reports a choice without holding a current value.
        /// </summary>
        public QualityCatalogQualityRow BestPriceCartonFolding
        {
            get => null;
            set
            {
                SelectBestPriceCartonFolding(value);
            }
        }

        /// <summary>
        /// Rebuilt on every _buildList, ordered by price per square metre, from cheapest to most
        /// expensive.
        /// </summary>
        public ObservableCollection<QualityCatalogQualityRowWrapper> CartonQualityRow { get; set; }

        public ObservableCollection<PurchaseCatalogRow> PurchaseCatalogList { get; set; }
        public ObservableCollection<PurchaseOrderRow> PurchaseOrderList { get; set; }
        public ObservableCollection<ProductTransactionRow> InboundProductTransactionList { get; set; }

        /// <summary>
        /// Estimate mode: quantity and unit code come straight from the material parameter, and the
        /// price is always settable.
        /// </summary>
        public RequirementPriceSelectionViewModel(EstimateMachineMaterialParam estimateMachineMaterialParam, int supplierId, int qualityId = 0) : base(true)
        {
            EstimateMachineMaterialParam = estimateMachineMaterialParam;
            SupplierId = supplierId;
            QualityId = qualityId;
            Quantity = EstimateMachineMaterialParam.Quantity;
            QuantityMU = EstimateMachineMaterialParam.MeasureUnitCode;
            SetPrice = true;
            // Assigned to the field rather than the property so that no list build starts here;
            // for example, supplierId 0 gives false, so the queries are not narrowed to a
            // supplier.
            _filterBySupplier = !((int?)supplierId).IsNullOrZero();
            NotifyPropertyChanged("FilterBySupplier");
        }

        /// <summary>
        /// Purchase order mode: the quantity shown depends on the type of the invoice unit.
        /// </summary>
        public RequirementPriceSelectionViewModel(PurchaseOrderRowModel purchaseOrderRowModel, int supplierId, int qualityId = 0) : base(true)
        {
            PurchaseOrderRowModel = purchaseOrderRowModel;
            SupplierId = supplierId;
            QualityId = qualityId;
            SetPrice = true;

            // A kilogram invoice unit shows the invoice quantity and code; any other invoice unit,
            // or none at all, falls back to the main quantity and main unit code.
            if (PurchaseOrderRowModel.InvoiceMeasureUnit != null)
            {
                if (PurchaseOrderRowModel.InvoiceMeasureUnit.Type == MeasureUnitTypes.Kg)
                {
                    QuantityMU = PurchaseOrderRowModel.InvoiceMeasureUnit.Code;
                    Quantity = PurchaseOrderRowModel.InvoiceQuantity;
                }
                else
                {
                    QuantityMU = PurchaseOrderRowModel.MainMeasureUnit.Code;
                    Quantity = PurchaseOrderRowModel.MainQuantity;
                }
            }
            else
            {
                QuantityMU = PurchaseOrderRowModel.MainMeasureUnit.Code;
                Quantity = PurchaseOrderRowModel.MainQuantity;
            }
            _filterBySupplier = !((int?)supplierId).IsNullOrZero();
            NotifyPropertyChanged("FilterBySupplier");
        }

        /// <summary>
        /// Requirement mode uses the same quantity rule as purchase order mode, and it alone lets
        /// the caller turn off price setting.
        /// </summary>
        public RequirementPriceSelectionViewModel(RequirementModel requirementModel, int supplierId, int qualityId = 0, bool setPrice = true) : base(true)
        {
            RequirementModel = requirementModel;
            SupplierId = supplierId;
            QualityId = qualityId;
            // When false, SelectPrice returns without writing anything or closing the window.
            SetPrice = setPrice;

            if (RequirementModel.InvoiceMeasureUnit != null)
            {
                if (RequirementModel.InvoiceMeasureUnit.Type == MeasureUnitTypes.Kg)
                {
                    QuantityMU = RequirementModel.InvoiceMeasureUnit.Code;
                    Quantity = RequirementModel.InvoiceQuantity;
                }
                else
                {
                    QuantityMU = RequirementModel.MainMeasureUnit.Code;
                    Quantity = RequirementModel.MainQuantity;
                }
            }
            else
            {
                QuantityMU = RequirementModel.MainMeasureUnit.Code;
                Quantity = RequirementModel.MainQuantity;
            }
            _filterBySupplier = !((int?)supplierId).IsNullOrZero();
            NotifyPropertyChanged("FilterBySupplier");
        }

        /// <summary>
        /// Generic selection target: the getter always returns null and any value set goes to
        /// SelectPrice, which decides by the value's runtime type.
        /// </summary>
        public object Price { get => null; set { SelectPrice(value); } }

        private bool _showOnlyOpen = true;

        /// <summary>
        /// Unlike FilterBySupplier, this setter rebuilds even when the value is unchanged, and it
        /// notifies after the rebuild has started.
        /// </summary>
        public bool ShowOnlyOpen
        {
            get
            {
                return _showOnlyOpen;
            }

            set
            {
                // Stored before _buildList runs, because the purchase order query reads
                // ShowOnlyOpen when it executes.
                _showOnlyOpen = value;
                _buildList();
                NotifyPropertyChanged("ShowOnlyOpen");
            }
        }

        /// <summary>
        /// Getter is always null; setting a catalogue row applies its supplier and ValuePerUnit
        /// through SelectBestPrice.
        /// </summary>
        public PurchaseCatalogRow BestPrice { get => null; set { SelectBestPrice(value); } }
        public decimal Quantity { get; set; }
        public string QuantityMU { get; set; }
        public RequirementModel RequirementModel { get; set; }
        public PurchaseOrderRowModel PurchaseOrderRowModel { get; set; }
        public EstimateMachineMaterialParam EstimateMachineMaterialParam { get; set; }
        /// <summary>
        /// Null means not yet computed; after the first read the value is cached for the life of
        /// the view model.
        /// </summary>
        private decimal? _pricePerBox;

        /// <summary>
        /// Looks up the sales order row linked to the production order row and returns its Price,
        /// or zero when any link is missing.
        /// </summary>
        public decimal PricePerBox
        {
            get
            {
                if (!_pricePerBox.HasValue)
                {
                    // Requirement first, then purchase order row; estimate mode has neither, so it
                    // yields 0.
                    int productionOrderRowId = RequirementModel?.Entity.ProductionOrderRowId ?? PurchaseOrderRowModel?.Entity.ProductionOrderRowId ?? 0;
                    // A missing production order row id caches zero, so the database is not
                    // queried again.
                    if (((int?)productionOrderRowId).IsNullOrZero())
                    {
                        _pricePerBox = default(decimal);
                        return _pricePerBox.Value;
                    }

                    // The row gives both the sales order id, stored as ProductionOrderId, and the
                    // row number used to match the sales order row.
                    ProductionOrderRow productionOrderRow = DbContext.ProductionOrderRows.Where(x => x.Id == productionOrderRowId).FirstOrDefault();
                    if (productionOrderRow == null)
                    {
                        _pricePerBox = default(decimal);
                        return _pricePerBox.Value;
                    }

                    // When no sales order row matches, FirstOrDefault over decimal yields 0, which
                    // is then cached like any other value.
                    _pricePerBox = DbContext.SalesOrderRows.Where(x => x.SalesOrderId == productionOrderRow.ProductionOrderId && x.RowNumber == productionOrderRow.RowNumber).Select(x => x.Price).FirstOrDefault();
                }

                return _pricePerBox.Value;
            }
        }

        /// <summary>
        /// Unit value, with null read as zero, times main quantity; for example 0.45 × 2000 gives
        /// 900. It needs a RequirementModel.
        /// </summary>
        public decimal RequirementAmount => RequirementModel.Entity.ValuePerUnit.GetValueOrDefault() * RequirementModel.Entity.MainQuantity;
        public string CurrencySymbol => CurrencyModel.DefaultCurrency.Symbol;

        /// <summary>
        /// Private switch set by the constructors; only the requirement constructor can make it
        /// false.
        /// </summary>
        private bool SetPrice { get; set; }

        /// <summary>
        /// Zero when neither source carries a production order row; _buildList then finds no
        /// production order row and leaves every quality row enabled.
        /// </summary>
        public int ProductionOrderRowId => RequirementModel?.Entity?.ProductionOrderRowId ?? PurchaseOrderRowModel?.Entity?.ProductionOrderRowId ?? 0;

        #region Members para los colapsables
        private bool _isQualityCollapsed;
        public bool IsQualityCollapsed
        {
            get => _isQualityCollapsed;
            set
            {
                _isQualityCollapsed = value;
                NotifyPropertyChanged(nameof(IsQualityCollapsed));
            }
        }

        private bool _isPurchaseCatalogsCollapsed;
        public bool IsPurchaseCatalogsCollapsed
        {
            get => _isPurchaseCatalogsCollapsed;
            set
            {
                _isPurchaseCatalogsCollapsed = value;
                NotifyPropertyChanged(nameof(IsPurchaseCatalogsCollapsed));
            }
        }

        private bool _isPurchaseOrdersCollapsed;
        public bool IsPurchaseOrdersCollapsed
        {
            get => _isPurchaseOrdersCollapsed;
            set
            {
                _isPurchaseOrdersCollapsed = value;
                NotifyPropertyChanged(nameof(IsPurchaseOrdersCollapsed));
            }
        }

        private bool _isInboundRowsCollapsed;
        public bool IsInboundRowsCollapsed
        {
            get => _isInboundRowsCollapsed;
            set
            {
                _isInboundRowsCollapsed = value;
                NotifyPropertyChanged(nameof(IsInboundRowsCollapsed));
            }
        }
        #endregion

        #region Asincronía
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Created on first access; _buildList sets the field to null after cancelling so that the
        /// next access makes a new source.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                if (_cancellationTokenSource == null)
                    _cancellationTokenSource = new CancellationTokenSource();

                return _cancellationTokenSource;
            }
            set
            {
                _cancellationTokenSource = value;
            }
        }
        /// <summary>
        /// Holds the token of the build in progress; None means no build is running, and _buildList
        /// resets it at the end.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;

        private bool _isLoading;
        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                NotifyPropertyChanged(nameof(IsLoading));
            }
        }
        #endregion

        #region Mecánica de la pantalla
        /// <summary>
        /// The first load is started only once the window exists, because _buildList sets IsLoading
        /// through the window's dispatcher.
        /// </summary>
        public override void OnAfterWindowLoaded()
        {
            base.OnAfterWindowLoaded();

            // Started without awaiting, so the load does not block window start-up; the BuildList
            // wrapper handles any failure.
            _ = BuildList();
        }

        /// <summary>
        /// Wraps the build so that any exception ends the loading state instead of escaping from
        /// the discarded task.
        /// </summary>
        private async Task BuildList()
        {
            try
            {
                await _buildList();
            }
            catch (Exception)
            {
                // The exception itself is dropped; only the loading flag is reset.
                Window.Dispatcher.Invoke(() => IsLoading = false);
            }
        }

        /// <summary>
        /// Reloads every list in a fixed order: purchase catalogue rows, purchase order rows,
        /// inbound delivery rows, then quality catalogue rows. Each list is published as soon as
        /// its query finishes.
        /// </summary>
        private async Task _buildList()
        {
            // A token other than None means an earlier build has not finished, so its source is
            // cancelled and disposed before a new one is taken.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }
            // Set through the dispatcher so the change is raised on the UI thread whichever thread
            // reaches this point.
            Window.Dispatcher.Invoke(() => { IsLoading = true; });
            _currentCancellationToken = CancellationTokenSource.Token;

            // With FilterBySupplier on, the catalogue query keeps rows for the product or for the
            // supplier; with it off, it keeps rows for the product only. It also keeps only tiers
            // covering MainQuantity, newest effective date first.
            List<PurchaseCatalogRow> purchaseCatalog_rows = await Task.Run(() =>
            {
                return DbContext.PurchaseCatalogRows.Where(x => !x.IsDeleted)
                .Where((x) => FilterBySupplier ? (x.PurchaseCatalog.ProductId == ProductId || x.PurchaseCatalog.SupplierId == SupplierId) : (x.PurchaseCatalog.ProductId == ProductId))
                .AsNoTracking().Include(x => x.PurchaseCatalog.Product).Include(x => x.PurchaseCatalog.Product.ProductGroup).Include(x => x.PurchaseCatalog.Supplier).Include(x => x.PurchaseCatalog.SubcontractorWork).Include(x => x.PurchaseCatalog.MeasureUnit)
                .Where(x => x.Quantity >= MainQuantity)
                .OrderByDescending(x => x.PurchaseCatalog.EffectiveDate).Include(x => x.PurchaseCatalog.Product.ProductGroup).Include(x => x.PurchaseCatalog.Product.MainMeasureUnit).Include(x => x.PurchaseCatalog.Supplier).Include(x => x.PurchaseCatalog.SubcontractorWork).Include(x => x.PurchaseCatalog.MeasureUnit).ToList();
            }, _currentCancellationToken);
            // Each result replaces the whole collection and is announced by name, since the
            // collection properties raise nothing themselves.
            PurchaseCatalogList = new ObservableCollection<PurchaseCatalogRow>(purchaseCatalog_rows);
            NotifyPropertyChanged(nameof(PurchaseCatalogList));

            // Purchase order rows are filtered by supplier when FilterBySupplier is on and
            // restricted to rows not marked closed when ShowOnlyOpen is on; a null IsClosed counts
            // as open.
            List<PurchaseOrderRow> purchase_order_rows = await Task.Run(() =>
            {
                // Under this customized installation, rows are matched by the product's two
                // descriptions instead of by product id.
                if (CustomizedCode.IsDallavik())
                {
                    return DbContext.PurchaseOrderRows.Where(x => !x.IsDeleted)
                    .Where(x => x.Description1 == Description1).Where(x => x.Description2 == Description2)
                    .Where((x) => FilterBySupplier ? x.PurchaseOrder.SupplierId == SupplierId : true)
                    .Where((x) => ShowOnlyOpen ? x.IsClosed != true : true)
                    .OrderByDescending(x => x.PurchaseOrder.DocumentDate).AsNoTracking().Include(x => x.PurchaseOrder.Supplier).Include(x => x.Product.MainMeasureUnit).Include(x => x.InvoiceMeasureUnit).Include(x => x.Product.ProductGroup)
                    .ToList();
                }

                // Default match by product id, newest purchase order document date first.
                return DbContext.PurchaseOrderRows.Where(x => !x.IsDeleted).Where(x => x.ProductId == ProductId).
                Where((x) => FilterBySupplier ? x.PurchaseOrder.SupplierId == SupplierId : true)
                .Where((x) => ShowOnlyOpen ? x.IsClosed != true : true)
                .OrderByDescending(x => x.PurchaseOrder.DocumentDate).AsNoTracking().Include(x => x.PurchaseOrder.Supplier).Include(x => x.Product.MainMeasureUnit).Include(x => x.InvoiceMeasureUnit).Include(x => x.Product.ProductGroup)
                .ToList();
            }, _currentCancellationToken);
            PurchaseOrderList = new ObservableCollection<PurchaseOrderRow>(purchase_order_rows);
            NotifyPropertyChanged(nameof(PurchaseOrderList));

            // Compruebo los datos recibidos de albaranes para ver si son de unidades 'Kg'
            List<ProductTransactionRow> inbound_product_transaction_rows = await Task.Run(() =>
            {
                // Only rows of transaction types whose treatment is the inbound treatment are
                // kept, for this product and, when filtering, for this supplier.
                return DbContext.ProductTransactionRows.Where(x => x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId).Where(x => !x.IsDeleted)
                .Where((x) => x.ProductId == ProductId)
                .Where((x) => FilterBySupplier ? x.ProductTransaction.SupplierId == SupplierId : true)
                .OrderByDescending(x => x.ProductTransaction.DocumentDate).AsNoTracking().Include(x => x.ProductTransaction).Include(x => x.MainMeasureUnit).Include(x => x.AlternativeMeasureUnit).Include(x => x.InvoiceMeasureUnit).Include(x => x.ProductTransaction.Supplier).Include(x => x.Product.ProductGroup)
                .ToList();
            }, _currentCancellationToken);
            InboundProductTransactionList = new ObservableCollection<ProductTransactionRow>(inbound_product_transaction_rows);
            // Si la lista de 'InboundProductTransaction' tiene valores significa que son entradas
            // Entonces recorro los resultados para hacer comprobaciones
            if (InboundProductTransactionList.Any())
            {
                // The first non-deleted unit of kilogram type is the target unit for converting
                // main quantities below.
                int kgMeasure = DbContext.MeasureUnits.Where(x => !x.IsDeleted && x.Type == MeasureUnitTypes.Kg).FirstOrDefault().Id;

                // Recorro los registros
                foreach (ProductTransactionRow inboundProductTransaction in InboundProductTransactionList)
                {
                    // Si la cantidad alternativa tiene la unidad de medida común de fabricación (Kg)
                    // Uso esos datos para la comparación con la cantidad necesaria del requerimiento
                    if (inboundProductTransaction.AlternativeMeasureUnit.Type == MeasureUnitTypes.ManufacturingKGConstantValue)
                    {
                        // When the alternative, main or invoice unit is of the manufacturing
                        // kilogram type, ParsedQuantity is taken from AlternativeQuantity in each
                        // of these three branches.
                        inboundProductTransaction.ParsedQuantity = inboundProductTransaction.AlternativeQuantity;
                    }
                    else if (inboundProductTransaction.MainMeasureUnit.Type == MeasureUnitTypes.ManufacturingKGConstantValue)
                    {
                        inboundProductTransaction.ParsedQuantity = inboundProductTransaction.AlternativeQuantity;
                    }
                    else if (inboundProductTransaction.InvoiceMeasureUnit != null && inboundProductTransaction.InvoiceMeasureUnit.Type == MeasureUnitTypes.ManufacturingKGConstantValue)
                    {
                        inboundProductTransaction.ParsedQuantity = inboundProductTransaction.AlternativeQuantity;
                    }
                    else
                    {
                        // Otherwise the main quantity is converted to kilograms using the row's
                        // dimensions and grammage, where a null grammage counts as 0. If the
                        // conversion fails, ParsedQuantity is left as it is.
                        if (MeasureUnitsHelpers.TryConvert(inboundProductTransaction.ProductId, inboundProductTransaction.MainMeasureUnitId, kgMeasure, inboundProductTransaction.Dimension1, inboundProductTransaction.Dimension2,
                            inboundProductTransaction.Grammage ?? 0, inboundProductTransaction.MainQuantity, out decimal parsedQuantity))
                        {
                            inboundProductTransaction.ParsedQuantity = parsedQuantity;
                        }
                    }

                }
            }
            // Notified only after ParsedQuantity is filled in, so the grid sees the converted
            // values.
            NotifyPropertyChanged(nameof(InboundProductTransactionList));

            // Replaced on every build so that rows from a previous quality or supplier do not
            // remain.
            CartonQualityRow = new ObservableCollection<QualityCatalogQualityRowWrapper>();
            if (!((int?)QualityId).IsNullOrZero())
            {

                // A zero quantity is priced as 1 so that the catalogue lookup still receives a
                // positive amount.
                decimal quantity = Quantity == 0 ? 1 : Quantity;
                // An invoice unit id of 0 is passed as null to the catalogue lookup.
                int? measureUnitId = InvoiceMeasureUnitId != 0 ? InvoiceMeasureUnitId : (int?)null;

                // Loaded with its material so that the else-if branch can read the product type.
                Product product = DbContext.Products.Include(x => x.ProductGroup.Material).Where(x => x.Id == ProductId && !x.IsDeleted).FirstOrDefault();
                // A known supplier prices only that supplier's catalogue, except under one
                // customized installation, where this applies in purchase order mode only.
                if (!((int?)SupplierId).IsNullOrZero() && (!CustomizedCode.IsIxvilix() || PurchaseOrderRowModel != null))
                {
                    // The last two arguments are the width and the area derived from the
                    // dimensions, with 1000 used when a dimension is null: for example 1200 and
                    // 800 give width 1200 and area 1.2 × 0.8 = 0.96, and nulls give area 1.
                    var catalogPrices = CorrugatedSheetQualityCatalogHelper.GetCatalogPrices(
                        DbContext,
                        QualityId,
                        SupplierId,
                        quantity,
                        measureUnitId,
                        (Dimension1 ?? 1000),
                        ((Dimension1 ?? 1000) / 1000) * ((Dimension2 ?? 1000) / 1000));
                    // A null result ends the build here, before the quality row notifications and
                    // the closing IsLoading reset.
                    if (catalogPrices == null)
                    {
                        return;
                    }

                    // Cheapest first by price per square metre; each result becomes a display row
                    // that also carries its catalogue, quality and quality supplier entities.
                    foreach (CorrugatedSheetQualityCatalogResult corrugatedSheetQualityCatalogResult in catalogPrices.OrderBy(x => x.CurrentPriceM2))
                    {
                        QualityCatalogQualityRow qualityCatalogQualityRow = new QualityCatalogQualityRow
                        {
                            QualityCatalog = DbContext.QualityCatalogs.First(x => x.Id == corrugatedSheetQualityCatalogResult.QualityCatalogId),
                            Quality = DbContext.Qualities.First(x => x.Id == QualityId),
                            QualitySupplier = DbContext.QualitySuppliers.Where(x => x.Id == corrugatedSheetQualityCatalogResult.QualitySupplierId).FirstOrDefault(),
                            PriceSelectorResult = _serializePriceSelectorResult(corrugatedSheetQualityCatalogResult)
                        };

                        QualityCatalogQualityRowWrapper qualityCatalogQualityRowWrapper = new QualityCatalogQualityRowWrapper(qualityCatalogQualityRow) { IsEnabled = true };
                        // Looked up for each result; without a production order row every option
                        // stays enabled.
                        ProductionOrderRow productionOrderRow = DbContext.ProductionOrderRows.Where(x => x.Id == ProductionOrderRowId && !x.IsDeleted).FirstOrDefault();
                        if (productionOrderRow != null)
                        {
                            // The option is disabled when the bill of materials of the production
                            // order's product has a matching restriction on quality, quality
                            // supplier and catalogue supplier.
                            int bomId = DbContext.Boms.Where(x => x.ProductId == productionOrderRow.ProductId && !x.IsDeleted).FirstOrDefault().Id;
                            qualityCatalogQualityRowWrapper.IsEnabled =
                            !
                            DbContext.BomRawMaterialRestrictions.Where(x => x.BomId == bomId && x.QualityId == QualityId &&
                            x.QualitySupplierId == corrugatedSheetQualityCatalogResult.QualitySupplierId && x.SupplierId == corrugatedSheetQualityCatalogResult.CatalogSupplierId && !x.IsDeleted)
                            .Any();
                        }
                        // Attaches the next quantity tier before the row is added to the list.
                        _addNextLot(qualityCatalogQualityRowWrapper, qualityCatalogQualityRowWrapper.QualityCatalogQualityRow);
                        CartonQualityRow.Add(qualityCatalogQualityRowWrapper);
                    }
                }
                // En el caso que sea cartón o microcanal seleccionamos el proveedor con mejor precio
                else if (product.ProductGroup.Material.ProductTypeId == ProductGroupProductTypes.FoldingCarton || product.ProductGroup.Material.ProductTypeId == ProductGroupProductTypes.CorrugatedSheet)
                {
                    // Without a supplier, only carton or corrugated sheet products are priced,
                    // across every quality catalogue in force today that has a supplier; the dates
                    // are compared without time.
                    IQueryable<QualityCatalogQualityRow> query = DbContext.QualityCatalogQualityRows.Include(x => x.QualityCatalog.Supplier).Where(x => x.QualityId == QualityId && !x.IsDeleted &&
                DbFunctions.TruncateTime(x.QualityCatalog.ExpirationDate) >= DbFunctions.TruncateTime((DateTime?)DateTime.Today.Date) &&
                            DbFunctions.TruncateTime(x.QualityCatalog.EffectiveDate) <= DbFunctions.TruncateTime((DateTime?)DateTime.Today.Date) && x.QualityCatalog.SupplierId != null).AsNoTracking();

                    // If no catalogue qualifies, DefaultIfEmpty leaves a single 0, so the loop
                    // below still makes one lookup with supplier 0.
                    List<int?> supplierIds = query.Select(x => x.QualityCatalog.SupplierId).Distinct().DefaultIfEmpty(0).ToList();

                    List<CorrugatedSheetQualityCatalogResult> catalogPrices = new List<CorrugatedSheetQualityCatalogResult>();

                    foreach (int? supplier in supplierIds)
                    {
                        // Safe to unwrap, because the query above excludes catalogues without a
                        // supplier and the default is 0.
                        int supplierId = supplier.Value;
                        // Same arguments as the single-supplier lookup; results from every
                        // supplier are merged into one list.
                        var catalogPricesPerSupplier = CorrugatedSheetQualityCatalogHelper.GetCatalogPrices(
                        DbContext,
                        QualityId,
                        supplierId,
                        quantity,
                        measureUnitId,
                        (Dimension1 ?? 1000),
                        ((Dimension1 ?? 1000) / 1000) * ((Dimension2 ?? 1000) / 1000));
                        if (catalogPricesPerSupplier != null)
                        {
                            catalogPrices.AddRange(catalogPricesPerSupplier);
                        }
                    }

                    // The merged list is sorted together, so the cheapest offer of any supplier
                    // comes first.
                    foreach (CorrugatedSheetQualityCatalogResult corrugatedSheetQualityCatalogResult in catalogPrices.OrderBy(x => x.CurrentPriceM2))
                    {
                        QualityCatalogQualityRow qualityCatalogQualityRow = new QualityCatalogQualityRow
                        {
                            QualityCatalog = DbContext.QualityCatalogs.First(x => x.Id == corrugatedSheetQualityCatalogResult.QualityCatalogId),
                            Quality = DbContext.Qualities.First(x => x.Id == QualityId),
                            QualitySupplier = DbContext.QualitySuppliers.Where(x => x.Id == corrugatedSheetQualityCatalogResult.QualitySupplierId).FirstOrDefault(),
                            PriceSelectorResult = _serializePriceSelectorResult(corrugatedSheetQualityCatalogResult)
                        };

                        QualityCatalogQualityRowWrapper qualityCatalogQualityRowWrapper = new QualityCatalogQualityRowWrapper(qualityCatalogQualityRow) { IsEnabled = true };
                        ProductionOrderRow productionOrderRow = DbContext.ProductionOrderRows.Where(x => x.Id == ProductionOrderRowId && !x.IsDeleted).FirstOrDefault();
                        if (productionOrderRow != null)
                        {
                            int bomId = DbContext.Boms.Where(x => x.ProductId == productionOrderRow.ProductId && !x.IsDeleted).FirstOrDefault().Id;
                            // Same restriction check as the single-supplier branch, applied to
                            // each supplier's result.
                            qualityCatalogQualityRowWrapper.IsEnabled =
                            !
                            DbContext.BomRawMaterialRestrictions.Where(x => x.BomId == bomId && x.QualityId == QualityId &&
                            x.QualitySupplierId == corrugatedSheetQualityCatalogResult.QualitySupplierId && x.SupplierId == corrugatedSheetQualityCatalogResult.CatalogSupplierId && !x.IsDeleted)
                            .Any();
                        }
                        _addNextLot(qualityCatalogQualityRowWrapper, qualityCatalogQualityRowWrapper.QualityCatalogQualityRow);
                        CartonQualityRow.Add(qualityCatalogQualityRowWrapper);
                    }
                }
                NotifyPropertyChanged(nameof(CartonQualityRow));
                NotifyPropertyChanged(nameof(IsCartonQualityRowPopulated));
            }

            // Marks the build as finished, so the next build does not cancel anything.
            _currentCancellationToken = CancellationToken.None;
            Window.Dispatcher.Invoke(() => { IsLoading = false; });
        }

        /// <summary>
        /// Finds the next quantity tier of the row's catalogue and quality for showing next to the
        /// current price.
        /// </summary>
        private void _addNextLot(QualityCatalogQualityRowWrapper wrapper, QualityCatalogQualityRow row)
        {
            // Takes the smallest QuantityM2 strictly greater than the current catalogue quantity:
            // with 5000 current and tiers 3000, 8000 and 12000, it picks 8000.
            QualityCatalogQualityRowQuantity qualityCatalogQualityRowQuantity = DbContext.QualityCatalogQualityRowQuantities
                .Where(x => !x.IsDeleted && x.QualityCatalogQualityRow.QualityCatalogId == row.QualityCatalog.Id && x.QualityCatalogQualityRow.QualityId == QualityId && x.QuantityM2 > row.PriceSelectorResult.CatalogQuantity).OrderBy(x => x.QuantityM2).FirstOrDefault();
            if (qualityCatalogQualityRowQuantity != null)
            {
                // The tier row shares its catalogue, quality and quality supplier with the current
                // row; only the quantity and the price differ.
                QualityCatalogQualityRow nextQualityCatalogQualityRow = new QualityCatalogQualityRow
                {
                    QualityCatalog = row.QualityCatalog,
                    Quality = row.Quality,
                    QualitySupplier = row.QualitySupplier,
                    PriceSelectorResult = new PriceSelectorResult()
                };
                nextQualityCatalogQualityRow.PriceSelectorResult.CatalogQuantity = qualityCatalogQualityRowQuantity.QuantityM2;
                nextQualityCatalogQualityRow.Price = qualityCatalogQualityRowQuantity.Price;
                wrapper.NextQualityCatalogQualityRow = nextQualityCatalogQualityRow;
            }
        }

        /// <summary>
        /// Copies six fields of a catalogue lookup result into a PriceSelectorResult; a null input
        /// gives null.
        /// </summary>
        private PriceSelectorResult _serializePriceSelectorResult(CorrugatedSheetQualityCatalogResult corrugatedSheetQualityCatalogResult)
        {
            if (corrugatedSheetQualityCatalogResult == null)
            {
                return null;
            }

            return new PriceSelectorResult()
            {
                QualityCatalogId = corrugatedSheetQualityCatalogResult.QualityCatalogId,
                QualitySupplierId = corrugatedSheetQualityCatalogResult.QualitySupplierId,
                MeasureUnitId = corrugatedSheetQualityCatalogResult.MeasureUnitId,
                CurrentPrice = corrugatedSheetQualityCatalogResult.CurrentPrice,
                CurrentPriceM2 = corrugatedSheetQualityCatalogResult.CurrentPriceM2,
                CatalogQuantity = corrugatedSheetQualityCatalogResult.CatalogQuantity,
            };
        }
        #endregion

        #region Commands

        private DelegateCommand _selectPriceCommand;
        /// <summary>
        /// Created on first access; the parameter is passed to SelectPrice after an as-cast to
        /// QualityCatalogQualityRow.
        /// </summary>
        public DelegateCommand SelectPriceCommand { get { return _selectPriceCommand ?? (_selectPriceCommand = new DelegateCommand(param => SelectPrice(param as QualityCatalogQualityRow))); } }
        #endregion

        #region Métodos
        /// <summary>
        /// Applies a chosen row to the source model by its runtime type: it may set the supplier,
        /// changes the invoice unit only when it differs, always sets InvoiceValuePerUnit, and then
        /// closes the window.
        /// </summary>
        public void SelectPrice(object entity)
        {
            // With price setting off, nothing is written and the window stays open.
            if (!SetPrice)
            {
                return;
            }

            // Si la selección del precio es de un catalogo de calidades
            if (entity is QualityCatalogQualityRowWrapper)
            {
                QualityCatalogQualityRowWrapper qualityCatalogQualityRowWrapper = entity as QualityCatalogQualityRowWrapper;

                // Si la selección del precio es de un catalogo de calidades que sea de un proveedor (normalmente proveedores de cartón)
                // Cambio la propiedad del proveedor a la del catálogo y calidad seleccionados
                if (qualityCatalogQualityRowWrapper.QualityCatalogQualityRow.QualityCatalog != null && !qualityCatalogQualityRowWrapper.QualityCatalogQualityRow.QualityCatalog.SupplierId.IsNullOrZero())
                {
                    // Supplier and quality supplier are taken from the catalogue only when the
                    // catalogue has a non-zero supplier.
                    ParallelSupplierId = qualityCatalogQualityRowWrapper.QualityCatalogQualityRow.QualityCatalog.SupplierId;
                    QualitySupplierId = qualityCatalogQualityRowWrapper.QualityCatalogQualityRow.PriceSelectorResult.QualitySupplierId;
                }

                // InvoiceMeasureUnitId's setter writes to every source model present, so it is
                // called only on a real change.
                if (InvoiceMeasureUnitId != qualityCatalogQualityRowWrapper.QualityCatalogQualityRow.PriceSelectorResult.MeasureUnitId)
                {
                    InvoiceMeasureUnitId = qualityCatalogQualityRowWrapper.QualityCatalogQualityRow.PriceSelectorResult.MeasureUnitId;
                }
                // The catalogue result's CurrentPrice becomes the invoice unit price.
                InvoiceValuePerUnit = qualityCatalogQualityRowWrapper.QualityCatalogQualityRow.PriceSelectorResult.CurrentPrice;
            }

            // Si la selección es una linea de pedido de compras
            if (entity is PurchaseOrderRow)
            {
                // Purchase order row: the supplier comes from its order, the invoice unit and the
                // price from the row.
                PurchaseOrderRow purchaseOrderRow = entity as PurchaseOrderRow;

                // Si la selección del precio es una linea de un pedido de compras que tiene un proveedor
                // Cambio la propiedad del proveedor a la de la linea del pedido de compras seleccionado
                if (purchaseOrderRow.PurchaseOrder != null && !((int?)purchaseOrderRow.PurchaseOrder.SupplierId).IsNullOrZero())
                {
                    ParallelSupplierId = purchaseOrderRow.PurchaseOrder.SupplierId;
                }

                // Cambio en el caso que sea otra unidad de medida de facturación
                if (InvoiceMeasureUnitId != purchaseOrderRow.InvoiceMeasureUnitId)
                {
                    InvoiceMeasureUnitId = purchaseOrderRow.InvoiceMeasureUnitId;
                }

                // The invoice price is copied as is; the estimate parameter stores a null as zero.
                InvoiceValuePerUnit = purchaseOrderRow.InvoiceValuePerUnit;
            }

            // Si la selección del precio es una linea de albarán
            if (entity is ProductTransactionRow)
            {
                // Delivery row: the supplier comes from the transaction, the invoice unit and the
                // price from the row.
                ProductTransactionRow productTransactionRow = entity as ProductTransactionRow;

                if (productTransactionRow.ProductTransaction != null && !productTransactionRow.ProductTransaction.SupplierId.IsNullOrZero())
                {
                    ParallelSupplierId = productTransactionRow.ProductTransaction.SupplierId;
                }

                // Cambio en el caso que sea otra unidad de medida de facturación
                if (InvoiceMeasureUnitId != productTransactionRow.InvoiceMeasureUnitId)
                {
                    InvoiceMeasureUnitId = productTransactionRow.InvoiceMeasureUnitId.Value;
                }

                InvoiceValuePerUnit = productTransactionRow.InvoiceValuePerUnit;
            }

            // Si la selección del precio es de un catalogo
            if (entity is PurchaseCatalogRow)
            {
                // Catalogue row: the supplier and the unit come from the catalogue header, and the
                // price from the row's ValuePerUnit.
                PurchaseCatalogRow purchaseCatalogRow = entity as PurchaseCatalogRow;

                if (purchaseCatalogRow.PurchaseCatalog != null && !((int?)purchaseCatalogRow.PurchaseCatalog.SupplierId).IsNullOrZero())
                {
                    ParallelSupplierId = purchaseCatalogRow.PurchaseCatalog.SupplierId;
                }

                if (InvoiceMeasureUnitId != purchaseCatalogRow.PurchaseCatalog.MeasureUnitId)
                {
                    // A null catalogue unit is stored as 0.
                    InvoiceMeasureUnitId = purchaseCatalogRow.PurchaseCatalog.MeasureUnitId.GetValueOrDefault();
                }
                // Written as InvoiceValuePerUnit, unlike SelectBestPrice, which writes
                // ValuePerUnit.
                InvoiceValuePerUnit = purchaseCatalogRow.ValuePerUnit;
            }

            // Runs after every branch, including when no branch matched.
            Window.Close();
        }

        /// <summary>
        /// Applies a carton quality row's supplier and its Price, not its PriceSelectorResult, then
        /// closes; it does not check SetPrice.
        /// </summary>
        public void SelectBestPriceCartonFolding(QualityCatalogQualityRow entity)
        {
            ParallelSupplierId = entity.QualityCatalog.SupplierId;
            InvoiceValuePerUnit = entity.Price;

            Window.Close();
        }

        /// <summary>
        /// Applies a catalogue row's supplier and its unit price to ValuePerUnit, then closes; it
        /// does not check SetPrice.
        /// </summary>
        public void SelectBestPrice(PurchaseCatalogRow entity)
        {
            ParallelSupplierId = entity.PurchaseCatalog.SupplierId;
            ValuePerUnit = entity.ValuePerUnit;

            Window.Close();
        }
        #endregion
    }
}
