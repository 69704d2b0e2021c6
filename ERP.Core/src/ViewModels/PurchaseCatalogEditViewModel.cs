/*
 * Edit dialog state for a purchase catalog. A PurchaseCatalogModel is loaded with its rows and
 * shares the view model's DbContext with the inner rows list. Search lists and combo dictionaries
 * are built lazily on first read and cached, and they read the model's current supplier and
 * product. Changing the supplier clears the cached subcontractor works so they are rebuilt for the
 * new supplier. A new catalog is saved as soon as validation first passes, through CanSave, and
 * cancelling reloads an existing entity from the database.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class PurchaseCatalogEditViewModel : BaseEditViewModel<PurchaseCatalogModel, PurchaseCatalog>
    {
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        private ProductsSearchListViewModel _productsSearchListViewModel;
        private int? _defaultSupplierId = null;
        private Dictionary<int, string> _machinesComboItems;
        private Dictionary<int, string> _subcontractorWorks = null;
        private Dictionary<int, string> _currenciesComboItems = null;
        private PurchaseCatalogRowsInnerEditableListViewModel _purchaseCatalogRowsInnerEditableListViewModel;
        private Dictionary<int, string> _measureUnitsComboItems;
        private bool _showAllProducts;
        private bool _canSavePurchaseCatalog;

        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    // Built once, preselecting the supplier stored on the entity when it is first
                    // read.
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Model.Entity.SupplierId, Window);
                }
                return _suppliersSearchListViewModel;
            }
            set
            {
                _suppliersSearchListViewModel = value;
            }
        }

        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    // A null ProductId is passed as 0.
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Model.Entity.ProductId ?? 0, Window);
                    // The closure captures this, so ShowAllProducts and the entity's SupplierId
                    // are read each time the query runs. With ShowAllProducts false, only products
                    // with a non-deleted supplier reference or BOM for that supplier pass.
                    _productsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => ShowAllProducts || x.ProductSupplierReferences.Any(y => !y.IsDeleted && y.SupplierId == Model.Entity.SupplierId) || x.Boms.Any(y => !y.IsDeleted && y.BomDetail.SupplierId == Model.Entity.SupplierId));
                }
                return _productsSearchListViewModel;
            }
            set
            {
                _productsSearchListViewModel = value;
            }
        }

        public int DefaultSupplierId
        {
            get
            {
                // FirstOrDefault yields 0 when no undeleted supplier has the configured code.
                // Because 0 is non-null, that miss is cached and the lookup is not repeated.
                if (_defaultSupplierId == null)
                {
                    var supplierCode = AppSettings.GetValue("Estimates.DefaultTransportCostSupplier");
                    _defaultSupplierId = DbContext.Suppliers.Where(x => x.Code == supplierCode && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
                }
                return (int)_defaultSupplierId;
            }
        }

        public Dictionary<int, string> MachinesComboItems
        {
            get
            {
                if (_machinesComboItems == null)
                {
                    using (var machineModel = new MachineModel())
                    {
                        var machineGroupId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:ExternalMachine");
                        // Lists only undeleted machines in the configured machine group, labelled
                        // as "Code - Description" and keyed by id.
                        _machinesComboItems = machineModel.GetEntities(x => x.MachineGroupId == machineGroupId && !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _machinesComboItems;
            }
        }

        public Dictionary<int, string> SubcontractorWorks
        {
            get
            {
                if (_subcontractorWorks == null)
                {
                    using (var subcontractorWorkModel = new SubcontractorWorkModel())
                    {
                        // Includes works of the current supplier, plus the default supplier's
                        // works once a supplier is set. For example, SupplierId 5 lists works of
                        // supplier 5 and of DefaultSupplierId, while SupplierId 0 lists only works
                        // whose SupplierId is 0.
                        _subcontractorWorks = subcontractorWorkModel.GetEntities(x => !x.IsDeleted && ((Model.Entity.SupplierId != 0 && x.SupplierId == DefaultSupplierId) || x.SupplierId == Model.Entity.SupplierId)).Select(x => new { Key = x.Id, Value = x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _subcontractorWorks;
            }
            set
            {
                // Setting null drops the cache, and the notification makes bindings read the
                // getter again, which rebuilds the dictionary.
                _subcontractorWorks = value;
                NotifyPropertyChanged(nameof(SubcontractorWorks));
            }
        }

        public Dictionary<int, string> CurrenciesComboItems
        {
            get
            {
                if (_currenciesComboItems == null)
                {
                    using (var currencyModel = new CurrencyModel())
                    {
                        _currenciesComboItems = currencyModel.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _currenciesComboItems;
            }
        }

        public PurchaseCatalogRowsInnerEditableListViewModel PurchaseCatalogRowsInnerEditableListViewModel
        {
            get
            {
                if (_purchaseCatalogRowsInnerEditableListViewModel == null)
                {
                    // Shares this DbContext and Model, so row edits are tracked and saved with the
                    // catalog.
                    _purchaseCatalogRowsInnerEditableListViewModel = new PurchaseCatalogRowsInnerEditableListViewModel(Model.Entity.PurchaseCatalogRows, DbContext, Model);
                }
                return _purchaseCatalogRowsInnerEditableListViewModel;
            }
        }

        public int SupplierId
        {
            get
            {
                return Model.SupplierId;
            }
            set
            {
                Model.SupplierId = value;
                // The subcontractor works depend on the supplier, so clearing them forces a
                // rebuild for the new one.
                SubcontractorWorks = null;
                NotifyPropertyChanged(nameof(SupplierId));
            }
        }

        public Dictionary<int, string> MeasureUnitsComboItems
        {
            get
            {
                if (_measureUnitsComboItems == null)
                {
                    using (var MeasureUnitModel = new MeasureUnitModel())
                    {
                        _measureUnitsComboItems = MeasureUnitModel.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _measureUnitsComboItems;
            }
        }

        public PurchaseCatalogEditViewModel(IEditableListViewModel<PurchaseCatalogModel, PurchaseCatalog> editableListViewModel, int purchaseCatalogId) : base(editableListViewModel, purchaseCatalogId)
        {
            // Rows are loaded together with the catalog, and Model must exist before
            // InitializeViewModel because the lazy properties read Model.Entity.
            Model = new PurchaseCatalogModel(purchaseCatalogId, DbContext, new List<string> { nameof(Model.Entity.PurchaseCatalogRows) });

            InitializeViewModel();
        }

        public int? ProductId
        {
            get
            {
                return Model.ProductId;
            }
            set
            {
                Model.ProductId = value;
                NotifyPropertyChanged(nameof(ProductId));
                // The rows list exposes PriceDecimalsNumber and MeasureUnit, so those are notified
                // again whenever the product changes.
                PurchaseCatalogRowsInnerEditableListViewModel.NotifyPropertyChanged(nameof(PurchaseCatalogRowsInnerEditableListViewModel.PriceDecimalsNumber));
                PurchaseCatalogRowsInnerEditableListViewModel.NotifyPropertyChanged(nameof(PurchaseCatalogRowsInnerEditableListViewModel.MeasureUnit));
            }
        }

        public bool ShowAllProducts
        {
            get
            {
                return _showAllProducts;
            }
            set
            {
                _showAllProducts = value;
                NotifyPropertyChanged(nameof(ShowAllProducts));
            }
        }

        public bool CanSavePurchaseCatalog
        {
            get
            {
                return _canSavePurchaseCatalog;
            }
            set
            {
                _canSavePurchaseCatalog = value;

                // Persists a new catalog the moment it becomes valid. Existing catalogs wait for
                // SaveAsync.
                if (value && Model.Entity.IsNew)
                {
                    Model.Save(DbContext);  
                }

                NotifyPropertyChanged(nameof(CanSavePurchaseCatalog));
            }
        }

        public override bool CanSave()
        {
            var canEditOutsourcedProduct = Model.Validate();
            // The property is assigned only when the validation result changes. Its setter
            // therefore runs once per transition, and a save of a new catalog happens on the
            // false-to-true change rather than on every CanSave call.
            if(canEditOutsourcedProduct != CanSavePurchaseCatalog)
            {
                CanSavePurchaseCatalog = canEditOutsourcedProduct;
            }
            return canEditOutsourcedProduct;
        }

        public async override Task<bool> SaveAsync()
        {
            // A null result from Save marks a failed save.
            var t = Model.Save(DbContext);

            if (t != null)
            {
                // On success the source list is filtered again and the saved message is queued on
                // the window's dispatcher thread.
                SourceEditableListViewModel.Filter();
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });
                return true;
            }
            Window.Dispatcher.Invoke(() =>
            {
                // On failure the error text is looked up with an empty string as the second
                // argument, and false is returned.
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
            });
            return false;
        }

        public async override Task CancelAsync()
        {
            // The dialog is closed on the application's dispatcher before the entity is reloaded.
            Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });

            // Only a stored entity can be reloaded. Reloading replaces its unsaved in-memory
            // values with the database values in the shared DbContext, while a new entity has no
            // row to reload from.
            if (!Model.Entity.IsNew)
            {
                await DbContext.Entry(Model.Entity).ReloadAsync();
            }
        }
    }
}
