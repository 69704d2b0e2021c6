/*
 * Backs the edit window for one inbound product transaction row: it exposes the row's quantities,
 * measure units, UDC (pallet) count and lookups to the view, and keeps the row's pallet list
 * consistent with them. Changing the main or alternative quantity, the UDC count, the quantity per
 * pallet or the BOM-routing flag sends control through GeneratePackingList or
 * LoadPalletsQuantities into the model, which rebuilds or redistributes the pallets. The pallet
 * inner list view model shares the same pallet collection and calls PalletQuantityChanged back, so
 * the totals and command states here stay current. Lookup lists, combo dictionaries and setting
 * flags are built on first read and cached in fields. SaveAsync and DeleteCommandAction add
 * tool/stereo system status handling and subcontractor follow-ups around the base save and delete.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaProductTransactionRows.DynaInboundProductTransactionRows;
using ERP.Core.UserControls.ProductBomsRecap;
using ERP.Core.ViewModels.CostCenters;
using ERP.Core.ViewModels.Deliveries;
using ERP.Core.ViewModels.ProductionOrderRows;
using ERP.Core.ViewModels.ProductsView;
using ERP.Core.ViewModels.ProductTransactionReasons;
using ERP.Core.ViewModels.PurchaseOrderRows;
using ERP.Core.ViewModels.SuppliersView;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls.Dialogs;
using Notification.Wpf;

namespace ERP.Core.ViewModels.DynaProductTransactionRows.DynaInboundProductTransactionRows
{
    /// <summary>
    /// Model, Window and SourceInnerEditableListViewModel are not declared here and come from the
    /// base class; the generic arguments pair the row model with the ProductTransactionRow entity
    /// it wraps.
    /// </summary>
    public class DynaInboundProductTransactionRowEditViewModel : BaseEditViewModel<ERP.Core.Models.DynaInboundProductTransactionRowModel, ERP.Database.ProductTransactionRow>
    {
        /// <summary>
        /// Command fields start null and are created on the first read of their property, so each
        /// command instance lives for the whole edit session.
        /// </summary>
        private DelegateCommand _addPalletCommand;
        private DelegateCommand _addPalletWithRestCommand;
        private DelegateCommand _removePalletCommand;
        private DelegateCommand _copyPalletQuantityCommand;
        private DelegateCommand _priceSelectionCommand;
        private ERP.Core.ViewModels.ProductTransactionReasons.ProductTransactionReasonsDynaSearchListViewModel _productTransactionReasonsDynaSearchListViewModel;
        private ProductGroupsProductCategoriesViewModel _linkedProductGroupsProductCategoriesViewModel;
        private ProductsSearchListViewModel _productsSearchListViewModel;
        private ProductGroupsSearchListViewModel _productGroupsSearchListViewModel;
        private ProductCategoriesSearchListViewModel _productCategoriesSearchListViewModel;
        private ERP.Core.ViewModels.PurchaseOrderRows.PurchaseOrderRowDynaSearchListViewModel _purchaseOrderRowsSearchListViewModel;
        private ERP.Core.ViewModels.ProductionOrderRows.ProductionOrderRowsDynaSearchListViewModel _productionOrderRowsSearchListViewModel;
        private ERP.Core.ViewModels.Deliveries.DeliveriesDynaSearchListViewModel _deliveriesSearchListViewModel;
        private ERP.Core.ViewModels.CostCenters.CostCentersDynaSearchListViewModel _costCentersSearchListViewModel;
        private ERP.Core.ViewModels.ProductsView.ProductsDynaSearchListViewModel _linkedProductsSearchListViewModel;
        private ERP.Core.ViewModels.SuppliersView.SuppliersDynaSearchListViewModel _manufacturerSuppliersSearchListViewModel;
        /// <summary>
        /// Combo caches: null means not loaded yet; UpdateMeasureUnits and
        /// UpdateInvoiceMeasureUnits set the measure unit caches back to null to force a fresh
        /// query on the next read.
        /// </summary>
        private Dictionary<int, string> _depositLocationComboItems;
        private Dictionary<int, string> _certificationComboItems;
        private Dictionary<int, string> _declarationComboItems;
        private Dictionary<int, string> _productCategoryComboItems;
        private Dictionary<int, string> _measureUnitComboItems;
        private Dictionary<int, string> _invoiceMeasureUnitComboItems;
        private Dictionary<int, string> _vatComboItems;
        private Dictionary<int, string> _conaiCodificationComboItems;
        private Dictionary<int, string> _systemStatusComboItems;
        /// <summary>
        /// Nullable flags cache values read from settings or the database; null means the value has
        /// not been read yet.
        /// </summary>
        private bool? _canAlterProductData;
        private bool? _canAlterPurchaseOrderRowData;
        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        private bool? _isUDCDecimalNumberVisible;
        private DynaProductTransactionRowsSearchListViewModel _linkedDynaProductTransactionRowsSearchListViewModel;
        /// <summary>
        /// Set back to null by GeneratePackingList so the next read of the property builds a new
        /// list over the regenerated pallet collection.
        /// </summary>
        private DynaInboundProductTransactionRowPalletsInnerEditableListViewModel _inboundProductTransactionRowPalletsInnerEditableListViewModel;

        public DelegateCommand AddPalletCommand
        {
            get
            {
                if (_addPalletCommand == null)
                {
                    // Both pallet commands share CanAddPallet, which always allows execution; they
                    // differ only in the loadRest flag passed to AddPallet.
                    _addPalletCommand = new DelegateCommand((param) =>
					{
						AddPallet(false);
					}, param => CanAddPallet());
                }

                return _addPalletCommand;
            }
        }

        public DelegateCommand AddPalletWithRestCommand
        {
            get
            {
                if (_addPalletWithRestCommand == null)
                {
                    _addPalletWithRestCommand = new DelegateCommand((param) =>
                    {
                        AddPallet(true);
                    }, param => CanAddPallet());
                }

                return _addPalletWithRestCommand;
            }
        }

        public DelegateCommand RemovePalletCommand
        {
            get
            {
                if (_removePalletCommand == null)
                {
                    // The command parameter is cast with "as", so anything that is not a pallet
                    // model becomes null, which CanRemovePallet rejects and RemovePallet never
                    // receives through this command.
                    _removePalletCommand = new DelegateCommand((param) =>
					{
						RemovePallet(param as DynaInboundProductTransactionRowPalletModel);
					}, param => CanRemovePallet(param as DynaInboundProductTransactionRowPalletModel));
                }

                return _removePalletCommand;
            }
        }

        public DelegateCommand CopyPalletQuantityCommand
        {
            get
            {
                if (_copyPalletQuantityCommand == null)
                {
                    // Enabled only while the pallet total differs from the row's main quantity;
                    // every pallet add, remove or quantity change raises RaiseCanExecuteChanged so
                    // the button follows the totals.
                    _copyPalletQuantityCommand = new DelegateCommand((param) =>
					{
						CopyPalletQuantity();
					}, param => CanCopyPalletQuantity());
                }

                return _copyPalletQuantityCommand;
            }
        }

        public DelegateCommand PriceSelectionCommand
        {
            get
            {
                if (_priceSelectionCommand == null)
                {
                    // CanOpenPriceSelection is re-polled on every validation tick through
                    // OnValidationTickElapsed, because its result depends on the purchase order
                    // row and product, which change without touching this command.
                    _priceSelectionCommand = new DelegateCommand((param) =>
                    {
                        OpenPriceSelection();
                    }, param => CanOpenPriceSelection());
                }

                return _priceSelectionCommand;
            }
        }

        private bool _arePalletsLoaded { get; set; }
        public ERP.Core.ViewModels.ProductTransactionReasons.ProductTransactionReasonsDynaSearchListViewModel ProductTransactionReasonsDynaSearchListViewModel
        {
            get
            {
                if (_productTransactionReasonsDynaSearchListViewModel == null)
                {
                    // The transaction's deposit is read once when the list is created; its
                    // DepositTypeId is captured by the filter below.
                    var dp = DbContext.Deposits.FirstOrDefault(x => x.Id == Model.Entity.ProductTransaction.DepositId);
                    _productTransactionReasonsDynaSearchListViewModel = new ERP.Core.ViewModels.ProductTransactionReasons.ProductTransactionReasonsDynaSearchListViewModel(Model.Entity.ReturnReasonId ?? 0, Window);
                    // Reasons are limited to those with no deposit type or with the same type as
                    // the transaction's deposit, so a reason bound to another deposit type is
                    // never offered.
                    _productTransactionReasonsDynaSearchListViewModel.DefaultWhereExpressions.Add(
	                    x => x.DepositTypeId == null || x.DepositTypeId == dp.DepositTypeId);
                }
                return _productTransactionReasonsDynaSearchListViewModel;
            }
        }

        public ProductGroupsProductCategoriesViewModel LinkedProductGroupsProductCategoriesViewModel
        {
            get
            {
                // Every setter passed here does nothing and the group getter returns 0 when no
                // linked product is set, so this instance only displays the linked product's group
                // and category; the trailing flags configure which parts are editable.
                if (_linkedProductGroupsProductCategoriesViewModel == null)
                    _linkedProductGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(
                            value => { },
                            () => Model.LinkedProductId.IsNullOrZero() ? 0 : Model.LinkedProduct.ProductGroupId,
                            null,
                            null,
                            linkedProductId => { },
                            () => Model.LinkedProductId.GetValueOrDefault(),
						    true, false, false, false);

                return _linkedProductGroupsProductCategoriesViewModel;
            }
        }

        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    // The search list is seeded with the current product id so it opens with that
                    // product selected; later product changes do not recreate it.
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Model.Entity.ProductId, Window);
                }

                return _productsSearchListViewModel;
            }
        }

        public ProductGroupsSearchListViewModel ProductGroupsSearchListViewModel
        {
            get
            {
                if (_productGroupsSearchListViewModel == null)
                {
                    _productGroupsSearchListViewModel = new ProductGroupsSearchListViewModel(Model.Product.ProductGroupId, Window);
                }

                return _productGroupsSearchListViewModel;
            }
        }

        public ProductCategoriesSearchListViewModel ProductCategoriesSearchListViewModel
        {
            get
            {
                if (_productCategoriesSearchListViewModel == null)
                {
                    // GetValueOrDefault turns a missing category into 0 for the search list's
                    // initial selection.
                    _productCategoriesSearchListViewModel = new ProductCategoriesSearchListViewModel(Model.ProductCategoryId.GetValueOrDefault(), Window);
                }

                return _productCategoriesSearchListViewModel;
            }
        }

        public ERP.Core.ViewModels.PurchaseOrderRows.PurchaseOrderRowDynaSearchListViewModel PurchaseOrderRowsSearchListViewModel
        {
            get
            {
                if (_purchaseOrderRowsSearchListViewModel == null)
                {
                    _purchaseOrderRowsSearchListViewModel = new ERP.Core.ViewModels.PurchaseOrderRows.PurchaseOrderRowDynaSearchListViewModel(Model.Entity.PurchaseOrderRowId.GetValueOrDefault(), Window);
                }

                return _purchaseOrderRowsSearchListViewModel;
            }
        }

        public ERP.Core.ViewModels.ProductionOrderRows.ProductionOrderRowsDynaSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get
            {
                if (_productionOrderRowsSearchListViewModel == null)
                {
                    _productionOrderRowsSearchListViewModel = new ERP.Core.ViewModels.ProductionOrderRows.ProductionOrderRowsDynaSearchListViewModel(Model.Entity.ProductionOrderRowId.GetValueOrDefault(), Window);
                }

                return _productionOrderRowsSearchListViewModel;
            }
        }

        public ERP.Core.ViewModels.Deliveries.DeliveriesDynaSearchListViewModel DeliveriesSearchListViewModel
        {
            get
            {
                if (_deliveriesSearchListViewModel == null)
                {
                    _deliveriesSearchListViewModel = new ERP.Core.ViewModels.Deliveries.DeliveriesDynaSearchListViewModel(Model.Entity.DeliveryId.GetValueOrDefault(), Window);
                }

                return _deliveriesSearchListViewModel;
            }
        }

        public ERP.Core.ViewModels.CostCenters.CostCentersDynaSearchListViewModel CostCentersSearchListViewModel
        {
            get
            {
                if (_costCentersSearchListViewModel == null)
                {
                    _costCentersSearchListViewModel = new ERP.Core.ViewModels.CostCenters.CostCentersDynaSearchListViewModel(Model.Entity.CostCenterId.GetValueOrDefault(), Window);
                }

                return _costCentersSearchListViewModel;
            }
        }

        public ERP.Core.ViewModels.ProductsView.ProductsDynaSearchListViewModel LinkedProductsSearchListViewModel
        {
	        get
	        {
		        if (_linkedProductsSearchListViewModel == null)
		        {
			        _linkedProductsSearchListViewModel = new ERP.Core.ViewModels.ProductsView.ProductsDynaSearchListViewModel(Model.Entity.LinkedProductId.GetValueOrDefault(), Window, true);
			        // The lambda reads FilterModelLinkedProductProductGroupId each time the query
			        // runs, so changing the filter's group changes the results without rebuilding
			        // the expression; a null or 0 group disables the group filter.
			        _linkedProductsSearchListViewModel.DefaultWhereExpressions.Add(x => FilterModelLinkedProductProductGroupId == 0 || FilterModelLinkedProductProductGroupId == null || x.ProductGroupId == FilterModelLinkedProductProductGroupId);
			        // Picking a linked product copies its group into the filter, so later searches
			        // stay inside that group, and the raised notification refreshes any binding on
			        // the filter group.
			        _linkedProductsSearchListViewModel.OnSelectedModelChanged += (productModel) =>
			        {
				        if (productModel != null)
				        {
                            ((ProductsDynaSearchFilterViewModel)LinkedProductsSearchListViewModel.FilterViewModel).ProductGroupId = productModel.ProductGroupId;
					        NotifyPropertyChanged(nameof(FilterModelLinkedProductProductGroupId));
				        }
			        };
		        }
		        return _linkedProductsSearchListViewModel;
	        }
        }

		public int? FilterModelLinkedProductProductGroupId
        {
	        get
	        {
		        // Reads the backing field directly, so LinkedProductsSearchListViewModel must
		        // already have been read once to create it.
		        return ((ProductsDynaSearchFilterViewModel)_linkedProductsSearchListViewModel.FilterViewModel).ProductGroupId;
	        }
        }

        public ERP.Core.ViewModels.SuppliersView.SuppliersDynaSearchListViewModel ManufacturerSuppliersSearchListViewModel
        {
	        get
	        {
		        if (_manufacturerSuppliersSearchListViewModel == null)
		        {
			        _manufacturerSuppliersSearchListViewModel = new SuppliersDynaSearchListViewModel(Model.Entity.ManufacturerSupplierId.GetValueOrDefault(), Window);
			        // Manufacturers are drawn only from suppliers that are not brokers.
			        _manufacturerSuppliersSearchListViewModel.DefaultWhereExpressions.Add(x => !x.IsBroker);
		        }
		        return _manufacturerSuppliersSearchListViewModel;
            }
        }
        
        public bool IsSupplierBroker
		{
	        get
	        {
		        // Without a transaction or supplier there is nothing to look up, so the row is
		        // treated as not coming from a broker.
		        if (Model.Entity.ProductTransaction == null || Model.Entity.ProductTransaction.SupplierId.IsNullOrZero())
                    return false;

                // A separate context is opened on every read and the result is not cached, so each
                // binding read costs one query.
                using (var db = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    return db.Suppliers.Where(x => x.Id == Model.Entity.ProductTransaction.SupplierId).Select(x => x.IsBroker).First();
                }
            }
        }
        public Dictionary<int, string> DepositLocationComboItems
        {
            get
            {
                if (_depositLocationComboItems == null)
                {
                    using (DepositLocationModel depositLocationModel = new DepositLocationModel())
                    {
                        // Only non-deleted locations of the transaction's deposit are listed,
                        // shown as "Code - Description"; the dictionary is built once, so a later
                        // deposit change is not reflected while this view model lives.
                        _depositLocationComboItems = depositLocationModel.GetEntities(x => x.IsDeleted == false && x.DepositId == Model.Entity.ProductTransaction.DepositId)
                            .Select(x => new
                            {
                                Key = x.Id,
                                Value = x.Code + " - " + x.Description
                            }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _depositLocationComboItems;
            }
        }

        public Dictionary<int, string> CertificationComboItems
        {
            get
            {
                if (_certificationComboItems == null)
                {
                    using (CertificationModel certificationModel = new CertificationModel())
                    {
                        // Same pattern as the deposit locations, without a deposit filter: every
                        // non-deleted record keyed by Id, shown as "Code - Description".
                        _certificationComboItems = certificationModel.GetEntities(x => x.IsDeleted == false)
                            .Select(x => new
                            {
                                Key = x.Id,
                                Value = x.Code + " - " + x.Description
                            }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _certificationComboItems;
            }
        }

        public Dictionary<int, string> DeclarationComboItems
        {
            get
            {
                if (_declarationComboItems == null)
                {
                    using (DeclarationModel declarationModel = new DeclarationModel())
                    {
                        _declarationComboItems = declarationModel.GetEntities(x => x.IsDeleted == false)
                            .Select(x => new
                            {
                                Key = x.Id,
                                Value = x.Code + " - " + x.Description
                            }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _declarationComboItems;
            }
        }

        public Dictionary<int, string> ProductCategoryComboItems
        {
            get
            {
                if (_productCategoryComboItems == null)
                {
                    using (ProductCategoryModel productCategoryModel = new ProductCategoryModel())
                    {
                        _productCategoryComboItems = productCategoryModel.GetEntities(x => x.IsDeleted == false)
                            .Select(x => new
                            {
                                Key = x.Id,
                                Value = x.Code + " - " + x.Description
                            }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _productCategoryComboItems;
            }
        }

        public Dictionary<int, string> MeasureUnitComboItems
        {
            get
            {
                if (_measureUnitComboItems == null)
                {
                    using (MeasureUnitModel measureUnitModel = new MeasureUnitModel())
                    {
                        // The unit list is narrowed to the product's main and alternative units;
                        // if both are the same unit the list simply holds one id twice and the
                        // dictionary gets one entry.
                        var measureUnitsId = GetMeasureUnits();
                        // Unlike the other combos, the value shown is the code alone, with null
                        // codes turned into an empty string.
                        _measureUnitComboItems = measureUnitModel.GetEntities(x => x.IsDeleted == false && measureUnitsId.Contains(x.Id))
                            .Select(x => new
                            {
                                Key = x.Id,
                                Value = x.Code ?? ""
                            }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _measureUnitComboItems;
            }
        }

        public List<int> GetMeasureUnits()
        {
            using (var db = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                // The product is read from a fresh context by the entity's ProductId, so the saved
                // product record decides which units are offered.
                var product = db.Products.First(x => x.Id == Model.Entity.ProductId);
                var measureUnitsId = new List<int>()
                {
                    product.MainMeasureUnitId,
                    product.AlternativeMeasureUnitId
                };
                return measureUnitsId;
            }
        }

        public Dictionary<int, string> InvoiceMeasureUnitComboItems
        {
            get
            {
                if (_invoiceMeasureUnitComboItems == null)
                {
                    using (MeasureUnitModel measureUnitModel = new MeasureUnitModel())
                    {
                        // When either unit on the row is missing (null or 0), every non-deleted
                        // unit is offered for the invoice; for example main 3 and alternative 0
                        // gives the full list.
                        if (MathExtensions.IsNullOrZero(Model.Entity.MainMeasureUnitId) || MathExtensions.IsNullOrZero(Model.Entity.AlternativeMeasureUnitId))
                        {
                            _invoiceMeasureUnitComboItems = measureUnitModel.GetEntities(x => x.IsDeleted == false)
                            .Select(x => new
                            {
                                Key = x.Id,
                                Value = x.Code ?? ""
                            }).ToDictionary(x => x.Key, x => x.Value);
                        }

                        // With both units set, the invoice unit is restricted to those two; the
                        // two conditions exclude each other, so exactly one branch fills the
                        // cache.
                        if (!MathExtensions.IsNullOrZero(Model.Entity.MainMeasureUnitId) && !MathExtensions.IsNullOrZero(Model.Entity.AlternativeMeasureUnitId))
                        {
                            _invoiceMeasureUnitComboItems = measureUnitModel.GetEntities(x => x.IsDeleted == false && (x.Id == Model.Entity.MainMeasureUnitId || x.Id == Model.Entity.AlternativeMeasureUnitId))
                            .Select(x => new
                            {
                                Key = x.Id,
                                Value = x.Code ?? ""
                            }).ToDictionary(x => x.Key, x => x.Value);
                        }
                    }
                }
                return _invoiceMeasureUnitComboItems;
            }
        }

        public Dictionary<int, string> VatComboItems
        {
            get
            {
                if (_vatComboItems == null)
                {
                    using (VatModel vatModel = new VatModel())
                    {
                        _vatComboItems = vatModel.GetEntities(x => x.IsDeleted == false)
                            .Select(x => new
                            {
                                Key = x.Id,
                                Value = x.Code + " - " + x.Description
                            }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _vatComboItems;
            }
        }

        public Dictionary<int, string> ConaiCodificationComboItems
        {
            get
            {
                if (_conaiCodificationComboItems == null)
                {
                    using (ConaiCodificationModel conaiCodificationModel = new ConaiCodificationModel())
                    {
                        _conaiCodificationComboItems = conaiCodificationModel.GetEntities(x => x.IsDeleted == false)
                            .Select(x => new
                            {
                                Key = x.Id,
                                Value = x.Code + " - " + x.Description
                            }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _conaiCodificationComboItems;
            }
        }

        public Dictionary<int, string> SystemStatusComboItems
        {
            get
            {
                if (_systemStatusComboItems == null)
                {
                    using (SystemStatusModel systemStatusModel = new SystemStatusModel())
                    {
                        // && binds tighter than ||, so the filter keeps available non-deleted
                        // statuses plus the row's current status even if that one is deleted or
                        // unavailable, keeping the saved value displayable.
                        _systemStatusComboItems = systemStatusModel.GetEntities(x => x.IsDeleted == false && x.IsAvailable ||
                                                                                     (Model.Entity.SystemStatusId != null && x.Id == Model.Entity.SystemStatusId))
                            .Select(x => new
                            {
                                Key = x.Id,
                                Value = x.Code + " - " + x.Description
                            }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _systemStatusComboItems;
            }
        }

        public bool IsSystemStatusVisible
        {
            get
            {
                // The status field applies only when a product is chosen and that product is a
                // tool or stereo.
                return !MathExtensions.IsNullOrZero(ProductId) && ProductModel.IsToolOrStereo(ProductId);
            }
        }

        public decimal MainQuantity
        {
            get
            {
                return Model.MainQuantity;
            }

            set
            {
                // The equality guard stops a binding that pushes back the same value from
                // regenerating the pallets.
                if (Model.MainQuantity != value)
                {
                    Model.MainQuantity = value;
                    // Pallets are managed only for UDC-handled rows: existing pallets get their
                    // quantities redistributed, otherwise a packing list is generated from
                    // scratch.
                    if (Model.IsUdcHandled)
                    {
                        if (AreThereRelatedPallets)
                        {
                            LoadPalletsQuantities();
                        }

                        // AreThereRelatedPallets is read again here, after the first branch has
                        // run, so this branch only acts when the collection is still empty.
                        if (!AreThereRelatedPallets)
                        {
                            GeneratePackingList();
                        }

                    }
                    // Both quantities are raised after either changes so both bound fields are
                    // re-read from the model.
                    NotifyPropertyChanged(nameof(MainQuantity));
                    NotifyPropertyChanged(nameof(AlternativeQuantity));
                }
            }
        }

        public decimal AlternativeQuantity
        {
            get
            {
                return Model.AlternativeQuantity;
            }
            set
            {
                if (Model.AlternativeQuantity != value)
                {
                    // Mirrors the MainQuantity setter: same guard, same pallet handling when
                    // UDC-handled, and both quantities raised.
                    Model.AlternativeQuantity = value;
                    if (Model.IsUdcHandled)
                    {
                        if (AreThereRelatedPallets)
                        {
                            LoadPalletsQuantities();
                        }

                        if (!AreThereRelatedPallets)
                        {
                            GeneratePackingList();
                        }

                    }
                    NotifyPropertyChanged(nameof(AlternativeQuantity));
                    NotifyPropertyChanged(nameof(MainQuantity));
                }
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
                // Invoice unit choices depend on the main and alternative units, so their cache is
                // dropped and rebuilt before the notifications go out.
                Model.MainMeasureUnitId = value;
                UpdateInvoiceMeasureUnits();
                NotifyPropertyChanged(nameof(MainMeasureUnitId));
                NotifyPropertyChanged(nameof(MainQuantity));
                NotifyPropertyChanged(nameof(AlternativeQuantity));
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
                UpdateInvoiceMeasureUnits();
                NotifyPropertyChanged(nameof(AlternativeMeasureUnitId));
                NotifyPropertyChanged(nameof(MainQuantity));
                NotifyPropertyChanged(nameof(AlternativeQuantity));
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
                // The change goes through SetUdcNumber, which may ask for confirmation and may
                // return without touching Model.UdcNumber.
                if (Model.UdcNumber != value)
                {
                    SetUdcNumber(value);
                }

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
                // Turning the flag on regenerates the pallets from the BOM routing quantity;
                // turning it off leaves the current pallets as they are.
                Model.ShouldUseQuantityFromBomRouting = value;
                if (ShouldUseQuantityFromBomRouting)
                {
                    GeneratePackingList();
                }

                NotifyPropertyChanged(nameof(ShouldUseQuantityFromBomRouting));
                // QuantityPerPallet is raised too because the model's per-pallet quantity can
                // depend on this flag.
                NotifyPropertyChanged(nameof(QuantityPerPallet));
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
                // The packing list is regenerated only when there is a main quantity to split;
                // UdcNumber is raised because regeneration can change the pallet count.
                if (!MathExtensions.IsNullOrZero(Model.MainQuantity))
                {
                    GeneratePackingList();
                }

                NotifyPropertyChanged(nameof(QuantityPerPallet));
                NotifyPropertyChanged(nameof(UdcNumber));
            }
        }

        public bool CanAlterProductData
        {
            get
            {
                if (!_canAlterProductData.HasValue)
                {
                    // Read from settings on the first access only; later changes to the setting
                    // are not seen by this view model.
                    _canAlterProductData = AppSettings.GetValue<bool>("DepositInformations.CanAlterProductDataInPurchaseOrdersAndProductTransactions");
                }
                return _canAlterProductData.Value;
            }
        }

        public bool CanAlterPurchaseOrderRowData
        {
            get
            {
                // A row without a purchase order row is always editable; this result is not
                // cached, so the check runs again on each read.
                if (Model.Entity.PurchaseOrderRowId.IsNullOrZero())
                {
                    // Each read of this property also sets the category selector's enabled state,
                    // so the property drives the UI as a side effect.
                    ProductGroupsProductCategoriesViewModel.IsProductCategoryEnabled = true;
                    return true;
                }

                if (!_canAlterPurchaseOrderRowData.HasValue)
                {
                    // The setting grants edit rights to everybody; when it is on, the cached true
                    // is returned at once.
                    _canAlterPurchaseOrderRowData = AppSettings.GetValue<bool>("DepositInformations.CanAlterInboundProductTransactionRowsPurchaseOrderRowInformations");

                    if (_canAlterPurchaseOrderRowData.Value)
                    {
                        ProductGroupsProductCategoriesViewModel.IsProductCategoryEnabled = true;
                        return true;
                    }

                    // With the setting off, the user may still edit if they hold a non-read-only,
                    // non-deleted entry for the named secure field; a missing session gives user
                    // id 0.
                    using (ErpDatabaseContainer db = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        var userId = SessionHandler.CurrentSession?.UserId ?? 0;

                        _canAlterPurchaseOrderRowData = db.UserSecureFields
                            .Any(x => x.SecureField.Name.Equals("IgnoreCanAlterInboundProductTransactionRowsPurchaseOrderRowInformationsSetting")
                                && x.UserId == userId && !x.IsReadOnly && !x.IsDeleted);
                    }
                    
                }

                // A false result, cached or fresh, always disables the category selector.
                if (!_canAlterPurchaseOrderRowData.Value)
                {
                    ProductGroupsProductCategoriesViewModel.IsProductCategoryEnabled = false;
                }

                return _canAlterPurchaseOrderRowData.Value;
            }
        }

        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                // Only the category setter writes back to the model, storing the chosen category
                // on Model.ProductCategoryId; group and product come from the model and ProductId
                // and their setters do nothing.
                if (_productGroupsProductCategoriesViewModel == null)
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(
                        value => { },
                        () => Model.Product.ProductGroupId,
                        value => Model.ProductCategoryId = value,
                        () => Model.ProductCategoryId.GetValueOrDefault(),
                        value => { },
                        () => ProductId, 
                        false, false, true, false);

                return _productGroupsProductCategoriesViewModel;
            }
        }

        public decimal? PurchaseOrderRowOrdered
        {
            get
            {
                // Ordered and delivered figures only make sense for a row with both a purchase
                // order row and a product; otherwise null hides them.
                if (Model.Entity.PurchaseOrderRowId.IsNullOrZero() || MathExtensions.IsNullOrZero(Model.Entity.ProductId))
                {
                    return null;
                }

                return Model.PurchaseOrderRow.MainQuantity;
            }
        }

        public decimal? PurchaseOrderRowDelivered
        {
            get
            {
                if (Model.Entity.PurchaseOrderRowId.IsNullOrZero() || MathExtensions.IsNullOrZero(Model.Entity.ProductId))
                {
                    return null;
                }

                using (ErpDatabaseContainer db = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    // Sums the main quantity of every non-deleted inbound row linked to the same
                    // purchase order row, read from a fresh context, so it reflects saved data
                    // including this row's last saved quantity, not unsaved edits.
                    return db.ProductTransactionRows.Where(x => !x.IsDeleted && x.PurchaseOrderRowId == Model.Entity.PurchaseOrderRowId && x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId).Sum(x => x.MainQuantity);
                }
            }
        }

        public bool CanSeePriceSelection
        {
			get
            {
                // Manual price selection is offered only for rows not taken from a purchase order
                // row and with a product chosen.
                return Model.Entity.PurchaseOrderRowId.IsNullOrZero() && !MathExtensions.IsNullOrZero(Model.Entity.ProductId);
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
                Model.ProductId = value;
                // Setting the product also narrows the cost centers to those linked to the product
                // and may fill in the cost center.
                _manageCostCenters();
                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        public bool IsUDCDecimalNumberVisible
        {
            get
            {
                if (!_isUDCDecimalNumberVisible.HasValue)
                {
                    // Read once from settings and cached, like CanAlterProductData.
                    _isUDCDecimalNumberVisible = AppSettings.GetValue<bool>("DepositInformations.IsUDCDecimalNumberVisible");
                }
                return _isUDCDecimalNumberVisible.Value;
            }
        }

        public DynaProductTransactionRowsSearchListViewModel LinkedDynaProductTransactionRowsSearchListViewModel
        {
            get
            {
                if (_linkedDynaProductTransactionRowsSearchListViewModel == null)
                {
                    _linkedDynaProductTransactionRowsSearchListViewModel = new DynaProductTransactionRowsSearchListViewModel(Model.Entity.LinkedProductTransactionRowId.GetValueOrDefault(), Window);
                }

                return _linkedDynaProductTransactionRowsSearchListViewModel;
            }
        }

        public DynaInboundProductTransactionRowPalletsInnerEditableListViewModel InboundProductTransactionRowPalletsInnerEditableListViewModel
        {
            get
            {
                if (_inboundProductTransactionRowPalletsInnerEditableListViewModel == null)
                {
                    // The inner list wraps the entity's own pallet collection with the shared
                    // context and receives PalletQuantityChanged as a callback, so pallet edits
                    // there refresh totals and commands here.
                    _inboundProductTransactionRowPalletsInnerEditableListViewModel =
                    new DynaInboundProductTransactionRowPalletsInnerEditableListViewModel(Model.Entity.ProductTransactionRowPallets, DbContext, Model.Entity, PalletQuantityChanged);
                }

                return _inboundProductTransactionRowPalletsInnerEditableListViewModel;
            }
        }

        public bool AreThereRelatedPallets
        {
            get
            {
                // The check looks at the whole pallet collection, without an IsDeleted filter.
                bool areThereRelatedPallets = Model.Entity.ProductTransactionRowPallets.Any();
                // While pallets exist, the product group and product selectors are disabled; each
                // read of this property updates that state.
                ProductGroupsProductCategoriesViewModel.IsProductGroupEnabled = !areThereRelatedPallets;
                ProductGroupsProductCategoriesViewModel.IsProductEnabled = !areThereRelatedPallets;
                return areThereRelatedPallets;
            }
        }

        public bool IsTotalQuantityAligned
        {
            get
            {
                // Compares the entity's main quantity with the pallet total; for example main 100
                // and pallets of 60 and 40 give true, 60 and 30 give false.
                return Model.Entity.MainQuantity == TotalPalletQuantity;
            }
        }

        public decimal TotalPalletQuantity
        {
            get
			{
                // The total comes from the inner list's item view models, skipping pallets flagged
                // deleted; reading it creates the inner list if it does not exist yet.
                return InboundProductTransactionRowPalletsInnerEditableListViewModel.InboundProductTransactionRowPalletCollectionItemViewModels.Where(x => !x.Model.Entity.IsDeleted).Sum(x => x.Model.Entity.Quantity);
            }
        }

            #region Constructors

        #region Dyna

        public DynaInboundProductTransactionRowEditViewModel(BaseInnerEditableListViewModel<ERP.Core.Models.DynaInboundProductTransactionRowModel,
            ERP.Database.ProductTransactionRow> innerEditableListViewModel, int inboundProductTransactionRowId)
            : base(innerEditableListViewModel, inboundProductTransactionRowId)
        {
            // The include paths load the transaction, its sibling rows and the pallets with their
            // Pallet and back-reference, which the pallet logic and SaveAsync rely on.
            Model = new ERP.Core.Models.DynaInboundProductTransactionRowModel(inboundProductTransactionRowId, DbContext, new List<string> { "ProductTransaction", "ProductTransaction.ProductTransactionRows", "ProductTransactionRowPallets", "ProductTransactionRowPallets.Pallet", "ProductTransactionRowPallets.ProductTransactionRow" });

            // InitializeViewModel runs only after Model is set, because the BOM-routing check
            // reads Model.
            InitializeViewModel();
        }

        #endregion

        #endregion

        public override void InitializeViewModel()
        {
            // The BOM-routing flag is decided before the base initialization so it is already in
            // place when the base setup runs.
            _initializeShouldUseQuantityFromBomRouting();
            base.InitializeViewModel();
        }

        private void _initializeShouldUseQuantityFromBomRouting()
        {
            // Rows without a BOM routing quantity keep the flag off.
            if (!Model.HasQuantityFromBomRouting)
            {
                return;
            }

            bool shouldUseQuantityFromBomRouting = false;

            // Counts non-deleted pallets holding exactly the BOM routing quantity.
            int quantityFromBomRouting = Model.Entity.ProductTransactionRowPallets.Where(x => !x.IsDeleted).Count(x => x.Quantity == Model.QuantityFromBomRouting);
            // Every pallet is a full routing quantity: with routing 50, UDC count 2 and two
            // pallets of 50, the flag is set.
            if (Model.Entity.UdcNumber == quantityFromBomRouting)
            {
                shouldUseQuantityFromBomRouting = true;
            }

            // Full pallets plus one remainder pallet also count: routing 50, main 130, UDC 3, two
            // pallets of 50 gives 130 - 100 = 30, which is below 50, so the flag is set.
            if (Model.Entity.UdcNumber == quantityFromBomRouting + 1 && Model.Entity.MainQuantity - (quantityFromBomRouting * Model.QuantityFromBomRouting) < Model.QuantityFromBomRouting)
            {
                shouldUseQuantityFromBomRouting = true;
            }

            if (shouldUseQuantityFromBomRouting)
            {
                // Written to the model directly instead of through the property setter so loading
                // a row does not regenerate its pallets.
                Model.ShouldUseQuantityFromBomRouting = true;

                NotifyPropertyChanged(nameof(ShouldUseQuantityFromBomRouting));
            }
        }

        private void _manageCostCenters()
        {
            // The product's non-deleted cost center ids are read from the shared context.
            List<int> productCostCenters = DbContext.ProductCostCenters.Where(x => !x.IsDeleted && x.ProductId == ProductId).Select(x => x.CostCenterId).ToList();
            if (productCostCenters.Any())
            {
                // With exactly one linked cost center it is assigned automatically; with several
                // the user must choose.
                if (productCostCenters.Count == 1)
                {
                    Model.Entity.CostCenterId = productCostCenters.FirstOrDefault();
                }
                // The cost center search is restricted to the product's cost centers; with none
                // linked, no restriction is added.
                CostCentersSearchListViewModel.DefaultWhereExpressions.Add(x => productCostCenters.Contains(x.Id));
            }
        }

        private async Task _managePassiveCharges()
        {
            await Task.Run(() =>
            {
                List<PassiveCharge> passiveCharges = DbContext.PassiveCharges.Where(x => !x.IsDeleted && x.PurchaseOrderRowId == Model.Entity.PurchaseOrderRowId).ToList();
                if (passiveCharges.Any())
                {
                    foreach (var passiveCharge in passiveCharges)
                    {
                        if (SourceInnerEditableListViewModel.ModelsList.Where(x => x.Entity.PassiveChargeId == passiveCharge.Id).Count() == 0)
                        {
                            using (var productTransactionRowModel = new DynaInboundProductTransactionRowModel(new ProductTransactionRow()))
                            {
                                productTransactionRowModel.Entity.ProductTransaction = Model.Entity.ProductTransaction;
                                productTransactionRowModel.Entity.ProductTransactionId = Model.Entity.ProductTransactionId;
                                productTransactionRowModel.Entity.RowNumber = 0;
                                productTransactionRowModel.Entity.PassiveChargeId = passiveCharge.Id;
                                productTransactionRowModel.ProductId = passiveCharge.ProductId;
                                productTransactionRowModel.Entity.Description1 = passiveCharge.Description1;
                                productTransactionRowModel.Entity.Description2 = passiveCharge.Description2;
                                productTransactionRowModel.Entity.Description3 = passiveCharge.Description3;
                                productTransactionRowModel.Entity.Discount1 = passiveCharge.Discount1;
                                productTransactionRowModel.Entity.Discount2 = passiveCharge.Discount2;
                                productTransactionRowModel.MainQuantity = passiveCharge.Quantity;
                                productTransactionRowModel.ValuePerUnit = passiveCharge.Price;
                                productTransactionRowModel.InvoiceValuePerUnit = passiveCharge.Price;

                                if (productTransactionRowModel.Validate())
                                {
                                    productTransactionRowModel.Save(DbContext);
                                }
                            }
                        }
                    }
                }
            });
        }

        public override async Task<bool> SaveAsync()
        {
            // The tool or stereo status is read before saving so it can be compared with the new
            // status afterwards; if the product has both, the stereo's status wins because it is
            // read last.
            int? oldSystemStatus = null;
            var tool = DbContext.Tools.FirstOrDefault(x => x.ProductId == ProductId);
            var stereo = DbContext.StereoDefinitions.FirstOrDefault(x => x.ProductId == ProductId);

            if (tool != null)
            {
                oldSystemStatus = tool.SystemStatusId;
            }
            if (stereo != null)
            {
                oldSystemStatus = stereo.SystemStatusId;
            }

            // The stored row is read without tracking so the comparison uses the database value,
            // not the edited entity attached to the context.
            var oldProductTransactionRow = await DbContext.ProductTransactionRows.AsNoTracking().FirstAsync(x => x.Id == Model.Entity.Id);
            // The subcontractor helpers below receive this flag, so the comparison must happen
            // before Model.Save writes the new quantity.
            bool isMainQuantityChanged = oldProductTransactionRow.MainQuantity != Model.Entity.MainQuantity;

            // A null result means the save did not go through, and the method stops before any
            // follow-up work.
            var productTransactionRow = Model.Save(DbContext);

            if (productTransactionRow == null)
                return false;

            // Status follow-ups run only for tool or stereo products with a status set on the row.
            if (!Model.Entity.SystemStatusId.IsNullOrZero() && ProductModel.IsToolOrStereo(ProductId))
            {
                using (var productModel = new ProductModel(ProductId, DbContext))
                {
                    // When the product has BOM recaps the save waits until the user closes the
                    // recap window.
                    if (productModel.BomsRecapModels.Any())
                        await _promptLinkedBoms(productModel);
                }

                // A notification mail is prepared only under the customization check and only when
                // there was a previous status that differs from the new one.
                if (CustomizedCode.IsFentenia() && !oldSystemStatus.IsNullOrZero() && Model.Entity.SystemStatusId != oldSystemStatus)
                {
                    var systemStatus = DbContext.SystemStatus.FirstOrDefault(x => x.Id == Model.Entity.SystemStatusId);
                    var productCode = DbContext.Products.Where(x => x.Id == ProductId).Select(x => x.Code).FirstOrDefault();

                    // The mail dialog opens only for statuses flagged ShouldNotify; its body
                    // combines the product code and the status description.
                    if (systemStatus != null && systemStatus.ShouldNotify)
                    {
                        using (var emailModel = new EmailModel())
                        {
                            emailModel.Entity.Subject = App.Resources.GetByKey("SystemStatus.SystemStatusChanged.NotificationTitle.Label");
                            emailModel.Entity.Body = string.Format(App.Resources.GetByKey("SystemStatus.SystemStatusChanged.NotificationBody.Label"), productCode, systemStatus.Description);
                            emailModel.PdfTemplateName = string.Empty;
                            emailModel.FromEntityName = nameof(Database.ProductTransaction);
                            emailModel.FromTableRecordId = Model.Entity.Id;

                            WindowsManager.OpenWindowDialog(new MailWindow(emailModel), Window, ERP.Core.Properties.Resources.Emails_EmailSend_Title_Label);
                        }
                    }
                }
            }


            // The subcontractor load, unload and waste helpers run in this order for every
            // successful save, each told whether the main quantity changed.
            await InboundProductTransactionRowSubContractorHelpers.HandleCreateSubContractorLoad(Model.Entity.Id, DbContext, isMainQuantityChanged);
            await InboundProductTransactionRowSubContractorHelpers.HandleCreateSubContractorUnload(Model.Entity.Id, DbContext, isMainQuantityChanged);
			await InboundProductTransactionRowSubContractorHelpers.HandleSubContractorWaste(Model.Entity, DbContext, Window, isMainQuantityChanged);

			// The parent transaction's rows collection is reloaded in the list's context and
			// ModelsList is raised so the source list shows the saved row.
			SourceInnerEditableListViewModel.DbContext.Entry((SourceInnerEditableListViewModel as DynaInboundProductTransactionRowsInnerEditableListViewModel).InboundProductTransactionModel.Entity).Collection(x => x.ProductTransactionRows).Load();
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));

            return true;
        }

        private async Task _promptLinkedBoms(ProductModel productModel)
        {
            // The semaphore starts at zero with a maximum of one, so WaitAsync blocks until the
            // window's Closed handler releases it once.
            var signal = new System.Threading.SemaphoreSlim(0, 1);

            // The window is created and shown through the dispatcher because WPF windows must be
            // built on the UI thread.
            await App.Current.Dispatcher.InvokeAsync(() =>
            {
                var productBomsRecapView = new Child(new ProductBomsRecapView()
                {
                    DataContext = new ERP.Core.ViewModels.ProductBomsRecap.ProductBomsRecapViewModel(productModel.BomsRecapModels)
                });

                productBomsRecapView.ShowMaxRestoreButton = false;
                productBomsRecapView.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                productBomsRecapView.WindowState = WindowState.Normal;
                productBomsRecapView.SetStaticDimensions(800, 800);

                productBomsRecapView.Closed += (o, e) =>
                {
                    signal.Release();
                };

                WindowsManager.OpenWindow(productBomsRecapView, Window, "Products.ProductBomsRecap.Title.Label");

            });

            // Waiting here makes _promptLinkedBoms, and therefore SaveAsync, finish only after the
            // recap window is closed.
            await signal.WaitAsync();
        }

        public override bool CanDelete()
        {
            return base.CanDelete();
        }

        public override async void DeleteCommandAction()
        {
            // Deletion is refused when any live pallet already has later movements, since removing
            // the row would orphan them.
            if (InboundProductTransactionRowPalletsInnerEditableListViewModel.InboundProductTransactionRowPalletCollectionItemViewModels.Any(x => !x.Model.Entity.IsDeleted && x.Model.HasLaterMovements))
            {
                NotificationAlertManager.Send(App.Resources.GetByKey("Entities.Default.Properties.Error.Label"), App.Resources.GetByKey("Default.Tooltips.LaterMovementsFound.Text"), NotificationType.Error);

                return;
            }
            
            int productTransactionId = Model.Entity.Id;

            // Stops when the strong-link check returns true; the row's Id is passed as the second
            // argument.
            if (ProductTransactionHelpers.StrongLinksCheck(null, productTransactionId))
                return;

            // BeforeDelete can veto the deletion before the user is asked.
            if (!BeforeDelete())
				return;

            // If the user declines, only AfterDelete below runs and the window stays open.
            if (await DialogsManager.PromptDeletionDialog(Window))
            {

                using (var context = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    Delete();
                    
                    // For rows that set a tool or stereo status, deleting the row means the
                    // product's status has to fall back to another value.
                    if (!Model.Entity.SystemStatusId.IsNullOrZero())
                    {
						int systemStautsId = 0;

                        if (ProductModel.IsToolOrStereo(Model.Entity.ProductId))
                        {
                            // Finds the most recent other transaction's live row for the same
                            // product that carries a status, newest document date first and
                            // highest transaction id as tie breaker.
                            var productTransactionRow = context.ProductTransactionRows
                                .Include("ProductTransaction")
                                .Where(x => x.ProductId == Model.Entity.ProductId
                                                     && x.SystemStatusId != null
                                                     && !x.IsDeleted
                                                     && !x.ProductTransaction.IsDeleted
                                                     && x.ProductTransactionId != Model.Entity.ProductTransactionId)
                                .OrderByDescending(x => x.ProductTransaction.DocumentDate)
                                .ThenByDescending(x => x.ProductTransactionId)
                                .FirstOrDefault();

                            if (productTransactionRow != null)
                            {
                                // That row's status is restored only when it is dated no later
                                // than this transaction and belongs to an earlier transaction;
                                // otherwise the product's status is left as it is.
                                if (productTransactionRow.ProductTransaction.DocumentDate <= Model.Entity.ProductTransaction.DocumentDate &&
	                                productTransactionRow.ProductTransactionId < Model.Entity.ProductTransactionId)
	                            {
		                            ProductModel.UpdateSystemStatusAndSendMaterialAvailability(Model.Entity.ProductId,
			                            context, productTransactionRow.SystemStatusId.Value, true);

			                        systemStautsId = productTransactionRow.SystemStatusId.Value;
								}
                            }
                            else
                            {
                                // With no other status-carrying row, the user chooses Available or
                                // Unavailable, and the matching default status id is read from
                                // settings.
                                var metroDialogSettings = new MahApps.Metro.Controls.Dialogs.MetroDialogSettings()
                                {
                                    AffirmativeButtonText = ERP.Core.Properties.Resources.Default_Messages_Available_Label,
                                    NegativeButtonText = ERP.Core.Properties.Resources.Default_Messages_Unavailable_Label
                                };
                                var dialogResult = await MahApps.Metro.Controls.Dialogs.DialogManager.ShowMessageAsync(Window,
                                                        ERP.Core.Properties.Resources.Default_Messages_ChooseSystemStatus_Label, string.Empty,
                                                        MahApps.Metro.Controls.Dialogs.MessageDialogStyle.AffirmativeAndNegative, metroDialogSettings);

                                int systemStatusId = 0;

                                systemStatusId = dialogResult == MahApps.Metro.Controls.Dialogs.MessageDialogResult.Affirmative
                                    ? AppSettings.GetValue<int>("ManufacturingInformations.DefaultAvailableSystemStatusId")
                                    : AppSettings.GetValue<int>("ManufacturingInformations.DefaultUnavailableSystemStatusId");

                                ProductModel.UpdateSystemStatusAndSendMaterialAvailability(Model.Entity.ProductId, context, systemStatusId, true);

                                systemStautsId = systemStatusId;
							}

							// Under the customization check, the chosen status, if flagged
							// ShouldNotify, is announced through the mail dialog, as in SaveAsync.
							if (CustomizedCode.IsFentenia())
							{
                               var systemStatus = context.SystemStatus.FirstOrDefault(x => x.Id == systemStautsId);
							   var productCode = context.Products.Where(x => x.Id == Model.Entity.ProductId).Select(x => x.Code).FirstOrDefault();

								if (systemStatus != null && systemStatus.ShouldNotify)
								{
									using (var emailModel = new EmailModel())
									{
										emailModel.Entity.Subject = App.Resources.GetByKey("SystemStatus.SystemStatusChanged.NotificationTitle.Label");
										emailModel.Entity.Body = string.Format(App.Resources.GetByKey("SystemStatus.SystemStatusChanged.NotificationBody.Label"), productCode, systemStatus.Description);
										emailModel.PdfTemplateName = string.Empty;
										emailModel.FromEntityName = nameof(Database.ProductTransaction);
										emailModel.FromTableRecordId = Model.Entity.Id;

										WindowsManager.OpenWindowDialog(new MailWindow(emailModel), Window, ERP.Core.Properties.Resources.Emails_EmailSend_Title_Label);
									}
								}
							}
                        }
					}

                    // The edit window closes only after a confirmed deletion.
                    Window.Close();
                }
            }

            AfterDelete();
        }

        public bool CanOpenPriceSelection()
        {
            // Raising CanSeePriceSelection here keeps the button's visibility in step with its
            // enabled state each time the command is re-queried.
            NotifyPropertyChanged(nameof(CanSeePriceSelection));

            return CanSeePriceSelection;
        }

        public void OpenPriceSelection()
        {
			// The price selection view model works on the row entity and the model's parsed price
			// decimals.
			var priceSelectionViewModel = new DynaInboundProductTransactionRowPriceSelectionViewModel(Model.Entity, Model.ParsedPriceDecimalsNumber);
			var viewModel = new DynaInboundProductTransactionRowPriceSelection();
			viewModel.DataContext = priceSelectionViewModel;

			WindowsManager.OpenWindowDialog(new Child(viewModel)
			{
				SizeToContent = System.Windows.SizeToContent.WidthAndHeight
            }, Window, "Orders.PriceSelection.Title.Label",
                () =>
                {
                    // The callback copies the selected price into the row's unit value.
                    Model.ValuePerUnit = priceSelectionViewModel.Price;
                });
        }

        public override Task OnValidationTickElapsed()
        {
            // Called on each validation tick so the price button follows changes to the purchase
            // order row and product.
            PriceSelectionCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        /// <summary>
        /// Callback given to the pallet inner list; it refreshes the total, the pallet presence
        /// state (and with it the selector enabling), the alignment flag and the copy command.
        /// </summary>
        public void PalletQuantityChanged()
        {
            NotifyPropertyChanged(nameof(TotalPalletQuantity));
            NotifyPropertyChanged(nameof(AreThereRelatedPallets));
            NotifyPropertyChanged(nameof(IsTotalQuantityAligned));
            CopyPalletQuantityCommand.RaiseCanExecuteChanged();
        }

        public void UpdateMeasureUnits()
        {
            // Clearing the cache forces MeasureUnitComboItems to re-query with the product's
            // current units, then the invoice units are rebuilt the same way.
            _measureUnitComboItems = null;
            NotifyPropertyChanged(nameof(MeasureUnitComboItems));
            NotifyPropertyChanged(nameof(MainMeasureUnitId));
            NotifyPropertyChanged(nameof(AlternativeMeasureUnitId));
            UpdateInvoiceMeasureUnits();
        }

        public void UpdateInvoiceMeasureUnits()
        {
            _invoiceMeasureUnitComboItems = null;
            NotifyPropertyChanged(nameof(InvoiceMeasureUnitComboItems));
            // The model's invoice unit is raised so the combo re-selects its value against the new
            // item list.
            Model.NotifyPropertyChanged(nameof(Model.InvoiceMeasureUnitId));
        }

        public void GeneratePackingList()
        {
            // The model regenerates the pallet collection from its quantities; afterwards the UDC
            // count, the rebuilt inner list and the totals are all re-raised.
            Model.GeneratePackingList(DbContext);
            NotifyPropertyChanged(nameof(UdcNumber));
            // Dropping the cached inner list makes the next read build one over the regenerated
            // pallets instead of the stale item view models.
            _inboundProductTransactionRowPalletsInnerEditableListViewModel = null;
            NotifyPropertyChanged(nameof(InboundProductTransactionRowPalletsInnerEditableListViewModel));

            PalletQuantityChanged();
        }

        public bool CanAddPallet()
        {
            return true;
        }

        public void AddPallet(bool loadRest = false)
        {
            ProductTransactionRowPallet productTransactionRowPallet;
            // With loadRest the new pallet takes what is still missing: main 100 and pallets
            // totalling 70 give 30; a total of 120 gives 0 through Math.Max instead of a negative
            // amount.
            decimal orderedAmount = loadRest ? Math.Max(Model.Entity.MainQuantity - TotalPalletQuantity, 0) : 0;
            // The model creates the pallet and returns its entity, which is then matched by
            // reference to find the model the inner list created for it.
            Model.AddPallet(orderedAmount, out productTransactionRowPallet);

            InboundProductTransactionRowPalletsInnerEditableListViewModel.InboundProductTransactionRowPalletCollectionItemViewModels.Add(new DynaInboundProductTransactionRowPalletCollectionItemViewModel(InboundProductTransactionRowPalletsInnerEditableListViewModel.ModelsList.First(x => x.Entity == productTransactionRowPallet), InboundProductTransactionRowPalletsInnerEditableListViewModel.Window, InboundProductTransactionRowPalletsInnerEditableListViewModel.DbContext, InboundProductTransactionRowPalletsInnerEditableListViewModel));
            NotifyPropertyChanged(nameof(UdcNumber));
            NotifyPropertyChanged(nameof(TotalPalletQuantity));
            NotifyPropertyChanged(nameof(IsTotalQuantityAligned));
            CopyPalletQuantityCommand.RaiseCanExecuteChanged();
        }

        public bool CanRemovePallet(DynaInboundProductTransactionRowPalletModel productTransactionRowPalletModel)
        {
            // A null parameter, for example when nothing is selected, disables removal.
            if (productTransactionRowPalletModel == null)
            {
                return false;
            }
            // Pallets with later movements cannot be removed.
            return !productTransactionRowPalletModel.HasLaterMovements;
        }

        public void RemovePallet(DynaInboundProductTransactionRowPalletModel productTransactionRowPalletModel)
        {
            // The item view model is removed from the UI collection first, then the model removes
            // the entity using the inner list's context.
            InboundProductTransactionRowPalletsInnerEditableListViewModel.InboundProductTransactionRowPalletCollectionItemViewModels.Remove(InboundProductTransactionRowPalletsInnerEditableListViewModel.InboundProductTransactionRowPalletCollectionItemViewModels.First(x => x.Model.Entity == productTransactionRowPalletModel.Entity));
            Model.RemovePallet(productTransactionRowPalletModel.Entity, InboundProductTransactionRowPalletsInnerEditableListViewModel.DbContext);
            NotifyPropertyChanged(nameof(TotalPalletQuantity));
            NotifyPropertyChanged(nameof(UdcNumber));
            NotifyPropertyChanged(nameof(IsTotalQuantityAligned));
            CopyPalletQuantityCommand.RaiseCanExecuteChanged();
        }

        public void LoadPalletsQuantities()
        {
            // If the number of live pallets no longer matches the UDC count, the packing list is
            // regenerated before quantities are redistributed.
            if (Model.Entity.ProductTransactionRowPallets.Count(x => !x.IsDeleted) != Model.Entity.UdcNumber)
            {
                GeneratePackingList();
            }
            // The model calls back for each pallet whose quantity it sets, and the matching item
            // view model raises Quantity so its cell refreshes.
            Model.LoadPalletsQuantities(productTransactionRowPallet =>
            {
                var itemViewModel = InboundProductTransactionRowPalletsInnerEditableListViewModel.InboundProductTransactionRowPalletCollectionItemViewModels.Where(x => x.Model.Entity == productTransactionRowPallet).First();
                itemViewModel.NotifyPropertyChanged(nameof(itemViewModel.Quantity));
            });
            PalletQuantityChanged();
        }

        public bool CanCopyPalletQuantity()
        {
            // Copying is offered only when the pallet total and the main quantity differ.
            return !IsTotalQuantityAligned;
        }
        public void CopyPalletQuantity()
        {
            // The invoice alignment is captured before the main quantity changes, because the
            // invoice update below needs to know whether it matched the old quantity.
            bool wasInvoiceQuantityAligned = Model.IsInvoiceQuantityAligned;
            // The main quantity is set from the pallets: pallets totalling 95 on a row of 100 make
            // the row 95, then the alternative and invoice quantities are derived from it.
            Model.Entity.MainQuantity = TotalPalletQuantity;
            Model.FromMainQuantityToAlternativeQuantity();
            Model.FromMainQuantityToInvoiceQuantity(wasInvoiceQuantityAligned);
            NotifyPropertyChanged(nameof(IsTotalQuantityAligned));
            NotifyPropertyChanged(nameof(MainQuantity));
            NotifyPropertyChanged(nameof(AlternativeQuantity));
            Model.Entity.NotifyPropertyChanged(nameof(Model.Entity.InvoiceQuantity));
            CopyPalletQuantityCommand.RaiseCanExecuteChanged();
        }

        public void GetNotesFromDelivery(int? deliveryId)
        {
            // A null or 0 delivery means there is nothing to copy.
            if (!deliveryId.IsNullOrZero())
            {
                using (ErpDatabaseContainer db = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    Delivery delivery = db.Deliveries.AsNoTracking().First(x => x.Id == deliveryId);
                    using (DeliveryModel deliveryModel = new DeliveryModel(delivery))
                    {
                        // Notes are grouped by usage; for each usage only the first note's text is
                        // copied.
                        var usageIds = deliveryModel.Notes.Select(x => x.UsageId).Distinct();
                        foreach (var noteUsageId in usageIds)
                        {
                            string noteUsageName = db.NoteUsages.Where(x => x.Id == noteUsageId).Select(x => x.Name).First();
                            // Usages are matched by name between the delivery's usage and a
                            // non-deleted usage of this row's entity; when no usage of that name
                            // exists for this row, those notes are skipped.
                            NoteUsage noteUsage = db.NoteUsages.Where(x => x.EntityName == Model.Table.EntityName && x.Name == noteUsageName && !x.IsDeleted).FirstOrDefault();

                            if (noteUsage != null)
                            {
                                Model.AddNote(DbContext, NoteModel.Build(deliveryModel.Notes.Where(x => x.UsageId == noteUsageId).First().Text, noteUsage.Id));
                            }
                        }
                    }

                }
            }
        }

        public async Task SetUdcNumber(int value)
        {
            // Confirmation is asked only for UDC-handled rows; other rows just store the new
            // count.
            if (Model.IsUdcHandled)
            {
                var metroDialogSettings = new MahApps.Metro.Controls.Dialogs.MetroDialogSettings()
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                    NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
                };
                // Printed pallets get a stronger warning because regenerating the packing list
                // will discard them.
                if (InboundProductTransactionRowPalletsInnerEditableListViewModel.InboundProductTransactionRowPalletCollectionItemViewModels.Any(x => x.Model.Pallet.HasBeenPrinted && !x.Model.Pallet.IsDeleted))
                {
                    // A zero usage id means no note is written and the warning omits the line
                    // about the note.
                    int noteUsageId = AppSettings.GetValue<int>("DepositInformations.InboundDeprecatedNotesNoteUsage");
                    var result = await MahApps.Metro.Controls.Dialogs.DialogManager.ShowMessageAsync(Window,
                                                App.Resources.GetByKey("Default.Messages.Warning.Label"),
                                                App.Resources.GetByKey("Entities.ProductTransactionRows.ClearPrintedUDC.Label") + "\r\n" +
                                                (!MathExtensions.IsNullOrZero(noteUsageId) ? App.Resources.GetByKey("Entities.ProductTransactionRows.ClearedUDCwillBeAddedInNote.Label") + "\r\n" : string.Empty) +
                                                App.Resources.GetByKey("Entities.ProductTransactionRows.Continue.Label"),
                                                MahApps.Metro.Controls.Dialogs.MessageDialogStyle.AffirmativeAndNegative, metroDialogSettings);

                    if (result == MahApps.Metro.Controls.Dialogs.MessageDialogResult.Negative)
                    {
                        return;
                    }

                    // When a note usage is configured, the SSCCs of the printed, non-deleted
                    // pallets are written one per line into a new note on the row.
                    if (!MathExtensions.IsNullOrZero(noteUsageId))
                    {
                        using (var db = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                        {
                            string text = "";
                            foreach (var sscc in InboundProductTransactionRowPalletsInnerEditableListViewModel.InboundProductTransactionRowPalletCollectionItemViewModels.Where(x => x.Model.Pallet.HasBeenPrinted && !x.Model.Pallet.IsDeleted).Select(x => x.Model.Pallet.Sscc))
                            {
                                text += sscc + "\r\n";
                            }
                            var note = NoteModel.Build(text, noteUsageId);
                            Model.AddNote(DbContext, note);
                        }
                    }
                }
                else if (InboundProductTransactionRowPalletsInnerEditableListViewModel.InboundProductTransactionRowPalletCollectionItemViewModels.Any(x => x.Model.Pallet.Sscc != "" && !x.Model.Pallet.IsDeleted))
                {
                    // Without printed pallets, a plain warning is shown only if some live pallet
                    // already has a non-empty SSCC.
                    var result = await MahApps.Metro.Controls.Dialogs.DialogManager.ShowMessageAsync(Window,
                                                App.Resources.GetByKey("Default.Messages.Warning.Label"),
                                                App.Resources.GetByKey("Entities.ProductTransactionRows.ClearUDC.Label") + "\r\n" +
                                                App.Resources.GetByKey("Entities.ProductTransactionRows.Continue.Label"),
                                                MahApps.Metro.Controls.Dialogs.MessageDialogStyle.AffirmativeAndNegative, metroDialogSettings);

                    // Answering No leaves the UDC count and the pallets unchanged.
                    if (result == MahApps.Metro.Controls.Dialogs.MessageDialogResult.Negative)
                    {
                        return;
                    }
                }

            }
            // The new count is stored, and for UDC-handled rows the pallets are regenerated to
            // match it.
            Model.UdcNumber = value;
            if (Model.IsUdcHandled)
            {
                GeneratePackingList();
            }
            NotifyPropertyChanged(nameof(UdcNumber));
        }
    }
}
