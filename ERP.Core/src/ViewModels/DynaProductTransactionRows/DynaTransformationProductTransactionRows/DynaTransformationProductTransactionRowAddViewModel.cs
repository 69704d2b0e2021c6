/*
 * Backs the form that adds or edits one row of a transformation stock transaction, keeping the
 * chosen product, the load or unload direction, the quantities and the row's pallets consistent
 * with each other and with the shared DbContext. Picking a product, a production order row or a
 * purchase request goes through property setters that refresh measure units, cost centers and the
 * load mode, and in unload mode refill the pallet list with the product's available pallets. In
 * load mode, quantity changes regenerate the packing list. In unload mode, checking pallets sets
 * the quantity and Udc count instead. The pallet list view model calls back into this class when
 * quantities, selection or splits change, and SaveAsync writes everything through the shared
 * context. Lookups, combo lists and images are cached in fields that product changes or Dispose
 * reset.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;
using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaProductTransactionRows;
using ERP.Core.UserControls.ProductBomsRecap;
using ERP.Core.ViewModels.CostCenters;
using ERP.Core.ViewModels.DynaProductTransactionRows;
using ERP.Core.ViewModels.DynaProductTransactionRows.DynaTransformationProductTransactionRows;
using ERP.Core.ViewModels.ProductBomsRecap;
using ERP.Core.ViewModels.ProductionOrderRows;
using ERP.Core.ViewModels.PurchaseRequests;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Domain.Helpers;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.ViewModels.DynaProductTransactionRows.DynaTransformationProductTransactionRows
{
    public class DynaTransformationProductTransactionRowAddViewModel : BaseAddViewModel<DynaTransformationProductTransactionRowModel, ProductTransactionRow>
    {
        #region Variables
        /// <summary>
        /// Guards Dispose so the cleanup block runs only once; base.Dispose is still called on
        /// every call.
        /// </summary>
        private bool disposedValue;
        private DelegateCommand _productionOrderRowRelatedProductsCommand;
        public DelegateCommand ProductionOrderRowRelatedProductsCommand
        {
            get
            {
                // Built lazily on first binding. The can-execute half is re-evaluated on each
                // validation tick and when the production order row changes, because its inputs
                // change without the command being told.
                if (_productionOrderRowRelatedProductsCommand == null)
                {
                    _productionOrderRowRelatedProductsCommand = new DelegateCommand((param) =>
                    {
                        OpenProductionOrderRowRelatedProducts();
                    }, (param) =>
                    {
                        return CanOpenProductionOrderRowRelatedProducts();
                    });
                }
                return _productionOrderRowRelatedProductsCommand;
            }
        }
        private DelegateCommand _addPalletCommand;
        public DelegateCommand AddPalletCommand
        {
            get
            {
                if (_addPalletCommand == null)
                {
                    // Adds an empty pallet with quantity 0; the rest variant below fills it with
                    // whatever is still missing.
                    _addPalletCommand = new DelegateCommand((param) =>
                    {
                        AddPallet();
                    });
                }
                return _addPalletCommand;
            }
        }
        private DelegateCommand _addPalletWithRestCommand;
        public DelegateCommand AddPalletWithRestCommand
        {
            get
            {
                if (_addPalletWithRestCommand == null)
                {
                    // Passes loadRest as true, so the new pallet gets MainQuantity minus the
                    // current pallet total, floored at zero.
                    _addPalletWithRestCommand = new DelegateCommand((param) =>
                    {
                        AddPallet(true);
                    });
                }
                return _addPalletWithRestCommand;
            }
        }
        private DelegateCommand _removePalletCommand;
        public DelegateCommand RemovePalletCommand
        {
            get
            {
                if (_removePalletCommand == null)
                {
                    // Expects the pallet model as the command parameter; the as-cast yields null
                    // for any other type, and RemovePallet dereferences it straight away.
                    _removePalletCommand = new DelegateCommand((param) =>
                    {
                        RemovePallet(param as DynaTransformationProductTransactionRowPalletModel);
                    });
                }
                return _removePalletCommand;
            }
        }
        private DelegateCommand _copyPalletQuantityCommand;
        public DelegateCommand CopyPalletQuantityCommand
        {
            get
            {
                if (_copyPalletQuantityCommand == null)
                {
                    // Enabled only in load mode while the row quantity and the pallet total
                    // differ, as CanCopyPalletQuantity checks.
                    _copyPalletQuantityCommand = new DelegateCommand((param) =>
                    {
                        CopyPalletQuantity();
                    }, (param) =>
                    {
                        return CanCopyPalletQuantity();
                    });
                }
                return _copyPalletQuantityCommand;
            }
        }
        private ProductionOrderRowsDynaSearchListViewModel _productionOrderRowsSearchListViewModel;
        public ProductionOrderRowsDynaSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get
            {
                if (_productionOrderRowsSearchListViewModel == null)
                {
                    // Seeded with the current row id, or 0 when none is set, so the search box
                    // opens on the existing selection.
                    _productionOrderRowsSearchListViewModel = new ProductionOrderRowsDynaSearchListViewModel(Model.Entity.ProductionOrderRowId ?? 0, Window);
                    // When the parent transaction has a customer, only that customer's production
                    // order rows are offered; with no customer, or customer id 0, the list is
                    // unfiltered.
                    if (Model.Entity.ProductTransaction != null && !Model.Entity.ProductTransaction.CustomerId.IsNullOrZero())
                    {
                        _productionOrderRowsSearchListViewModel.DefaultWhereExpressions.Add(x => x.CustomerId == (Model.Entity.ProductTransaction.CustomerId ?? 0));
                    }
                }
                return _productionOrderRowsSearchListViewModel;
            }
        }

        private ProductionOrderRowsDynaSearchListViewModel _originalProductionOrderRowsSearchListViewModel;
        public ProductionOrderRowsDynaSearchListViewModel OriginalProductionOrderRowsSearchListViewModel
        {
            get
            {
                if (_originalProductionOrderRowsSearchListViewModel == null)
                {
                    // Unlike the search above, this one gets no customer filter and is never
                    // disposed in Dispose.
                    _originalProductionOrderRowsSearchListViewModel = new ProductionOrderRowsDynaSearchListViewModel(Model.Entity.OriginalProductionOrderRowId ?? 0, Window);
                }
                return _originalProductionOrderRowsSearchListViewModel;
            }
        }
        public bool CanSeeOriginalProductionOrderRowsSearchList
        {
            get
            {
                // The original production order row search is shown only when both tray assembly
                // and Udc handling are on; either one off hides it.
                if (!TrayAssemblyHelper.IsTrayAssembly)
                {
                    return false;
                }
                if (!TrayAssemblyHelper.IsUdcHandled)
                {
                    return false;
                }
                return true;
            }
        }

        private bool? _isCurrentProductFinishedGood;
        public bool IsCurrentProductFinishedGood
        {
            get
            {
                // A product id of 0 returns false without touching the cache, so the first real
                // product still triggers the query.
                if (Model.Entity.ProductId == 0)
                {
                    return false;
                }
                if (!_isCurrentProductFinishedGood.HasValue)
                {
                    using (ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // First throws if the product id is not in the database; the result is
                        // cached until a product or production order row change clears it.
                        int productProductTypeId = (from x in databaseContext.Products where x.Id == Model.Entity.ProductId select x.ProductGroup.Material.ProductTypeId).First();
                        _isCurrentProductFinishedGood = productProductTypeId == ProductGroupProductTypes.FinishedGood;
                    }
                }
                return _isCurrentProductFinishedGood.Value;
            }
        }
        private PurchaseRequestsDynaSearchListViewModel _purchaseRequestsSearchListViewModel;
        public PurchaseRequestsDynaSearchListViewModel PurchaseRequestsSearchListViewModel
        {
            get
            {
                if (_purchaseRequestsSearchListViewModel == null)
                {
                    // Seeded with the linked request id, or 0 when none; the filters below are
                    // added once, when the list is first built.
                    _purchaseRequestsSearchListViewModel = new PurchaseRequestsDynaSearchListViewModel(Model.Entity.PurchaseRequestId ?? 0, Window);
                    _purchaseRequestsSearchListViewModel.DefaultWhereExpressions.Add(x => x.Type == (int)PurchaseRequestType.Consumption);
                    // The status id comes from application settings, so requests qualify only if
                    // their status matches that configured id.
                    int requestMadeStatus = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RequestMade");
                    _purchaseRequestsSearchListViewModel.DefaultWhereExpressions.Add(x => x.StatusId == requestMadeStatus);
                    // For transaction types not tied to a production order, only requests that
                    // already carry a production order row are offered.
                    if (!Model.TransformationProductTransactionModel.TransactionTypeModel.Entity.IsProductionOrderReference)
                    {
                        _purchaseRequestsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductionOrderRowId != null);
                    }
                }
                return _purchaseRequestsSearchListViewModel;
            }
        }
        private bool? _isPurchaseRequestVisible;
        public bool IsPurchaseRequestVisible
        {
            get
            {
                // Computed once per view model: the field is shown only if at least one
                // non-deleted consumption request in the configured status exists anywhere.
                if (!_isPurchaseRequestVisible.HasValue)
                {
                    using (ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        int requestMadeStatus = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RequestMade");

                        _isPurchaseRequestVisible = databaseContext.PurchaseRequests.Any(x => x.Type == PurchaseRequestType.Consumption && x.StatusId == requestMadeStatus && !x.IsDeleted);
                    }
                }
                return _isPurchaseRequestVisible.Value;
            }
        }
        private int? _productGroupId;
        public int? ProductGroupId
        {
            get
            {
                return _productGroupId;
            }
            set
            {
                _productGroupId = value;
                // If a product is already selected and a different, non-null group is chosen, the
                // product no longer fits. The selection and the entity's product id are cleared,
                // and the product search is refiltered by the old product code so that matching
                // products can be picked again.
                if (ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel != null &&
                    _productGroupId != null && _productGroupId != ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel.ProductGroupId)
                {
                    string currentProductCode = ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel.ProductCode;
                    ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel = null;
                    // Writes the entity directly rather than through the ProductId setter, so none
                    // of that setter's measure unit, pallet or mode logic runs here.
                    Model.Entity.ProductId = 0;
                    ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.FilterViewModel.MixedFilterString = currentProductCode;
                    ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.Filter(true);
                }
                NotifyPropertyChanged("ProductGroupId");
            }
        }
        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    // The picker gets getter and setter pairs for group, category and product. Its
                    // product changes are routed through this class's ProductId setter, so picking
                    // a product there runs the same refresh logic as any other product change.
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(
                                        (value) =>
                                        {
                                            ProductGroupId = value;
                                        }, () => ProductGroupId ?? 0,
                                        (value) =>
                                        {
                                            Model.Entity.ProductCategoryId = value;
                                        }, () => Model.Entity.ProductCategoryId ?? 0,
                                        (value) =>
                                        {
                                            ProductId = value ?? 0;
                                        }, () => ProductId, false, true, true, true);
                }
                return _productGroupsProductCategoriesViewModel;
            }
        }
        /// <summary>
        /// Asks the picker to reread group, product and category after they were changed here
        /// rather than through the picker itself.
        /// </summary>
        public void RefreshProductGroupsProductCategoriesViewModel()
        {
            ProductGroupsProductCategoriesViewModel.NotifyPropertyChanged(nameof(ProductGroupId));
            ProductGroupsProductCategoriesViewModel.NotifyPropertyChanged(nameof(ProductId));
            ProductGroupsProductCategoriesViewModel.NotifyPropertyChanged("ProductCategoryId");
        }

        private CostCentersDynaSearchListViewModel _costCentersSearchListViewModel;
        public CostCentersDynaSearchListViewModel CostCentersSearchListViewModel
        {
            get
            {
                if (_costCentersSearchListViewModel == null)
                {
                    // The field is assigned before _manageCostCenters runs, because that method
                    // reads this property; it then gets the new instance instead of building a
                    // second one.
                    _costCentersSearchListViewModel = new CostCentersDynaSearchListViewModel(Model.Entity.CostCenterId ?? 0, Window);

                    // Passing true adds the product's cost center filter but does not auto-assign
                    // a single cost center.
                    _manageCostCenters(true);
                }
                return _costCentersSearchListViewModel;
            }
        }
        private Dictionary<int, string> _depositLocationComboItems;
        public Dictionary<int, string> DepositLocationComboItems
        {
            get
            {
                if (_depositLocationComboItems == null)
                {
                    using (DepositLocationModel depositLocationModel = new DepositLocationModel())
                    {
                        // Lists only the locations of the parent transaction's deposit, so it
                        // depends on ProductTransaction having been loaded in the constructor.
                        // Keys are location ids, and values read as code followed by description.
                        _depositLocationComboItems = depositLocationModel.GetEntities(x => !x.IsDeleted && x.DepositId == Model.Entity.ProductTransaction.DepositId).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _depositLocationComboItems;
            }
        }
        private Dictionary<int, string> _certificationComboItems;
        public Dictionary<int, string> CertificationComboItems
        {
            get
            {
                if (_certificationComboItems == null)
                {
                    using (CertificationModel certificationModel = new CertificationModel())
                    {
                        // Loaded once and kept until Dispose; the same code and description format
                        // is used by the declaration, VAT and Conai codification lists below.
                        _certificationComboItems = certificationModel.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _certificationComboItems;
            }
        }
        private Dictionary<int, string> _declarationComboItems;
        public Dictionary<int, string> DeclarationComboItems
        {
            get
            {
                if (_declarationComboItems == null)
                {
                    using (DeclarationModel declarationModel = new DeclarationModel())
                    {
                        _declarationComboItems = declarationModel.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _declarationComboItems;
            }
        }
        private Dictionary<int, string> _measureUnitComboItems;
        public Dictionary<int, string> MeasureUnitComboItems
        {
            get
            {
                if (_measureUnitComboItems == null)
                {
                    using (MeasureUnitModel measureUnitModel = new MeasureUnitModel())
                    {
                        // If either the main or the alternative unit is missing, every non-deleted
                        // unit is offered. Only when both are set is the list narrowed to those
                        // two. For example, main 3 and alternative 7 give exactly two entries. The
                        // two conditions are complements, so one branch always runs.
                        if (((int?)Model.Entity.MainMeasureUnitId).IsNullOrZero() ||
                            ((int?)Model.Entity.AlternativeMeasureUnitId).IsNullOrZero())
                        {
                            // A null code is shown as an empty string so the combo never shows a
                            // null label.
                            _measureUnitComboItems = measureUnitModel.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code ?? "" }).ToDictionary(x => x.Key, x => x.Value);
                        }
                        else if (!((int?)Model.Entity.MainMeasureUnitId).IsNullOrZero() &&
                                !((int?)Model.Entity.AlternativeMeasureUnitId).IsNullOrZero())
                        {
                            _measureUnitComboItems = measureUnitModel.GetEntities(x => !x.IsDeleted && (x.Id == Model.Entity.MainMeasureUnitId || x.Id == Model.Entity.AlternativeMeasureUnitId)).Select(x => new { Key = x.Id, Value = x.Code ?? "" }).ToDictionary(x => x.Key, x => x.Value);
                        }
                    }
                }
                return _measureUnitComboItems;
            }
        }
        private Dictionary<int, string> _invoiceMeasureUnitComboItems;
        public Dictionary<int, string> InvoiceMeasureUnitComboItems
        {
            get
            {
                // Built by the same rule as MeasureUnitComboItems, but UpdateMeasureUnits does not
                // reset this cache, so it keeps the units of whatever product was set when it was
                // first read.
                if (_invoiceMeasureUnitComboItems == null)
                {
                    using (MeasureUnitModel measureUnitModel = new MeasureUnitModel())
                    {
                        if (((int?)Model.Entity.MainMeasureUnitId).IsNullOrZero() ||
                            ((int?)Model.Entity.AlternativeMeasureUnitId).IsNullOrZero())
                        {
                            _invoiceMeasureUnitComboItems = measureUnitModel.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code ?? "" }).ToDictionary(x => x.Key, x => x.Value);
                        }
                        else if (!((int?)Model.Entity.MainMeasureUnitId).IsNullOrZero() &&
                                !((int?)Model.Entity.AlternativeMeasureUnitId).IsNullOrZero())
                        {
                            _invoiceMeasureUnitComboItems = measureUnitModel.GetEntities(x => !x.IsDeleted && (x.Id == Model.Entity.MainMeasureUnitId || x.Id == Model.Entity.AlternativeMeasureUnitId)).Select(x => new { Key = x.Id, Value = x.Code ?? "" }).ToDictionary(x => x.Key, x => x.Value);
                        }
                    }
                }
                return _invoiceMeasureUnitComboItems;
            }
        }
        private Dictionary<int, string> _vatComboItems;
        public Dictionary<int, string> VatComboItems
        {
            get
            {
                if (_vatComboItems == null)
                {
                    using (VatModel vatModel = new VatModel())
                    {
                        _vatComboItems = vatModel.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _vatComboItems;
            }
        }
        private Dictionary<int, string> _conaiCodificationComboItems;
        public Dictionary<int, string> ConaiCodificationComboItems
        {
            get
            {
                if (_conaiCodificationComboItems == null)
                {
                    using (ConaiCodificationModel conaiCodificationModel = new ConaiCodificationModel())
                    {
                        _conaiCodificationComboItems = conaiCodificationModel.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _conaiCodificationComboItems;
            }
        }
        private Dictionary<int, string> _systemNotAvailableStatusComboItems;
        public Dictionary<int, string> SystemNotAvailableStatusComboItems
        {
            get
            {
                if (_systemNotAvailableStatusComboItems == null)
                {
                    using (SystemStatusModel systemStatusModel = new SystemStatusModel())
                    {
                        // Statuses are split by IsAvailable into two lists. This one holds the
                        // unavailable statuses and the next one the available statuses, so each
                        // combo offers only one kind.
                        _systemNotAvailableStatusComboItems = systemStatusModel.GetEntities(x => !x.IsDeleted && !x.IsAvailable).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _systemNotAvailableStatusComboItems;
            }
        }
        private Dictionary<int, string> _systemAvailableStatusComboItems;
        public Dictionary<int, string> SystemAvailableStatusComboItems
        {
            get
            {
                if (_systemAvailableStatusComboItems == null)
                {
                    using (SystemStatusModel systemStatusModel = new SystemStatusModel())
                    {
                        _systemAvailableStatusComboItems = systemStatusModel.GetEntities(x => !x.IsDeleted && x.IsAvailable).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _systemAvailableStatusComboItems;
            }
        }
        private bool _isSystemStatusVisible;
        public bool IsSystemStatusVisible
        {
            get
            {
                return _isSystemStatusVisible;
            }
            set
            {
                _isSystemStatusVisible = value;
                NotifyPropertyChanged("IsSystemStatusVisible");
            }
        }
        /// <summary>
        /// Called from the ProductId setter; the system status fields are shown only for products
        /// that ProductModel.IsToolOrStereo accepts.
        /// </summary>
        public void UpdateSystemStatusVisibility(int productId)
        {
            IsSystemStatusVisible = ProductModel.IsToolOrStereo(productId);
        }
        public int? ProductionOrderRowId
        {
            get
            {
                return Model.ProductionOrderRowId;
            }
            set
            {
                // A real row id clears any group chosen earlier. The group is then set again below
                // from the row's product, so an old group can't stay paired with the new row.
                if (!value.IsNullOrZero())
                {
                    // Force the remove of any value previously set.
                    ProductGroupId = null;
                }
                Model.ProductionOrderRowId = value;
                // Runs before the product group lookup so the cost center filter and any
                // single-center default follow the new row's product.
                _manageCostCenters();
                if (!Model.ProductionOrderRowId.IsNullOrZero())
                {
                    // Uses the product id the model holds after the row id was assigned; First
                    // throws if that product is missing.
                    ProductGroupId = DbContext.Products.First(x => x.Id == Model.Entity.ProductId).ProductGroupId;
                    UpdateMeasureUnits();
                    if (!Model.IsModeLocked)
                    {
                        // Unless the mode is locked, a product with no stock is loaded, since
                        // there is nothing to unload, and a product with stock defaults to
                        // unloading.
                        IsModeLoad = Model.ProductCurrentStock == 0;
                    }
                    if (!Model.IsModeLoad.Value)
                    {
                        // In unload mode the list is refilled with the pallets available for the
                        // new product.
                        LoadPallets();
                    }
                }
                NotifyPropertyChanged("OriginalProductionOrderRowId");
                NotifyPropertyChanged("ProductionOrderRowId");
                Model.NotifyPropertyChanged("ProductCurrentStock");
                NotifyPropertyChanged("AbsoluteMainQuantity");
                NotifyPropertyChanged("AbsoluteAlternativeQuantity");
                NotifyPropertyChanged("ShouldUseQuantityFromBomRouting");
                // The images and the finished-good flag depend on the product type, so their
                // caches are cleared and the view asks for them again.
                _loadedPalletImage = null;
                NotifyPropertyChanged("LoadedPalletImage");
                _unloadedPalletImage = null;
                NotifyPropertyChanged("UnloadedPalletImage");
                _isCurrentProductFinishedGood = null;
                NotifyPropertyChanged("IsCurrentProductFinishedGood");
                RefreshProductGroupsProductCategoriesViewModel();
                // The related products command depends on the row id, so its enabled state is
                // refreshed here.
                ProductionOrderRowRelatedProductsCommand.RaiseCanExecuteChanged();
            }
        }
        public int? OriginalProductionOrderRowId
        {
            get
            {
                return Model.Entity.OriginalProductionOrderRowId;
            }
            set
            {
                Model.Entity.OriginalProductionOrderRowId = value;
                if (!Model.Entity.OriginalProductionOrderRowId.IsNullOrZero())
                {
                    // In load mode the original production order row is copied onto every
                    // non-deleted pallet in the packing list, so new pallets carry the same origin
                    // as the row. In unload mode existing pallets keep their own value.
                    if (Model.IsModeLoad.Value)
                    {
                        // Update the OPR of the subpallets matching the packing list
                        foreach (Pallet pallet in TransformationProductTransactionRowPalletsInnerEditableListViewModel.ModelsList.Where(x => !x.Entity.IsDeleted).Select(x => x.Entity.Pallet))
                        {
                            pallet.OriginalProductionOrderRowId = Model.Entity.OriginalProductionOrderRowId;
                        }
                    }
                }
                NotifyPropertyChanged("OriginalProductionOrderRowId");
            }
        }
        public int ProductId
        {
            get
            {
                return Model.ProductId;
            }
            set
            {
                // Nothing runs when the same product is set again, except the picker refresh at
                // the end.
                if (Model.ProductId != value)
                {
                    Model.ProductId = value;
                    // A product id of 0 still stores the value and sends the notifications, but
                    // skips the measure unit, mode, pallet and cost center refresh.
                    if (!((int?)Model.ProductId).IsNullOrZero())
                    {
                        UpdateMeasureUnits();
                        UpdateSystemStatusVisibility(Model.ProductId);
                        if (!Model.IsModeLocked)
                        {
                            // Same stock rule as in the production order row setter: zero stock
                            // means load, otherwise unload, unless the mode is locked.
                            IsModeLoad = Model.ProductCurrentStock == 0;
                        }
                        if (!Model.IsModeLoad.Value)
                        {
                            LoadPallets();
                        }
                        // Runs after the pallets are reloaded; with exactly one cost center for
                        // the product, that center is set on the entity.
                        _manageCostCenters();
                    }
                    NotifyPropertyChanged("ProductId");
                    NotifyPropertyChanged("AbsoluteMainQuantity");
                    NotifyPropertyChanged("AbsoluteAlternativeQuantity");
                    NotifyPropertyChanged("ShouldUseQuantityFromBomRouting");
                    Model.NotifyPropertyChanged("ProductCurrentStock");
                    _loadedPalletImage = null;
                    NotifyPropertyChanged("LoadedPalletImage");
                    _unloadedPalletImage = null;
                    NotifyPropertyChanged("UnloadedPalletImage");
                    _isCurrentProductFinishedGood = null;
                    NotifyPropertyChanged("IsCurrentProductFinishedGood");
                }
                RefreshProductGroupsProductCategoriesViewModel();
            }
        }
        public int? PurchaseRequestId
        {
            get
            {
                return Model.Entity.PurchaseRequestId;
            }
            set
            {
                // Stored first so that later reads during this setter already see the linked
                // request.
                Model.Entity.PurchaseRequestId = value;
                if (!Model.Entity.PurchaseRequestId.IsNullOrZero())
                {
                    using (ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        PurchaseRequest purchaseRequest = databaseContext.PurchaseRequests.Where(x => x.Id == Model.Entity.PurchaseRequestId.Value).First();
                        ProductGroupId = DbContext.Products.First(x => x.Id == purchaseRequest.ProductId).ProductGroupId;
                        // The row id is written to the entity directly and not through the
                        // ProductionOrderRowId setter, so that setter's group reset, cost center
                        // and pallet logic does not run here.
                        Model.Entity.ProductionOrderRowId = purchaseRequest.ProductionOrderRowId;
                        // Goes through the ProductId setter, which refreshes units and may pick a
                        // mode from the stock. The forced unload mode on the next line overrides
                        // that choice.
                        ProductId = purchaseRequest.ProductId;
                        // The order matters: the IsModeLoad setter resets the quantity to 0, so
                        // the request's unit and quantity are applied only after the mode has been
                        // set.
                        IsModeLoad = false;
                        MainMeasureUnitId = purchaseRequest.MainMeasureUnitId;
                        AbsoluteMainQuantity = purchaseRequest.MainQuantity;
                    }
                    NotifyPropertyChanged("ProductionOrderRowId");
                    Model.NotifyPropertyChanged("ProductCurrentStock");
                    RefreshProductGroupsProductCategoriesViewModel();
                    ProductionOrderRowRelatedProductsCommand.RaiseCanExecuteChanged();
                }
                // Any linked request locks the mode; clearing the request, with null or 0, unlocks
                // it.
                Model.IsModeLocked = !Model.Entity.PurchaseRequestId.IsNullOrZero();
                NotifyPropertyChanged("PurchaseRequestId");
            }
        }
        public int MainMeasureUnitId
        {
            get
            {
                return Model.MainMeasureUnitId;
            }
            set
            {
                // Both quantity properties are re-notified because the model presents quantities
                // relative to the chosen units.
                Model.MainMeasureUnitId = value;
                NotifyPropertyChanged("MainMeasureUnitId");
                NotifyPropertyChanged("AbsoluteMainQuantity");
                NotifyPropertyChanged("AbsoluteAlternativeQuantity");
            }
        }
        public int AlternativeMeasureUnitId
        {
            get
            {
                return Model.AlternativeMeasureUnitId;
            }
            set
            {
                Model.AlternativeMeasureUnitId = value;
                NotifyPropertyChanged("AlternativeMeasureUnitId");
                NotifyPropertyChanged("AbsoluteAlternativeQuantity");
                NotifyPropertyChanged("AbsoluteMainQuantity");
            }
        }
        /// <summary>
        /// When true, CurrentStock only stores the typed stock; it does not change the mode or the
        /// quantity.
        /// </summary>
        public bool _disableAutoSetQuantity { get; set; } = false;
        private decimal? _currentStock;
        public decimal? CurrentStock
        {
            get
            {
                return _currentStock;
            }
            set
            {
                // Ignored for Udc-handled products, whose quantities come from pallets rather than
                // a typed stock figure.
                if (Model.IsUdcHandled)
                {
                    return;
                }
                _currentStock = value;
                // A cleared field counts as a target stock of 0.
                if (!_currentStock.HasValue)
                {
                    _currentStock = 0;
                }
                // The typed value is the stock wanted after the movement. For example, with 100 in
                // stock, typing 120 switches to load and sets the quantity to 20, and typing 70
                // switches to unload with quantity 30. Typing exactly 100 takes this branch with
                // quantity 0.
                if (_currentStock >= Model.ProductCurrentStock)
                {
                    if (!_disableAutoSetQuantity)
                    {
                        if (!IsModeLoad.Value && !Model.IsModeLocked)
                        {
                            // The mode is switched before the quantity is set because the
                            // IsModeLoad setter zeroes the quantity.
                            IsModeLoad = true;
                        }
                        AbsoluteMainQuantity = _currentStock.Value - Model.ProductCurrentStock;
                    }
                }
                else
                {
                    if (!_disableAutoSetQuantity)
                    {
                        if (IsModeLoad.Value && !Model.IsModeLocked)
                        {
                            IsModeLoad = false;
                        }
                        AbsoluteMainQuantity = Model.ProductCurrentStock - _currentStock.Value;
                    }
                }
                NotifyPropertyChanged("CurrentStock");
            }
        }
        public decimal AbsoluteMainQuantity
        {
            get
            {
                return Model.AbsoluteMainQuantity;
            }
            set
            {
                // Only a real change runs the work below, so setting the same quantity again does
                // not regenerate pallets.
                if (Model.AbsoluteMainQuantity != value)
                {
                    Model.AbsoluteMainQuantity = value;
                    NotifyPropertyChanged("AbsoluteMainQuantity");
                    NotifyPropertyChanged("AbsoluteAlternativeQuantity");
                    // In unload mode the quantity follows the checked pallets instead, so no
                    // pallet work is done here.
                    if (IsModeLoad.Value)
                    {
                        // Update InboundPallet packing lists
                        if (AreThereRelatedPallets)
                        {
                            // With pallets present, the new quantity is spread over them.
                            // LoadPalletsQuantities first rebuilds the list if its count no longer
                            // matches UdcNumber.
                            LoadPalletsQuantities();
                        }
                        // Re-read after the step above; with no pallets at all, a packing list is
                        // generated from the quantity.
                        if (!AreThereRelatedPallets)
                        {
                            GeneratePackingList();
                        }
                        // Runs after the pallets are updated, so it sees the row as it stands
                        // after this change.
                        CustomizedCode.SetTransformationIsClosedDallavik(DbContext, Model.Entity);
                    }
                    NotifyPropertyChanged("IsTotalQuantityAligned");
                    NotifyPropertyChanged("TotalPalletQuantity");
                }
            }
        }
        public decimal AbsoluteAlternativeQuantity
        {
            get
            {
                return Model.AbsoluteAlternativeQuantity;
            }
            set
            {
                // Same flow as AbsoluteMainQuantity, but starting from the alternative unit's
                // quantity.
                if (Model.AbsoluteAlternativeQuantity != value)
                {
                    Model.AbsoluteAlternativeQuantity = value;
                    NotifyPropertyChanged("AbsoluteMainQuantity");
                    NotifyPropertyChanged("AbsoluteAlternativeQuantity");
                    if (IsModeLoad.Value)
                    {
                        // Update InboundPallet packing lists
                        if (AreThereRelatedPallets)
                        {
                            LoadPalletsQuantities();
                        }
                        if (!AreThereRelatedPallets)
                        {
                            GeneratePackingList();
                        }
                        CustomizedCode.SetTransformationIsClosedDallavik(DbContext, Model.Entity);
                    }
                    NotifyPropertyChanged("TotalPalletQuantity");
                    NotifyPropertyChanged("IsTotalQuantityAligned");
                }
            }
        }
        public int UdcNumber
        {
            get
            {
                return Model.Entity.UdcNumber;
            }
            set
            {
                // Compares against the model's value and, on a change, regenerates the packing
                // list so that the number of pallets follows the new count.
                if (Model.UdcNumber != value)
                {
                    Model.UdcNumber = value;
                    GeneratePackingList();
                    NotifyPropertyChanged("UdcNumber");
                }
            }
        }
        public bool? IsModeLoad
        {
            get
            {
                return Model.IsModeLoad;
            }
            set
            {
                // The pallets of the mode being left are cleaned up first. Load mode's generated
                // pallets are removed from the context, and unload mode's listed pallets are
                // unchecked and cleared.
                if (Model.IsModeLoad.Value)
                {
                    Model.RemovePallets(DbContext);
                }
                else
                {
                    ClearLoadedPallets();
                }
                // The new mode is stored before the resets below, so zeroing the quantity in load
                // mode already runs the new mode's packing list logic.
                Model.IsModeLoad = value;
                AbsoluteMainQuantity = 0;
                // Quantity, unit value and Udc count all start again from 0 whenever the mode is
                // set, even to the same value.
                Model.ValuePerUnit = 0;
                UdcNumber = 0;
                if (!Model.IsModeLoad.Value)
                {
                    // Unload mode then offers the product's available pallets again.
                    LoadPallets();
                }
                NotifyPropertyChanged("IsModeLoad");
                NotifyPropertyChanged("OriginalProductionOrderRowId");
            }
        }
        public bool ShouldUseQuantityFromBomRouting
        {
            get
            {
                return Model.ShouldUseQuantityFromBomRouting;
            }
            set
            {
                Model.ShouldUseQuantityFromBomRouting = value;
                // Turning the flag on regenerates the packing list right away; turning it off
                // leaves the current pallets as they are.
                if (ShouldUseQuantityFromBomRouting)
                {
                    GeneratePackingList();
                }
                NotifyPropertyChanged("ShouldUseQuantityFromBomRouting");
                // QuantityPerPallet is re-notified so the view rereads it after the flag changes.
                NotifyPropertyChanged("QuantityPerPallet");
            }
        }
        public decimal? QuantityPerPallet
        {
            get
            {
                return Model.QuantityPerPallet;
            }
            set
            {
                Model.QuantityPerPallet = value;
                // A packing list is generated only when there is a main quantity to split; with 0
                // the per-pallet value is just stored.
                if (!((decimal?)Model.MainQuantity).IsNullOrZero())
                {
                    GeneratePackingList();
                }
                NotifyPropertyChanged("QuantityPerPallet");
                NotifyPropertyChanged("UdcNumber");
            }
        }
        private DynaTransformationProductTransactionRowPalletsInnerEditableListViewModel _transformationProductTransactionRowPalletsInnerEditableListViewModel;
        public DynaTransformationProductTransactionRowPalletsInnerEditableListViewModel TransformationProductTransactionRowPalletsInnerEditableListViewModel
        {
            get
            {
                if (_transformationProductTransactionRowPalletsInnerEditableListViewModel == null)
                {
                    // Built over the entity's pallet collection and the shared context. The three
                    // callbacks tie its quantity, selection and split events back to this class.
                    // GeneratePackingList clears the field so the next read builds a fresh list.
                    _transformationProductTransactionRowPalletsInnerEditableListViewModel = new DynaTransformationProductTransactionRowPalletsInnerEditableListViewModel(Model.Entity.ProductTransactionRowPallets, DbContext,
                                                                                Model.Entity, PalletQuantityChanged, PalletSelectionChanged, UpdateAreThereSplittedPallets);
                }
                return _transformationProductTransactionRowPalletsInnerEditableListViewModel;
            }
        }
        public bool AreThereRelatedPallets
        {
            get
            {
                // Counts non-deleted pallet rows or split pallets. The getter also locks the group
                // and product pickers while any exist, so reading it has that side effect.
                bool areThereRelatedPallets = Model.Entity.ProductTransactionRowPallets.Any(x => !x.IsDeleted) || Model.AreThereSplittedPallets;
                ProductGroupsProductCategoriesViewModel.IsProductGroupEnabled = !areThereRelatedPallets;
                ProductGroupsProductCategoriesViewModel.IsProductEnabled = !areThereRelatedPallets;
                return areThereRelatedPallets;
            }
        }
        public bool IsTotalQuantityAligned
        {
            get
            {
                // Exact decimal comparison: 500 against pallets of 200 and 300 is aligned, and 500
                // against 200 and 200 is not.
                return AbsoluteMainQuantity == TotalPalletQuantity;
            }
        }
        public decimal TotalPalletQuantity
        {
            get
            {
                // In load mode every non-deleted pallet counts, because they are all being
                // created. In unload mode only the checked ones count, because those are the
                // pallets being taken.
                if (Model.IsModeLoad.Value)
                {
                    return TransformationProductTransactionRowPalletsInnerEditableListViewModel.TransformationProductTransactionRowPalletCollectionItemViewModels
                                                                                        .Where(x => !x.Model.Entity.IsDeleted)
                                                                                        .Sum(x => x.Model.Entity.Quantity);
                }
                else
                {
                    return TransformationProductTransactionRowPalletsInnerEditableListViewModel.TransformationProductTransactionRowPalletCollectionItemViewModels
                                                                                        .Where(x => !x.Model.Entity.IsDeleted && x.IsChecked)
                                                                                        .Sum(x => x.Model.Entity.Quantity);
                }
            }
        }
        private BitmapImage _loadedPalletImage;
        public BitmapImage LoadedPalletImage
        {
            get
            {
                if (_loadedPalletImage == null)
                {
                    Uri imageUri = null;
                    // With no product, the generic pallet image is used.
                    if (((int?)Model.Entity.ProductId).IsNullOrZero())
                    {
                        // Let's load the pallet image.
                        imageUri = new Uri("pack://application:,,,/Resources/Images/pallet.png");
                    }
                    else
                    {
                        using (ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            int productProductTypeId = (from x in databaseContext.Products where x.Id == Model.Entity.ProductId select x.ProductGroup.Material.ProductTypeId).First();
                            // Paper roll products get the roll image; any other product type gets
                            // the pallet image.
                            imageUri = productProductTypeId == ProductGroupProductTypes.PaperRoll ? new Uri("pack://application:,,,/Resources/Images/roll.png") : new Uri("pack://application:,,,/Resources/Images/pallet.png");
                        }
                    }
                    _loadedPalletImage = new BitmapImage(imageUri);
                }
                return _loadedPalletImage;
            }
        }
        private BitmapImage _unloadedPalletImage;
        public BitmapImage UnloadedPalletImage
        {
            get
            {
                if (_unloadedPalletImage == null)
                {
                    Uri imageUri = null;
                    if (((int?)Model.Entity.ProductId).IsNullOrZero())
                    {
                        // Let's load the pallet image.
                        imageUri = new Uri("pack://application:,,,/Resources/Images/pallet.png");
                    }
                    else
                    {
                        using (ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            int productProductTypeId = (from x in databaseContext.Products where x.Id == Model.Entity.ProductId select x.ProductGroup.Material.ProductTypeId).First();
                            // Same rule as the loaded image, with the unloaded variants of the
                            // roll and pallet pictures.
                            imageUri = productProductTypeId == ProductGroupProductTypes.PaperRoll ? new Uri("pack://application:,,,/Resources/Images/unloadedRoll.png") : new Uri("pack://application:,,,/Resources/Images/unloadedPallet.png");
                        }
                    }
                    _unloadedPalletImage = new BitmapImage(imageUri);
                }
                return _unloadedPalletImage;
            }
        }
        private bool? _canAlterProductData;
        public bool CanAlterProductData
        {
            get
            {
                if (!_canAlterProductData.HasValue)
                {
                    // Read from settings once and cached for the life of this view model.
                    _canAlterProductData = AppSettings.GetValue<bool>("DepositInformations.CanAlterProductDataInPurchaseOrdersAndProductTransactions");
                }
                return _canAlterProductData.Value;
            }
        }
        private bool? _isUDCDecimalNumberVisible;
        public bool IsUDCDecimalNumberVisible
        {
            get
            {
                if (!_isUDCDecimalNumberVisible.HasValue)
                {
                    _isUDCDecimalNumberVisible = AppSettings.GetValue<bool>("DepositInformations.IsUDCDecimalNumberVisible");
                }
                return _isUDCDecimalNumberVisible.Value;
            }
        }
        #endregion
        #region Constructors
        public DynaTransformationProductTransactionRowAddViewModel(BaseInnerEditableListViewModel<DynaTransformationProductTransactionRowModel, ProductTransactionRow> editableListViewModel, DynaTransformationProductTransactionRowModel entityModel) 
                                                        : base(editableListViewModel, entityModel)
        {
            // The model is initialised before anything reads it. The parent transaction and its
            // rows are then attached from this view model's context, since
            // DepositLocationComboItems and the customer filter read it.
            Model.InitializeProperties();
            Model.Entity.ProductTransaction = DbContext.ProductTransactions.Include("ProductTransactionRows").First(x => x.Id == Model.Entity.ProductTransactionId);
            // Applies the transaction type's sign rules, which may set and lock the mode as soon
            // as the form opens.
            SetAllowedSign();
        }
        public void SetAllowedSign(bool setIsModeLoad = true)
        {
            // Negative-only types force unload and lock it, and positive-only types force load and
            // lock it. If both flags were set, positive would win because it is checked last.
            // Mixed types lock only while split pallets exist.
            if (Model.TransformationProductTransactionModel.TransactionTypeModel.IsAllowedSignNegative)
            {
                // UpdateAreThereSplittedPallets passes false so that only the lock is
                // re-evaluated; setting the mode again would clear the pallets.
                if (setIsModeLoad) 
                { 
                    IsModeLoad = false;
                }
                Model.IsModeLocked = true;
            }
            if (Model.TransformationProductTransactionModel.TransactionTypeModel.IsAllowedSignPositive)
            {
                if (setIsModeLoad) 
                { 
                    IsModeLoad = true;
                }
                Model.IsModeLocked = true;
            }
            if (Model.TransformationProductTransactionModel.TransactionTypeModel.IsAllowedSignMixed)
            {
                Model.IsModeLocked = Model.AreThereSplittedPallets;
            }
        }
        #endregion
        #region Methods
        public override Task OnValidationTickElapsed()
        {
            // The row id and the pallet state behind CanOpenProductionOrderRowRelatedProducts
            // change without notifying the command, so its state is refreshed on every validation
            // tick.
            ProductionOrderRowRelatedProductsCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }
        private void _manageCostCenters(bool isFromDynasearch = false)
        {
            // Reads the current product's non-deleted cost centers. With none, the cost center
            // search is left unfiltered and the entity is not touched.
            List<int> productCostCenters = DbContext.ProductCostCenters.Where(x => !x.IsDeleted && x.ProductId == ProductId).Select(x => x.CostCenterId).ToList();
            if (productCostCenters.Any())
            {
                // Exactly one cost center is set automatically, but not when called while the
                // search list is first built.
                if (productCostCenters.Count == 1 && !isFromDynasearch)
                {
                    Model.Entity.CostCenterId = productCostCenters.FirstOrDefault();
                }
                // Each call adds another filter expression to the search list; those already added
                // stay in place.
                CostCentersSearchListViewModel.DefaultWhereExpressions.Add(x => productCostCenters.Contains(x.Id));
            }
        }
        public async override Task<bool> SaveAsync()
        {
            // Let's start alerting the user about the deletion of any tripRow with a deleted pallet.
            if (TransformationProductTransactionRowPalletsInnerEditableListViewModel.TransformationProductTransactionRowPalletCollectionItemViewModels.Any(x => x.IsChecked && x.Model.IsUsedInTrips && x.Model.Entity.IsNew))
            {
                MetroDialogSettings dialogSettings = new MetroDialogSettings
                {
                    AffirmativeButtonText = Core.Properties.Resources.Default_Actions_Yes_Button_Text,
                    NegativeButtonText = Core.Properties.Resources.Default_Actions_No_Button_Text
                };
                MessageDialogResult dialogResult = await MahApps.Metro.Controls.Dialogs.DialogManager.ShowMessageAsync(Window, Core.Properties.Resources.Default_Messages_Warning_Label, string.Format(
                                                                                                                                                    Core.Properties.Resources.Entities_ProductTransactionRow_Properties_UsingTripPalletAlert_Label,
                                                                                                                                                    Environment.NewLine,
                                                                                                                                                    Environment.NewLine),
                                                                                                                                                    MessageDialogStyle.AffirmativeAndNegative,
                                                                                                                                                    dialogSettings);
                if (dialogResult == MessageDialogResult.Negative)
                {
                    // Declining the warning cancels the save before anything is written.
                    return false;
                }
                foreach (int palletId in TransformationProductTransactionRowPalletsInnerEditableListViewModel.TransformationProductTransactionRowPalletCollectionItemViewModels
                                          .Where(x => x.IsChecked && x.Model.IsUsedInTrips && x.Model.Entity.IsNew).Select(x => x.Model.Entity.PalletId))
                {
                    // Let's remove the related TripRowPallets, but still let's keep the information about the deleting process.
                    await DbContext.TripRowPallets.Where(x => x.TripRow.Trip.StatusId != TripModel.ClosedStatusId && x.PalletId == palletId && !x.IsDeleted).ForEachAsync(x => x.IsDeleted = true);
                }
            }
            // The model writes the row into the context first; SaveChanges then commits it
            // together with the trip row changes above.
            ProductTransactionRow entity = Model.Save(DbContext);
            int saveResult = DbContext.SaveChanges();
            if (saveResult == -1)
            {
                return false;
            }
            // After a successful save, a tool or stereo product with a system status set shows its
            // linked BOM recap when it has one. The save waits until that window is closed.
            if (!Model.Entity.SystemStatusId.IsNullOrZero() && ProductModel.IsToolOrStereo(Model.ProductId))
            {
                using (ProductModel productModel = new ProductModel(Model.ProductId, DbContext))
                {
                    if (productModel.BomsRecapModels.Any())
                    {
                        await _promptLinkedBoms(productModel);
                    }
                }
            }
            // Refreshes the parent rows list, when there is one, so it shows the saved row.
            if (SourceInnerEditableListViewModel != null)
            {
                // It is necessary to explicitly load the related ProductTransactionRows because of the query on the granular
                // properties in the related transformationProductTransactionRow
                SourceInnerEditableListViewModel.DbContext.Entry((SourceInnerEditableListViewModel as DynaTransformationProductTransactionRowsInnerEditableListViewModel).TransformationProductTransactionModel.Entity)
                         .Collection(x => x.ProductTransactionRows)
                         .Load();
                SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
            }
            return true;
        }
        private async Task _promptLinkedBoms(ProductModel productModel)
        {
            // Starts at 0 with a maximum of 1, so WaitAsync blocks until the window's Closed
            // handler releases it once.
            SemaphoreSlim signal = new SemaphoreSlim(0, 1);
            // The window is created on the UI dispatcher, while the awaiting code continues only
            // after it closes.
            await Application.Current.Dispatcher.InvokeAsync(() =>
            {
                Child child = new Child(new ProductBomsRecapView { DataContext = new ProductBomsRecapViewModel(productModel.BomsRecapModels) })
                {
                    ShowMaxRestoreButton = false,
                    WindowStartupLocation = WindowStartupLocation.CenterScreen,
                    WindowState = WindowState.Normal
                };
                child.SetStaticDimensions(800, 800);
                child.Closed += (o, e) =>
                {
                    signal.Release();
                };
                WindowsManager.OpenWindowDialog(child, Window, "Products.ProductBomsRecap.Title.Label");
            });
            await signal.WaitAsync();
        }
        public bool CanOpenProductionOrderRowRelatedProducts()
        {
            // Offered only when a production order row is set and no pallets exist yet, since
            // pallets lock the product choice.
            return !Model.Entity.ProductionOrderRowId.IsNullOrZero() && !AreThereRelatedPallets;
        }
        public void OpenProductionOrderRowRelatedProducts()
        {
            ProductionOrderRowProductsPicker advancedSearch = new ProductionOrderRowProductsPicker(Model.Entity.ProductionOrderRowId ?? 0, DbContext);
            Child child = new Child(advancedSearch);
            // The picker's host content is bound to this view model rather than to the picker's
            // own.
            child.contentControl.DataContext = this;
            child.ShowMaxRestoreButton = false;
            child.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            child.WindowState = WindowState.Normal;
            WindowsManager.OpenWindowDialogNoDispose(child, "Entities.ProductionOrderRowProductsPicker.Title.Label", () =>
            {
                Core.Models.ProductModel selectedModel = (advancedSearch.DataContext as ProductionOrderRowProductsPickerViewModel).SelectedModel;
                if (selectedModel != null)
                {
                    // Group and category are cleared before the new product is set so they can't
                    // hold values from the previous product. The group is then looked up from the
                    // picked product.
                    ProductGroupId = null;
                    Model.Entity.ProductCategoryId = null;
                    ProductId = selectedModel.Entity.Id;
                    using (ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        ProductGroupId = databaseContext.Products.First(x => x.Id == Model.Entity.ProductId).ProductGroupId;
                    }
                    RefreshProductGroupsProductCategoriesViewModel();
                }
            });
        }
        public void PalletQuantityChanged()
        {
            // Called by the pallet list whenever a pallet quantity changes; it refreshes the
            // totals and the copy command's enabled state.
            NotifyPropertyChanged("TotalPalletQuantity");
            NotifyPropertyChanged("AreThereRelatedPallets");
            NotifyPropertyChanged("IsTotalQuantityAligned");
            CopyPalletQuantityCommand.RaiseCanExecuteChanged();
        }
        public void UpdateMeasureUnits()
        {
            // Only the main unit list is reset; the next read rebuilds it for the current
            // product's units.
            _measureUnitComboItems = null;
            NotifyPropertyChanged("MeasureUnitComboItems");
            NotifyPropertyChanged("MainMeasureUnitId");
            NotifyPropertyChanged("AlternativeMeasureUnitId");
        }
        public void GeneratePackingList()
        {
            // The model rebuilds the row's pallets from the quantity settings. The cached list
            // view model is dropped so the view rebuilds it from the new pallet collection.
            Model.GeneratePackingList(DbContext);
            NotifyPropertyChanged("UdcNumber");
            _transformationProductTransactionRowPalletsInnerEditableListViewModel = null;
            NotifyPropertyChanged("TransformationProductTransactionRowPalletsInnerEditableListViewModel");
            PalletQuantityChanged();
        }
        public void AddPallet(bool loadRest = false)
        {
            ProductTransactionRowPallet productTransactionRowPallet;
            // Example: MainQuantity 500 with pallets totalling 400 gives a new pallet of 100; a
            // total of 600 gives 0 instead of a negative amount.
            decimal quantity = loadRest ? Math.Max(Model.Entity.MainQuantity - TotalPalletQuantity, 0) : 0;
            Model.AddPallet(quantity, out productTransactionRowPallet);
            // The item view model wraps the model that the list already holds for the new entity;
            // First throws if no model in ModelsList wraps it.
            TransformationProductTransactionRowPalletsInnerEditableListViewModel.TransformationProductTransactionRowPalletCollectionItemViewModels.Add(new DynaTransformationProductTransactionRowPalletCollectionItemViewModel(
                                                                                    TransformationProductTransactionRowPalletsInnerEditableListViewModel.ModelsList.First(x => x.Entity == productTransactionRowPallet),
                                                                                    TransformationProductTransactionRowPalletsInnerEditableListViewModel.Window, TransformationProductTransactionRowPalletsInnerEditableListViewModel.DbContext,
                                                                                    TransformationProductTransactionRowPalletsInnerEditableListViewModel
                                                                                    ));
            NotifyPropertyChanged("UdcNumber");
            NotifyPropertyChanged("TotalPalletQuantity");
            NotifyPropertyChanged("IsTotalQuantityAligned");
            CopyPalletQuantityCommand.RaiseCanExecuteChanged();
        }
        public void RemovePallet(DynaTransformationProductTransactionRowPalletModel productTransactionRowPalletModel)
        {
            // The list item is removed first, matched by entity reference, and then the model
            // removes the pallet through the list's context.
            TransformationProductTransactionRowPalletsInnerEditableListViewModel.TransformationProductTransactionRowPalletCollectionItemViewModels.Remove(TransformationProductTransactionRowPalletsInnerEditableListViewModel.TransformationProductTransactionRowPalletCollectionItemViewModels.First(x => x.Model.Entity == productTransactionRowPalletModel.Entity));
            Model.RemovePallet(productTransactionRowPalletModel.Entity, TransformationProductTransactionRowPalletsInnerEditableListViewModel.DbContext);
            NotifyPropertyChanged("TotalPalletQuantity");
            NotifyPropertyChanged("UdcNumber");
            NotifyPropertyChanged("IsTotalQuantityAligned");
            CopyPalletQuantityCommand.RaiseCanExecuteChanged();
        }
        public void LoadPalletsQuantities()
        {
            // If the number of non-deleted pallets no longer matches UdcNumber, the packing list
            // is rebuilt before quantities are spread.
            if (Model.Entity.ProductTransactionRowPallets.Where(x => !x.IsDeleted).Count() != Model.Entity.UdcNumber)
            {
                GeneratePackingList();
            }
            // The model assigns quantities pallet by pallet, and the callback tells each matching
            // list item to reread its Quantity.
            Model.LoadPalletsQuantities(productTransactionRowPallet =>
            {
                TransformationProductTransactionRowPalletsInnerEditableListViewModel.TransformationProductTransactionRowPalletCollectionItemViewModels.Where(x => x.Model.Entity == productTransactionRowPallet).First().NotifyPropertyChanged("Quantity");
            });
            PalletQuantityChanged();
        }
        public bool CanCopyPalletQuantity()
        {
            return Model.IsModeLoad.GetValueOrDefault() && !IsTotalQuantityAligned;
        }
        public void CopyPalletQuantity()
        {
            // Written straight to the entity, bypassing the AbsoluteMainQuantity setter, so the
            // pallets are not regenerated. Example: pallets of 200 and 200 set the quantity to
            // 400.
            Model.Entity.MainQuantity = TotalPalletQuantity;
            Model.FromMainQuantityToAlternativeQuantity();
            NotifyPropertyChanged("AbsoluteMainQuantity");
            NotifyPropertyChanged("AbsoluteAlternativeQuantity");
            NotifyPropertyChanged("IsTotalQuantityAligned");
            CopyPalletQuantityCommand.RaiseCanExecuteChanged();
        }
        public void PalletSelectionChanged()
        {
            // In unload mode the checked pallets decide the row: checking pallets of 30 and 45
            // makes the quantity 75 and the Udc count 2.
            AbsoluteMainQuantity = TotalPalletQuantity;
            // UdcNumber is written on the entity directly, so the UdcNumber setter's packing list
            // regeneration does not run.
            Model.Entity.UdcNumber = TransformationProductTransactionRowPalletsInnerEditableListViewModel.TransformationProductTransactionRowPalletCollectionItemViewModels.Where(x => !x.Model.Entity.IsDeleted && x.IsChecked).Count();
            NotifyPropertyChanged("IsTotalQuantityAligned");
            NotifyPropertyChanged("TotalPalletQuantity");
            NotifyPropertyChanged("AreThereRelatedPallets");
            // Each list command depends on which pallets are checked, so all four are refreshed.
            TransformationProductTransactionRowPalletsInnerEditableListViewModel.SelectAllPalletsCommand.RaiseCanExecuteChanged();
            TransformationProductTransactionRowPalletsInnerEditableListViewModel.OpenPalletCommand.RaiseCanExecuteChanged();
            TransformationProductTransactionRowPalletsInnerEditableListViewModel.OpenSplitCommand.RaiseCanExecuteChanged();
            TransformationProductTransactionRowPalletsInnerEditableListViewModel.UndoSplitCommand.RaiseCanExecuteChanged();
        }
        public bool ClearLoadedPallets()
        {
            foreach (DynaTransformationProductTransactionRowPalletCollectionItemViewModel viewModel in TransformationProductTransactionRowPalletsInnerEditableListViewModel.TransformationProductTransactionRowPalletCollectionItemViewModels)
            {
                // Every item is unchecked before the collection is cleared.
                viewModel.IsChecked = false;
            }
            TransformationProductTransactionRowPalletsInnerEditableListViewModel.TransformationProductTransactionRowPalletCollectionItemViewModels.Clear();
            // With the list empty, the split state is recomputed, and that also re-applies the
            // sign lock.
            UpdateAreThereSplittedPallets();
            // The return value tells LoadPallets whether to refill the list: true only for
            // Udc-handled products, so other products end up with an empty list.
            if (!Model.IsUdcHandled)
            {
                return false;
            }
            return true;
        }
        public void LoadPallets()
        {
            if (!ClearLoadedPallets())
            {
                return;
            }
            // The model decides which pallets are available; DepositLocation is included so each
            // listed pallet can show its location without further queries.
            var availablePallets = DynaTransformationProductTransactionRowPalletModel.GetAvailablePallets(Model, DbContext);
            foreach (Database.Pallet pallet in availablePallets.Include("DepositLocation"))
            {
                ProductTransactionRowPallet productTransactionRowPallet = new ProductTransactionRowPallet();
                productTransactionRowPallet.PalletId = pallet.Id;
                productTransactionRowPallet.Pallet = pallet;
                // Each candidate starts with the pallet's full quantity, wrapped in a new
                // row-pallet link that is not yet part of the row's collection.
                productTransactionRowPallet.Quantity = pallet.Quantity;
                DynaTransformationProductTransactionRowPalletModel productTransactionRowPalletModel = new DynaTransformationProductTransactionRowPalletModel(productTransactionRowPallet);
                DynaTransformationProductTransactionRowPalletCollectionItemViewModel viewModel = new DynaTransformationProductTransactionRowPalletCollectionItemViewModel
                                                                    (productTransactionRowPalletModel, Window, DbContext, TransformationProductTransactionRowPalletsInnerEditableListViewModel);
                TransformationProductTransactionRowPalletsInnerEditableListViewModel.TransformationProductTransactionRowPalletCollectionItemViewModels.Add(viewModel);
            }
            TransformationProductTransactionRowPalletsInnerEditableListViewModel.SelectAllPalletsCommand.RaiseCanExecuteChanged();
        }
        public void UpdateAreThereSplittedPallets()
        {
            bool areThereSplittedPallets = false;
            // Only in unload mode: a listed pallet whose pallet entity is new counts as split.
            if (Model.IsModeLoad != null &&
                !Model.IsModeLoad.Value)
            {
                // Sell or outbound movement, then check if each pallet is in "new" state.
                areThereSplittedPallets = TransformationProductTransactionRowPalletsInnerEditableListViewModel.TransformationProductTransactionRowPalletCollectionItemViewModels.Any(x => x.Model.Entity.Pallet.IsNew);
            }
            // Not a new transformationRow, then check if any related pallet has the InboundProductTransactionRowId set to the current Id of the transformationRow [so the palet didn't comes from inbound] and it is a splitted pallet [FatherPalletId is not null]
            if (!Model.Entity.IsNew &&
                !areThereSplittedPallets)
            {
                // For a saved row, the database is also checked for live pallets that came in
                // through this row and have a father pallet.
                areThereSplittedPallets = DbContext.Pallets.Any(x => !x.IsDeleted && x.InboundProductTransactionRowId == Model.Entity.Id && x.FatherPalletId != null);
            }
            Model.AreThereSplittedPallets = areThereSplittedPallets;
            NotifyPropertyChanged("AreThereRelatedPallets");
            // Split pallets lock the mode for mixed-sign types, so the lock is re-evaluated here
            // without changing the mode.
            SetAllowedSign(false);
        }
        #endregion
        #region IDisposable Support
        protected override void Dispose(bool disposing)
        {
            // The base class is disposed first; the guard below then releases this class's search
            // lists and caches only once.
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    _productionOrderRowRelatedProductsCommand = null;
                    if (_productionOrderRowsSearchListViewModel != null)
                    {
                        _productionOrderRowsSearchListViewModel.Dispose();
                        _productionOrderRowsSearchListViewModel = null;
                    }
                    if (_costCentersSearchListViewModel != null)
                    {
                        _costCentersSearchListViewModel.Dispose();
                        _costCentersSearchListViewModel = null;
                    }
                    if (_productGroupsProductCategoriesViewModel != null)
                    {
                        // Disposed through the property; the null check above ensures the getter
                        // does not build a new instance just to dispose it.
                        ProductGroupsProductCategoriesViewModel.Dispose();
                        _productGroupsProductCategoriesViewModel = null;
                    }
                    // The cached combo lists and images are dropped so they can be collected with
                    // the view model.
                    _certificationComboItems = null;
                    _declarationComboItems = null;
                    _measureUnitComboItems = null;
                    _invoiceMeasureUnitComboItems = null;
                    _vatComboItems = null;
                    _conaiCodificationComboItems = null;
                    _depositLocationComboItems = null;
                    _loadedPalletImage = null;
                    _unloadedPalletImage = null;
                    _systemAvailableStatusComboItems = null;
                    _systemNotAvailableStatusComboItems = null;
                }
                disposedValue = true;
            }
        }
        #endregion
    }
}
