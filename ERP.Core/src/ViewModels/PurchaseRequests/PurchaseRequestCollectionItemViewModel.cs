/*
 * Wraps one purchase request row for editing. It exposes search lists and combo dictionaries that
 * are built on first read, and it cascades defaults when the product or production order row
 * changes. Setting ProductId reloads the product and copies its main measure unit into both unit
 * fields. It fills declaration and certification unless the linked production order row already
 * has them, and it picks or restricts the cost center from the product's cost center links. The
 * cost center search and the ProductId setter share _productCostCenterIds and
 * _productCostCenterFilterActive through a filter lambda that captures this. Attachments and notes
 * view models push their counts back through callbacks.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.PurchaseRequests;
using ERP.Core.ViewModels.CostCenters;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Resources;
using WinWindow = System.Windows.Window;

namespace ERP.Core.ViewModels.PurchaseRequests
{
    public class PurchaseRequestCollectionItemViewModel : BaseCollectionItemViewModel<PurchaseRequestModel, PurchaseRequest>
    {
        #region Fields

        /// <summary>
        /// Search lists are created on first read of their properties, using this item's Window,
        /// and are kept until disposal.
        /// </summary>
        private SuppliersPlantsSearchListViewModel _supplierPlantsSearchListViewModel;
        private ProductsSearchListViewModel _productsSearchListViewModel;
        private ProductionOrderRowsSearchListViewModel _productionOrderRowsSearchListViewModel;

        /// <summary>
        /// Null means the list must be rebuilt on next read; the ProductId setter sets it back to
        /// null.
        /// </summary>
        private Dictionary<int, string> _measureUnitComboItems;
        private CostCentersDynaSearchListViewModel _costCentersSearchListViewModel;
        /// <summary>
        /// Holds the current product's cost center ids for the filter added in
        /// CostCentersSearchListViewModel. It is readonly so the list the lambda sees stays the
        /// same instance and is cleared and refilled in place.
        /// </summary>
        private readonly List<int> _productCostCenterIds = new List<int>();
        /// <summary>
        /// True only when the current product has more than one cost center link; with zero or one
        /// link, the filter lets every cost center through.
        /// </summary>
        private bool _productCostCenterFilterActive;

        private Dictionary<int, string> _certificationComboItems;
        private Dictionary<int, string> _declarationComboItems;

        private DelegateCommand _priceSelectionCommand;

        private AttachmentsViewModel<PurchaseRequest, PurchaseRequestModel> _attachmentsViewModelDataContext;
        /// <summary>
        /// Null until AttachmentsCount is first read, which then asks the attachments view model;
        /// that view model's callback overwrites it later.
        /// </summary>
        private int? _attachmentsCount;

        private NotesViewModel<PurchaseRequest, PurchaseRequestModel> _notesViewModelDataContext;
        /// <summary>
        /// Null until NotesCount is first read, which then asks the notes view model; that view
        /// model's callback overwrites it later.
        /// </summary>
        private int? _notesCount;

        #endregion

        #region Properties

        public SuppliersPlantsSearchListViewModel SupplierPlantsSearchListViewModel
        {
            get
            {
                if (_supplierPlantsSearchListViewModel is null)
                {
                    // Preselects the first supplier plant whose PlantId matches the entity's
                    // plant, or 0 when none matches. The filter below reads SupplierId through
                    // this.Model, so it uses the entity's supplier as it is when evaluated.
                    _supplierPlantsSearchListViewModel = new SuppliersPlantsSearchListViewModel(this.DbContext.SuppliersPlants.FirstOrDefault(x => x.PlantId == this.Model.Entity.PlantId)?.Id ?? 0, this.Window);
                    _supplierPlantsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.SupplierId == this.Model.Entity.SupplierId);
                }

                return _supplierPlantsSearchListViewModel;
            }
        }

        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel is null)
                {
                    _productsSearchListViewModel = new ProductsSearchListViewModel(this.Window);
                }

                return _productsSearchListViewModel;
            }
        }

        public ProductionOrderRowsSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get
            {
                if (_productionOrderRowsSearchListViewModel is null)
                {
                    _productionOrderRowsSearchListViewModel = new ProductionOrderRowsSearchListViewModel(this.Window);
                }

                return _productionOrderRowsSearchListViewModel;
            }
        }

        public Dictionary<int, string> MeasureUnitComboItems
        {
            get
            {
                // Cached on first read; a product change clears the cache so this list is
                // rebuilt.
                if (_measureUnitComboItems is null)
                {
                    // Without a product, every non-deleted unit is offered, labelled "Code -
                    // Description". With a product, only its main and alternative units are
                    // offered, labelled by code alone.
                    if (this.Model.Entity.ProductId.IsNullOrZero())
                    {
                        using (var measureUnitModelDataContext = new MeasureUnitModel())
                        {
                            _measureUnitComboItems =
                                measureUnitModelDataContext.GetEntities(x => !x.IsDeleted)
                                .ToDictionary(x => x.Id, x => $"{x.Code} - {x.Description}");
                        }
                    }
                    else
                    {
                        using (var erpContext = new Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            _measureUnitComboItems = new Dictionary<int, string>();
                            // The Include calls load both unit navigations so their codes can be
                            // read after the query; First throws when no product has this id.
                            Product selectedItemProduct = erpContext.Products.Include(nameof(Product.MainMeasureUnit)).Include(nameof(Product.AlternativeMeasureUnit)).Where(x => x.Id == this.Model.Entity.ProductId).First();

                            _measureUnitComboItems.Add(selectedItemProduct.MainMeasureUnitId, selectedItemProduct.MainMeasureUnit.Code);
                            // Main and alternative unit may share an id, and Dictionary.Add would
                            // throw on the repeat. Example: main 3 and alternative 3 give the
                            // single entry 3 with the main unit's code.
                            if (!_measureUnitComboItems.ContainsKey(selectedItemProduct.AlternativeMeasureUnitId))
                            {
                                _measureUnitComboItems.Add(selectedItemProduct.AlternativeMeasureUnitId, selectedItemProduct.AlternativeMeasureUnit.Code);
                            }
                        }
                    }
                }

                return _measureUnitComboItems;
            }
        }

        public CostCentersDynaSearchListViewModel CostCentersSearchListViewModel
        {
            get
            {
                if (_costCentersSearchListViewModel is null)
                {
                    // Preselects the entity's current cost center, or 0 when it has none.
                    _costCentersSearchListViewModel = new CostCentersDynaSearchListViewModel(this.Model.Entity.CostCenterId ?? 0, this.Window);
                    // The lambda captures this, so it reads the flag and the id list as they are
                    // when the query runs. While the flag is false every cost center passes;
                    // otherwise only ids in _productCostCenterIds pass.
                    _costCentersSearchListViewModel.DefaultWhereExpressions.Add(x => !_productCostCenterFilterActive || _productCostCenterIds.Contains(x.Id));
                }

                return _costCentersSearchListViewModel;
            }
        }

        public Dictionary<int, string> CertificationComboItems
        {
            get
            {
                if (_certificationComboItems is null)
                {
                    using (var certificationModelDataContext = new CertificationModel())
                    {
                        _certificationComboItems = certificationModelDataContext.GetEntities(x => !x.IsDeleted)
                        .Select(x => new { x.Id, x.Description }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _certificationComboItems;
            }
        }

        public Dictionary<int, string> DeclarationComboItems
        {
            get
            {
                if (_declarationComboItems is null)
                {
                    using (var declarationModelDataContext = new DeclarationModel())
                    {
                        _declarationComboItems = declarationModelDataContext.GetEntities(x => !x.IsDeleted)
                        .Select(x => new { x.Id, x.Description }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _declarationComboItems;
            }
        }

        public int ProductId
        {
            get => this.Model.Entity.ProductId;
            set
            {
                this.Model.Entity.ProductId = value;
                // Clearing the cache makes the MeasureUnitComboItems notification at the end
                // rebuild the list for the new product.
                _measureUnitComboItems = null;

                // With a zero product, units, declaration, certification and cost center are left
                // as they are, and only the notifications run.
                if (!value.IsNullOrZero())
                {
                    using (var erpContext = new Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // AsNoTracking reads the product without attaching it to this short-lived
                        // context; First throws when the id is unknown.
                        Product selectedItemProduct = erpContext.Products.Where(x => x.Id == value).AsNoTracking().First();

                        this.Model.MainMeasureUnitId = selectedItemProduct.MainMeasureUnitId;
                        // The invoice unit starts equal to the main unit, not the alternative one.
                        this.Model.InvoiceMeasureUnitId = selectedItemProduct.MainMeasureUnitId;

                        // A linked production order row takes priority. The product's declaration
                        // and certification are copied only where the row has none, matching what
                        // the ProductionOrderRowId setter writes.
                        ProductionOrderRow productionOrderRow = null;
                        if (!this.Model.Entity.ProductionOrderRowId.IsNullOrZero())
                        {
                            productionOrderRow = erpContext.ProductionOrderRows.Where(x => x.Id == this.Model.Entity.ProductionOrderRowId).First();
                        }

                        if (productionOrderRow == null || productionOrderRow.DeclarationId.IsNullOrZero())
                        {
                            this.Model.Entity.DeclarationId = selectedItemProduct.DeclarationId;
                        }

                        if (productionOrderRow == null || productionOrderRow.CertificationId.IsNullOrZero())
                        {
                            this.Model.Entity.CertificationId = selectedItemProduct.CertificationId;
                        }

                        // This query goes through the shared DbContext, not erpContext, and
                        // filters on the product id just stored on the entity.
                        List<int> productCostCenters = this.DbContext.ProductCostCenters.Where(x =>
                        !x.IsDeleted
                        && x.ProductId == this.Model.Entity.ProductId)
                        .Select(x => x.CostCenterId).ToList();

                        // Example: links to cost centers 4 and 9 turn the filter on and leave
                        // CostCenterId null. A single link to 4 turns it off and sets CostCenterId
                        // to 4.
                        _productCostCenterFilterActive = productCostCenters.Count > 1;

                        // With no links, the current CostCenterId and the filter ids are kept.
                        // With any links, CostCenterId is cleared first and set only when exactly
                        // one link exists.
                        if (productCostCenters.Any())
                        {
                            this.Model.Entity.CostCenterId = null;
                            if (productCostCenters.Count == 1)
                            {
                                this.Model.Entity.CostCenterId = productCostCenters.FirstOrDefault();
                            }
                            else
                            {
                                // The search is limited to this product's cost centers; ids from
                                // earlier products are replaced.
                                _productCostCenterIds.Clear();
                                _productCostCenterIds.AddRange(productCostCenters);
                                // Reading the property creates the search list, and adds the
                                // filter, if it does not exist yet.
                                _ = this.CostCentersSearchListViewModel;
                            }
                        }
                    }
                }

                // Stock, price decimals and the unit list all depend on the product, so bindings
                // are told to reread them.
                this.NotifyPropertyChanged(nameof(this.ProductId));
                this.NotifyPropertyChanged(nameof(this.OrderProductStock));
                this.NotifyPropertyChanged(nameof(this.ProductStock));
                this.NotifyPropertyChanged(nameof(this.ParsedPriceDecimalsNumber));
                this.NotifyPropertyChanged(nameof(this.MeasureUnitComboItems));
            }
        }

        public int? ProductionOrderRowId
        {
            get => this.Model.Entity.ProductionOrderRowId;
            set
            {
                // Clearing the row with null or 0 changes only the id. A non-empty certification
                // or declaration on the row overwrites the entity's, and an empty one leaves it
                // unchanged.
                this.Model.Entity.ProductionOrderRowId = value;

                if (!value.IsNullOrZero())
                {
                    using (var erpContext = new Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // First throws when no production order row has this id.
                        ProductionOrderRow selectedProductionOrderRow = erpContext.ProductionOrderRows.Where(x => x.Id == value).First();

                        if (!selectedProductionOrderRow.CertificationId.IsNullOrZero())
                        {
                            this.Model.Entity.CertificationId = selectedProductionOrderRow.CertificationId;
                        }
                        if (!selectedProductionOrderRow.DeclarationId.IsNullOrZero())
                        {
                            this.Model.Entity.DeclarationId = selectedProductionOrderRow.DeclarationId;
                        }
                    }
                }

                this.NotifyPropertyChanged(nameof(this.ProductionOrderRowId));
                // Order stock depends on the row, so it is refreshed along with the id.
                this.NotifyPropertyChanged(nameof(this.OrderProductStock));
            }
        }

        public decimal OrderProductStock
        {
            // Without a production order row, the order stock is zero; otherwise the model
            // computes stock for that row.
            get => this.ProductionOrderRowId.HasValue ? this.Model.GetProductCurrentStock(ProductionOrderRowId) : decimal.Zero;
        }

        public decimal ProductStock
        {
            get => this.Model.GetProductCurrentStock();
        }

        public int ParsedPriceDecimalsNumber 
        { 
            // Falls back to the default currency's id when the entity has no currency, and passes
            // the product so decimals can vary by product.
            get => CurrencyModel.GetCurrencyDecimals(this.Model.Entity.CurrencyId ?? CurrencyModel.GetDefaultCurrency().Id, this.Model.Entity.ProductId);
        }

        public DelegateCommand PriceSelectionCommand
        {
            get
            {
                if (this._priceSelectionCommand is null)
                {
                    // Built once and reused; Dispose sets the field back to null.
                    this._priceSelectionCommand = new DelegateCommand(
                        param => OpenPriceSelection(param)
                    );
                }

                return this._priceSelectionCommand;
            }
        }

        public virtual AttachmentsViewModel<PurchaseRequest, PurchaseRequestModel> AttachmentsViewModelDataContext
        {
            // Created on first access over the shared DbContext. Its callback writes through
            // AttachmentsCount so the setter raises the change notification.
            get => _attachmentsViewModelDataContext ?? (_attachmentsViewModelDataContext = new AttachmentsViewModel<PurchaseRequest, PurchaseRequestModel>(DbContext.AttachmentTypes, DbContext.Attachments, model: Model, viewMode: false, refreshAttachmentsCount: count => AttachmentsCount = count));
        }

        public virtual int? AttachmentsCount
        {
            get
            {
                // Reading the count here also creates the attachments view model if it does not
                // exist yet.
                if (!this._attachmentsCount.HasValue)
                {
                    _attachmentsCount = this.AttachmentsViewModelDataContext.AttachmentsCount;
                }

                return this._attachmentsCount;
            }
            set
            {
                this._attachmentsCount = value;

                this.NotifyPropertyChanged(nameof(AttachmentsCount));
            }
        }

        public virtual NotesViewModel<PurchaseRequest, PurchaseRequestModel> NotesViewModelDataContext
        {
            // Created on first access over the shared DbContext. Its callback writes through
            // NotesCount so the setter raises the change notification.
            get => _notesViewModelDataContext ?? (_notesViewModelDataContext = new NotesViewModel<PurchaseRequest, PurchaseRequestModel>(DbContext.NoteUsages, DbContext.Notes, model: Model, viewMode: false, refreshNotesCount: count => NotesCount = count));
        }

        public virtual int? NotesCount
        {
            get
            {
                // Reading the count here also creates the notes view model if it does not exist
                // yet.
                if (!this._notesCount.HasValue)
                {
                    _notesCount = this.NotesViewModelDataContext.NotesCount;
                }

                return this._notesCount;
            }
            set
            {
                this._notesCount = value;

                this.NotifyPropertyChanged(nameof(NotesCount));
            }
        }

        #endregion

        #region Constructors

        public PurchaseRequestCollectionItemViewModel(PurchaseRequestModel model, DynaWindow window, Database.ErpDatabaseContainer dbContext)
        : base(model, window, dbContext)
        {
            // Marks the item as opened in view when the model reports its entity id as
            // unavailable.
            this.IsOpenedInView = PurchaseRequestModel.IsUnavailable(model.Entity.Id);
        }

        #endregion

        #region Methods

        public void OpenPriceSelection(object param)
        {
            // A missing supplier is passed to the price selection as 0.
            var supplierId = this.Model.Entity.SupplierId ?? 0;

            PurchaseRequestPriceSelectionViewModel purchaseRequestPriceSelectionViewModelDataContext = new PurchaseRequestPriceSelectionViewModel(this.Model, supplierId);
            PurchaseRequestPriceSelection childWindowContent = new PurchaseRequestPriceSelection() { DataContext = purchaseRequestPriceSelectionViewModelDataContext };

            var priceSelectionChildWindow = new Child(childWindowContent)
            {
                SizeToContent = System.Windows.SizeToContent.WidthAndHeight
            };

            // Opens the price selection as a dialog owned by this item's window, with its title
            // taken from the resource key.
            WindowsManager.OpenWindowDialog(priceSelectionChildWindow, this.Window, "Orders.PriceSelection.Title.Label");
        }

        #endregion

        #region Destructors

        #region IDisposable Support

        private bool disposedValue = false;

        protected override void Dispose(bool disposing)
        {
            // Base disposal runs on every call; the disposedValue guard covers only this class's
            // own cleanup.
            base.Dispose(disposing);

            if (!disposedValue) { 
                if (disposing)
                {
                    //Slave Objects. Child dispose for each of these is called.
                    if (this._supplierPlantsSearchListViewModel != null) { this.SupplierPlantsSearchListViewModel.Dispose(); }
                    this.ProductsSearchListViewModel.Dispose();
                    this.ProductionOrderRowsSearchListViewModel.Dispose();

                    _priceSelectionCommand = null;
                }

                disposedValue = true;
            }
        }


        #endregion

        #endregion
    }
}
