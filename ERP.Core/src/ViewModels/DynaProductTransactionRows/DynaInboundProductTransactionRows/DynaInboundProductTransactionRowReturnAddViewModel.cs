/*
 * Drives the dialog that adds one inbound product transaction row, where the row may be a return.
 * The user picks a source or a product directly. A source is a purchase order row, a production
 * order row, a delivery or a linked transaction row. Each source setter then reloads the product
 * group, measure units, pallets and the Ordered, Shipped and Stock figures through the shared
 * DbContext. Pallets come in two lists: old labels, which are available return pallets the user
 * ticks, and new labels, which are built from a main quantity and a per-pallet quantity.
 * GeneratePackingList and PalletSelectionChanged write the combined UdcNumber and MainQuantity
 * back onto the row. The constructor loads the header transaction before any lookup reads its
 * supplier, customer or deposit. SaveAsync then persists the row, may show the bom recap and ask
 * about reopening a sales order row, and finally reloads the parent list's rows.
 */
#region

using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaProductTransactionRows;
using ERP.Core.UserControls.DynaProductTransactionRows.DynaInboundProductTransactionRows;
using ERP.Core.UserControls.ProductBomsRecap;
using ERP.Core.ViewModels.CostCenters;
using ERP.Core.ViewModels.Deliveries;
using ERP.Core.ViewModels.ProductBomsRecap;
using ERP.Core.ViewModels.ProductCategories;
using ERP.Core.ViewModels.ProductGroups;
using ERP.Core.ViewModels.Products;
using ERP.Core.ViewModels.ProductionOrderRows;
using ERP.Core.ViewModels.PurchaseOrderRows;
using ERP.Core.ViewModels.ReturnReasons;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls.Dialogs;
using MaterialDesignThemes.Wpf;

#endregion

namespace ERP.Core.ViewModels.DynaProductTransactionRows.DynaInboundProductTransactionRows
{
    /// <summary>
    /// Model and DbContext come from the base add view model. Most members here read
    /// Model.Entity.ProductTransaction, which the constructor loads, so no lookup may run before
    /// construction finishes.
    /// </summary>
    public class DynaInboundProductTransactionRowReturnAddViewModel : BaseAddViewModel<DynaInboundProductTransactionRowReturnModel, Database.ProductTransactionRow>
    {
        #region Variables

        /// <summary>
        /// The command fields are filled on first read of their property and set back to null in
        /// Dispose.
        /// </summary>
        private DelegateCommand _productionOrderRowRelatedProductsCommand;
        private DelegateCommand _priceSelectionCommand;
        private DelegateCommand _changePalletOpenSectionCommand;
        /// <summary>
        /// Each search list below is created the first time its property is read, and its starting
        /// selection is taken from the model at that moment. Dispose checks the field before
        /// touching the property, so disposing never creates a list just to dispose it.
        /// </summary>
        private ProductGroupsDynaSearchListViewModel _productGroupsSearchListViewModel;
        private ProductCategoriesDynaSearchListViewModel _productCategoriesSearchListViewModel;
        private PurchaseOrderRowDynaSearchListViewModel _purchaseOrderRowsSearchListViewModel;
        private ProductionOrderRowsDynaSearchListViewModel _productionOrderRowsSearchListViewModel;
        private DeliveriesDynaSearchListViewModel               _deliveriesSearchListViewModel;
        private CostCentersDynaSearchListViewModel _costCentersSearchListViewModel;
        /// <summary>
        /// The main product's group is held here on the view model, not on the entity. Its setter
        /// may clear the selected product when the product belongs to a different group.
        /// </summary>
        private int? _productGroupId;
        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        /// <summary>
        /// This is the group for the linked product. It follows the same rule as _productGroupId,
        /// but against LinkedProductId.
        /// </summary>
        private int? _linkedProductGroupId;
        private ProductGroupsProductCategoriesViewModel _linkedProductGroupsProductCategoriesViewModel;
        private DynaProductTransactionRowsDynaSearchListViewModel _linkedProductTransactionRowsSearchListViewModel;
        private ReturnReasonsDynaSearchListViewModel _returnReasonsSearchListViewModel;
        /// <summary>
        /// These are cached id-to-text lists for the combo boxes, and null means not loaded yet.
        /// UpdateMeasureUnits and UpdateInvoiceMeasureUnits set the two measure-unit caches back to
        /// null, which forces a reload on the next read.
        /// </summary>
        private Dictionary<int, string> _depositLocationComboItems;
        private Dictionary<int, string> _systemStatusComboItems;
        private Dictionary<int, string> _certificationComboItems;
        private Dictionary<int, string> _declarationComboItems;
        private Dictionary<int, string> _measureUnitComboItems;
        private Dictionary<int, string> _invoiceMeasureUnitComboItems;
        private Dictionary<int, string> _vatComboItems;
        private Dictionary<int, string> _conaiCodificationComboItems;

        /// <summary>
        /// This stays null until the first read of CanAlterProductData, which fills it from the
        /// application settings and keeps that value for the life of the view model.
        /// </summary>
        private bool? _canAlterProductData;
        /// <summary>
        /// This is filled from CurrencyModel.DefaultCurrency the first time SystemCurrency is read
        /// while it is still null.
        /// </summary>
        public Currency _systemCurrency;
        /// <summary>
        /// The source setters and the ProductId setter set this flag from whether the product is a
        /// tool or stereo.
        /// </summary>
        private bool _isSystemStatusVisible;

        #region DeliveryNote

        /// <summary>
        /// The field changes only inside OpenPalletSection, which may first wait for the window to
        /// maximise.
        /// </summary>
        private bool _isPalletSectionOpen;
        private DelegateCommand _addPalletCommand;
        private DelegateCommand _addPalletWithRestCommand;
        private DelegateCommand _removePalletCommand;
        private DelegateCommand _copyPalletQuantityCommand;
        private DynaInboundProductTransactionRowPalletsNewLabelInnerEditableListViewModel _newLabelsInnerEditableListViewModel;
        /// <summary>
        /// The new-label quantity and label count are kept in step through the active per-pallet
        /// quantity. Several methods write these two fields directly, which skips the setters'
        /// recalculation and packing-list rebuild.
        /// </summary>
        private decimal _newLabelsMainQuantity;
        private int _newLabelsUdcNumber;
        /// <summary>
        /// This picks the divisor for the label count: QuantityFromBomRouting when true,
        /// QuantityPerPallet when false.
        /// </summary>
        private bool _shouldUseQuantityFromBomRouting;
        private int? _quantityPerPallet;
        /// <summary>
        /// The old-label list is shown first, because SelectedPalletSection returns it while this
        /// flag is true.
        /// </summary>
        private bool _isOldLabelsPalletSectionOpen = true;
        private DynaInboundProductTransactionRowPalletsOldLabelInnerEditableListViewModel _oldLabelsInnerEditableListViewModel;

        #endregion

        private bool disposedValue;

        #endregion



        #region Delegate Commands

        /// <summary>
        /// This command is enabled only while a production order row is set and the row has no
        /// pallets. OnValidationTickElapsed raises its CanExecuteChanged on every tick.
        /// </summary>
        public DelegateCommand ProductionOrderRowRelatedProductsCommand
        {
            get
            {
                if (_productionOrderRowRelatedProductsCommand == null)
                {
                    _productionOrderRowRelatedProductsCommand = new DelegateCommand(
                            param => OpenProductionOrderRowRelatedProducts(),
                            param => CanOpenProductionOrderRowRelatedProducts());
                }
                return _productionOrderRowRelatedProductsCommand;
            }
        }
        
        /// <summary>
        /// This command is enabled only without a purchase order row and with a product. The
        /// PurchaseOrderRowId and ProductId setters raise its CanExecuteChanged.
        /// </summary>
        public DelegateCommand PriceSelectionCommand
        {
            get
            {
                if (_priceSelectionCommand == null)
                {
                    _priceSelectionCommand = new DelegateCommand(
                            param => OpenPriceSelection(),
                            param => CanOpenPriceSelection());
                }
                return _priceSelectionCommand;
            }
        }

        /// <summary>
        /// The command parameter is passed on, but ChangePalletOpenSection does not use it.
        /// </summary>
        public DelegateCommand ChangePalletOpenSectionCommand
        {
            get
            {
                if (_changePalletOpenSectionCommand == null)
                {
                    _changePalletOpenSectionCommand = new DelegateCommand(param => ChangePalletOpenSection(param));
                }
                return _changePalletOpenSectionCommand;
            }
        }

        #endregion

        #region View Models

        /// <summary>
        /// The starting selection is ProductGroupId, or 0 when that is null, read when this list is
        /// first created. Later group changes do not move it.
        /// </summary>
        public ProductGroupsDynaSearchListViewModel ProductGroupsSearchListViewModel
        {
            get
            {
                if (_productGroupsSearchListViewModel == null)
                {
                    _productGroupsSearchListViewModel = new ProductGroupsDynaSearchListViewModel(ProductGroupId ?? 0, this.Window);
                }
                return _productGroupsSearchListViewModel;
            }
        }

        public ProductCategoriesDynaSearchListViewModel ProductCategoriesSearchListViewModel
        {
            get
            {
                if (_productCategoriesSearchListViewModel == null)
                {
                    _productCategoriesSearchListViewModel = new ProductCategoriesDynaSearchListViewModel(Model.ProductCategoryId ?? 0, this.Window);
                }
                return _productCategoriesSearchListViewModel;
            }
        }

        /// <summary>
        /// This list shows only purchase order rows that are not closed. When the header has a
        /// supplier, it is also limited to that supplier. This getter reads ProductTransaction
        /// without a null check, so the header must already be loaded.
        /// </summary>
        public PurchaseOrderRowDynaSearchListViewModel PurchaseOrderRowsSearchListViewModel
        {
            get
            {
                if (_purchaseOrderRowsSearchListViewModel == null)
                {
                    _purchaseOrderRowsSearchListViewModel = new PurchaseOrderRowDynaSearchListViewModel(Window);
                    if (!Model.Entity.ProductTransaction.SupplierId.IsNullOrZero())
                    {
                        _purchaseOrderRowsSearchListViewModel.DefaultWhereExpressions.Add(x => x.SupplierId == Model.Entity.ProductTransaction.SupplierId);
                    }
                  _purchaseOrderRowsSearchListViewModel.DefaultWhereExpressions.Add(x => !x.IsClosed);
                }
                return _purchaseOrderRowsSearchListViewModel;
            }
        }

        /// <summary>
        /// When the header has a customer, this list shows rows that are not locked plus the locked
        /// rows of that customer. For example, a locked row of another customer is hidden. Without
        /// a customer, no filter is added.
        /// </summary>
        public ProductionOrderRowsDynaSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get
            {
                if (_productionOrderRowsSearchListViewModel == null)
                {
                    _productionOrderRowsSearchListViewModel = new ProductionOrderRowsDynaSearchListViewModel(Window);
                    if (Model.Entity.ProductTransaction != null && !Model.Entity.ProductTransaction.CustomerId.IsNullOrZero())
                    {
                        _productionOrderRowsSearchListViewModel.DefaultWhereExpressions.Add(x => !x.IsLocked || x.CustomerId == (Model.Entity.ProductTransaction.CustomerId ?? 0));
                    }
                }
                return _productionOrderRowsSearchListViewModel;
            }
        }
                
        /// <summary>
        /// This list shows only deliveries with a LastProductTransactionRowId, and when the header
        /// has a customer, only that customer's deliveries.
        /// </summary>
        public DeliveriesDynaSearchListViewModel DeliveriesSearchListViewModel
        {
            get
            {
                if (_deliveriesSearchListViewModel == null)
                {
                    _deliveriesSearchListViewModel = new DeliveriesDynaSearchListViewModel(false, Window);
                    _deliveriesSearchListViewModel.DefaultWhereExpressions.Add(x => x.LastProductTransactionRowId != null);
                    if (Model.Entity.ProductTransaction != null &&  !Model.Entity.ProductTransaction.CustomerId.IsNullOrZero())
                    {
                        _deliveriesSearchListViewModel.DefaultWhereExpressions.Add(x => x.CustomerId == Model.Entity.ProductTransaction.CustomerId);
                    }
                }
                return _deliveriesSearchListViewModel;
            }
        }

        public CostCentersDynaSearchListViewModel CostCentersSearchListViewModel
        {
            get
            {
                if (_costCentersSearchListViewModel == null)
                {
                    _costCentersSearchListViewModel = new CostCentersDynaSearchListViewModel(Model.Entity.CostCenterId ?? 0, Window);
                }
                return _costCentersSearchListViewModel;
            }
        }

        /// <summary>
        /// The group is kept here rather than on the entity. The picker writes it through the
        /// delegate given in ProductGroupsProductCategoriesViewModel.
        /// </summary>
        public int? ProductGroupId
        {
            get
            {
                return _productGroupId;
            }
            // Setting null, or the group the selected product already has, leaves the product
            // untouched. For example, with a product in group 5, setting 7 clears the product,
            // puts its code back as the filter and runs the filter again, while setting null
            // clears nothing.
            set
            {
                _productGroupId = value;

                // When the group changes away from the selected product's group, the product is
                // cleared. The product code is put back as the filter, so the user can pick the
                // same code again within the new group.
                if (ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel != null && _productGroupId.HasValue)
                {
                    if (_productGroupId != ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel.ProductGroupId)
                    {
                        //Backup old filter
                        var oldFilter = ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel.ProductCode;
                        //Set the selected value to 0
                        ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel = null;
                        // This clears the entity directly, so the ProductId setter and its pallet
                        // and measure-unit refresh do not run here.
                        Model.Entity.ProductId = 0;
                        //Update filter
                        ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.FilterViewModel.MixedFilterString = oldFilter;
                        //Apply
                        ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.Filter(true);
                    }
                }
                
                // The model's price decimal counts are announced again after every group change,
                // so fields bound to them read them again.
                NotifyPropertyChanged("ProductGroupId");
                Model.NotifyPropertyChanged("ParsedPriceDecimalsNumber");
                Model.NotifyPropertyChanged("DefaultParsedPriceDecimalsNumber");
            }
        }

        /// <summary>
        /// The picker reads and writes through these six delegates. Picking a group runs the
        /// ProductGroupId setter, picking a category writes Model.ProductCategoryId, and picking a
        /// product runs the ProductId setter with null turned into 0.
        /// </summary>
        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(
                        value => ProductGroupId = value,
                        () => ProductGroupId ?? 0,
                        value => Model.ProductCategoryId = value,
                        () => Model.ProductCategoryId ?? 0,
                        value => ProductId = value ?? 0,
                        () => ProductId);
                }
                return _productGroupsProductCategoriesViewModel;
            }
        }

        /// <summary>
        /// Code here often changes group, category or product without going through the picker.
        /// These notifications make the picker read the current values again through its getter
        /// delegates.
        /// </summary>
        public void RefreshProductGroupsProductCategoriesViewModel()
        {
            ProductGroupsProductCategoriesViewModel.NotifyPropertyChanged("ProductGroupId");
            ProductGroupsProductCategoriesViewModel.NotifyPropertyChanged("ProductId");
            ProductGroupsProductCategoriesViewModel.NotifyPropertyChanged("ProductCategoryId");
        }

        /// <summary>
        /// This works like ProductGroupId but for the linked product, and it does not announce the
        /// price decimal counts.
        /// </summary>
        public int? LinkedProductGroupId
        {
            get
            {
                return _linkedProductGroupId;
            }
            set
            {
                // Here the current filter text is saved and put back around clearing the
                // selection, instead of the selected product's code.
                _linkedProductGroupId = value;

                if (LinkedProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel != null && _linkedProductGroupId.HasValue)
                {
                    if (_linkedProductGroupId != LinkedProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel.ProductGroupId)
                    {
                        //Backup old filter
                        var oldFilter = LinkedProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.FilterViewModel.MixedFilterString;
                        //Set the selected value to 0
                        LinkedProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel = null;
                        // This writes the entity directly, so the LinkedProductId setter and its
                        // Ordered, Shipped and Stock notifications do not run.
                        Model.Entity.LinkedProductId = 0;
                        //Update filter
                        LinkedProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.FilterViewModel.MixedFilterString = oldFilter;
                        //Apply
                        LinkedProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.Filter(true);
                    }
                }

                NotifyPropertyChanged("LinkedProductGroupId");
            }
        }

        /// <summary>
        /// The category delegates are null, so the linked picker gets no category getter or setter.
        /// Picking a linked product writes LinkedProductId with the picked value, null included.
        /// </summary>
        public ProductGroupsProductCategoriesViewModel LinkedProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_linkedProductGroupsProductCategoriesViewModel == null)
                {
                    _linkedProductGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(
                        value => LinkedProductGroupId = value,
                        () => LinkedProductGroupId ?? 0,
                        null,
                        null,
                        value => LinkedProductId = value,
                        () => LinkedProductId ?? 0);
                }
                return _linkedProductGroupsProductCategoriesViewModel;
            }
        }

        /// <summary>
        /// No ProductCategoryId notification is raised here, because the linked picker was built
        /// without category delegates.
        /// </summary>
        public void RefreshLinkedProductGroupsProductCategoriesViewModel()
        {
            LinkedProductGroupsProductCategoriesViewModel.NotifyPropertyChanged("ProductGroupId");
            LinkedProductGroupsProductCategoriesViewModel.NotifyPropertyChanged("ProductId");
        }

        public DynaProductTransactionRowsDynaSearchListViewModel LinkedProductTransactionRowsSearchListViewModel
        {
            get
            {
                if (_linkedProductTransactionRowsSearchListViewModel == null)
                {
                    _linkedProductTransactionRowsSearchListViewModel = new DynaProductTransactionRowsDynaSearchListViewModel(Model.Entity.LinkedProductTransactionRowId ?? 0, Window);
                }
                return _linkedProductTransactionRowsSearchListViewModel;
            }
        }
                
        /// <summary>
        /// Unlike the other search lists here, this one has CanAddPermission switched on.
        /// </summary>
        public ReturnReasonsDynaSearchListViewModel ReturnReasonsSearchListViewModel
        {
            get
            {
                if (_returnReasonsSearchListViewModel == null)
                {
                    _returnReasonsSearchListViewModel = new ReturnReasonsDynaSearchListViewModel(Model.Entity.ReturnReasonId ?? 0, Window);
                   _returnReasonsSearchListViewModel.CanAddPermission = true;

                }
                return _returnReasonsSearchListViewModel;
            }
        }

        #endregion

        #region Combo Items

        /// <summary>
        /// The locations are limited to the header's deposit and shown as "Code - Description".
        /// They are loaded once, so a later change of the header's deposit does not reload them.
        /// ToDictionary runs inside the using block, so the data is read before the model is
        /// disposed.
        /// </summary>
        public Dictionary<int, string> DepositLocationComboItems
        {
            get
            {
                if (_depositLocationComboItems == null)
                {
                    using (var depositLocationModel = new DepositLocationModel())
                    {
                        _depositLocationComboItems = depositLocationModel.GetEntities(x => !x.IsDeleted && x.DepositId == Model.Entity.ProductTransaction.DepositId).Select(x => new
                        {
                            x.Id,
                            ListItemText = x.Code + " - " + x.Description
                        }).ToDictionary(x => x.Id, x => x.ListItemText);
                    }
                }

                return _depositLocationComboItems;
            }
        }

        /// <summary>
        /// This list holds only system statuses that are not deleted and are marked available.
        /// </summary>
        public Dictionary<int, string> SystemStatusComboItems
        {
            get
            {
                if (_systemStatusComboItems == null)
                {
                    using (var sysmtemStatusModel = new SystemStatusModel())
                    {
                        _systemStatusComboItems = sysmtemStatusModel.GetEntities(x => !x.IsDeleted && x.IsAvailable).Select(x => new
                        {
                            x.Id,
                            ListItemText = x.Code + " - " + x.Description
                        }).ToDictionary(x => x.Id, x => x.ListItemText);
                    }
                }

                return _systemStatusComboItems;
            }
        }

        
        /// <summary>
        /// This one, like the declaration, VAT and ConaiCodification lists below, holds every
        /// record that is not deleted, keyed by Id and shown as "Code - Description".
        /// </summary>
        public Dictionary<int, string> CertificationComboItems
        {
            get
            {
                if (_certificationComboItems == null)
                {
                    using (var certificationModel = new CertificationModel())
                    {
                        _certificationComboItems = certificationModel.GetEntities(x => !x.IsDeleted).Select(x => new
                        {
                            x.Id,
                            ListItemText = x.Code + " - " + x.Description
                        }).ToDictionary(x => x.Id, x => x.ListItemText);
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
                    using (var declarationModel = new DeclarationModel())
                    {
                        _declarationComboItems = declarationModel.GetEntities(x => !x.IsDeleted).Select(x => new
                        {
                            x.Id,
                            ListItemText = x.Code + " - " + x.Description
                        }).ToDictionary(x => x.Id, x => x.ListItemText);
                    }
                }

                return _declarationComboItems;
            }
        }

        /// <summary>
        /// The list is cached until UpdateMeasureUnits sets the field back to null. The int casts
        /// let IsNullOrZero treat an unset id of 0 the same way as null.
        /// </summary>
        public Dictionary<int, string> MeasureUnitComboItems
        {
            get
            {
                if (_measureUnitComboItems == null)
                {
                    using (var measureUnitModel = new MeasureUnitModel())
                    {
                        // Without both a main and an alternative unit every unit is listed. With
                        // both, the list holds only those two.
                        if (((int?)Model.Entity.MainMeasureUnitId).IsNullOrZero() || ((int?)Model.Entity.AlternativeMeasureUnitId).IsNullOrZero())
                        {
                            // A unit with no Code gets empty text instead of null.
                            _measureUnitComboItems = measureUnitModel.GetEntities(x => !x.IsDeleted).Select(x => new
                            {
                                x.Id,
                                ListItemText = x.Code ?? ""
                            }).ToDictionary(x => x.Id, x => x.ListItemText);
                        }

                        // This condition is the exact opposite of the one above, so exactly one of
                        // the two branches fills the dictionary.
                        if (!((int?)Model.Entity.MainMeasureUnitId).IsNullOrZero() && !((int?)Model.Entity.AlternativeMeasureUnitId).IsNullOrZero())
                        {
                            _measureUnitComboItems = measureUnitModel.GetEntities(x => !x.IsDeleted && (x.Id == Model.Entity.MainMeasureUnitId || x.Id == Model.Entity.AlternativeMeasureUnitId)).Select(x => new
                            {
                                x.Id,
                                ListItemText = x.Code ?? ""
                            }).ToDictionary(x => x.Id, x => x.ListItemText);
                        }
                    }
                }

                return _measureUnitComboItems;
            }
        }

        /// <summary>
        /// The rule is the same as MeasureUnitComboItems, but the cache is separate.
        /// UpdateInvoiceMeasureUnits clears it, and the main and alternative unit setters call that
        /// method.
        /// </summary>
        public Dictionary<int, string> InvoiceMeasureUnitComboItems
        {
            get
            {
                if (_invoiceMeasureUnitComboItems == null)
                {
                    using (var measureUnitModel = new MeasureUnitModel())
                    {
                        if (((int?)Model.Entity.MainMeasureUnitId).IsNullOrZero() || ((int?)Model.Entity.AlternativeMeasureUnitId).IsNullOrZero())
                        {
                            _invoiceMeasureUnitComboItems = measureUnitModel.GetEntities(x => !x.IsDeleted).Select(x => new
                            {
                                x.Id,
                                ListItemText = x.Code ?? ""
                            }).ToDictionary(x => x.Id, x => x.ListItemText);
                        }
                        if (!((int?)Model.Entity.MainMeasureUnitId).IsNullOrZero() && !((int?)Model.Entity.AlternativeMeasureUnitId).IsNullOrZero())
                        {
                            _invoiceMeasureUnitComboItems = measureUnitModel.GetEntities(x => !x.IsDeleted && (x.Id == Model.Entity.MainMeasureUnitId || x.Id == Model.Entity.AlternativeMeasureUnitId)).Select(x => new
                            {
                                x.Id,
                                ListItemText = x.Code ?? ""
                            }).ToDictionary(x => x.Id, x => x.ListItemText);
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
                    using (var vatModel = new VatModel())
                    {
                        _vatComboItems = vatModel.GetEntities(x => !x.IsDeleted).Select(x => new
                        {
                            x.Id,
                            ListItemText = x.Code + " - " + x.Description
                        }).ToDictionary(x => x.Id, x => x.ListItemText);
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
                    using (var vatModel = new ConaiCodificationModel())
                    {
                        _conaiCodificationComboItems = vatModel.GetEntities(x => !x.IsDeleted).Select(x => 
                            new
                        {
                            x.Id,
                            ListItemText = x.Code + " - " + x.Description
                        }).ToDictionary(x => x.Id, x => x.ListItemText);
                    }

                }

                return _conaiCodificationComboItems;
            }
        }

        #endregion


        #region Properties

        /// <summary>
        /// The getter and setter both go to Model.PurchaseOrderRowId. The setter then rebuilds
        /// everything that depends on the source row.
        /// </summary>
        public int? PurchaseOrderRowId
        {
            get
            {
                return Model.PurchaseOrderRowId;
            }
            // Clearing the id with null or 0 still resets the production order selection, reloads
            // the pallets and refreshes the notifications. It skips the group, measure-unit and
            // system-status lookups. If the entity still holds a production order row, that row is
            // selected again.
            set
            {
                if (!value.IsNullOrZero())
                {
                    // The group is cleared first so that the group setter does not filter away the
                    // product the selected row brings in. The group is set again below from that
                    // product.
                    ProductGroupId = null;
                }

                // The production order selection is reset before the purchase row is applied. If
                // that row carries a production order row, it is selected again further down.
                ProductionOrderRowsSearchListViewModel.SetSelectedModel(0);
                Model.PurchaseOrderRowId = value;

                if (!(Model.PurchaseOrderRowId.IsNullOrZero()))
                {
                    // First() expects that setting a purchase order row has also set a product
                    // that exists.
                    ProductGroupId = DbContext.Products.First(x => x.Id == Model.Entity.ProductId).ProductGroupId;
                    // The invoice measure unit is announced first, and then UpdateMeasureUnits
                    // resets both unit lists for the newly loaded product.
                    Model.NotifyPropertyChanged("InvoiceMeasureUnitId");
                    UpdateMeasureUnits();
                    // This uses the static check with DbContext, while the ProductId and
                    // LinkedProductTransactionRowId setters read Model.IsToolOrStereo.
                    this.IsSystemStatusVisible = ERP.Core.Models.ProductModel.IsToolOrStereo(Model.Entity.ProductId, DbContext);
                }

                // The entity's production order row is read after the purchase row is applied, so
                // a row brought in by the purchase row becomes the selection again.
                if (!(Model.Entity.ProductionOrderRowId.IsNullOrZero()))
                {
                    ProductionOrderRowsSearchListViewModel.SetSelectedModel(Model.Entity.ProductionOrderRowId ?? 0);
                }

                // Old-label pallets depend on the product and source, so they are reloaded here
                // whether or not a row was set.
                LoadPallets();

                NotifyPropertyChanged("QuantityFromBomRouting");
                // BOM-routing quantities become the default only when the product has one.
                // Otherwise QuantityPerPallet is used.
                ShouldUseQuantityFromBomRouting = QuantityFromBomRouting != 0;

                NotifyPropertyChanged("PurchaseOrderRowId");
                NotifyPropertyChanged("Ordered");
                NotifyPropertyChanged("Shipped");
                NotifyPropertyChanged("Stock");

                RefreshProductGroupsProductCategoriesViewModel();

                if (Model.Entity.CostCenterId == null)
                {
                    // The cost center is copied from the purchase order row only when none has
                    // been chosen yet. A chosen one is never overwritten.
                    Model.Entity.CostCenterId = DbContext.PurchaseOrderRows.Where(x => x.Id == PurchaseOrderRowId).Select(x => x.CostCenterId).FirstOrDefault();

                    if (Model.Entity.CostCenterId != null)
                    {
                        CostCentersSearchListViewModel.SetSelectedModel(Model.Entity.CostCenterId ?? 0);
                    }
                }

                NotifyPropertyChanged("ProductionOrderRowCustomerToString");
                // Price selection depends on whether a purchase order row is set, so the command
                // must check again.
                PriceSelectionCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// The getter and setter both go to Model.ProductionOrderRowId. The related-products
        /// command depends on this id, so the setter raises its CanExecuteChanged.
        /// </summary>
        public int? ProductionOrderRowId
        {
            get
            {
                return Model.ProductionOrderRowId;
            }
            set
            {
                // Selecting the same row again does nothing. This stops the group reset and pallet
                // reload from firing when the selection is set again to the same row.
                if (value.HasValue && value == Model.Entity.ProductionOrderRowId)
                {
                    return;
                }

                if (!value.IsNullOrZero())
                {
                    ProductGroupId = null;
                }

                Model.ProductionOrderRowId = value;

                // Unlike PurchaseOrderRowId, the measure units, pallets and BOM quantity refresh
                // only when a row is set. Clearing the row leaves them as they were.
                if (!(Model.ProductionOrderRowId.IsNullOrZero()))
                {
                    ProductGroupId = DbContext.Products.First(x => x.Id == Model.Entity.ProductId).ProductGroupId;
                    UpdateMeasureUnits();
                    LoadPallets();
                    NotifyPropertyChanged("QuantityFromBomRouting");
                    ShouldUseQuantityFromBomRouting = QuantityFromBomRouting != 0;
                }

                NotifyPropertyChanged("ProductionOrderRowId");

                RefreshProductGroupsProductCategoriesViewModel();
                // The related-products picker needs a production order row, so its enablement
                // changes along with this id.
                ProductionOrderRowRelatedProductsCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged("ProductionOrderRowCustomerToString");
            }
        }

        /// <summary>
        /// When a delivery is set, the group, measure units, pallets and BOM default are reloaded,
        /// and any production order row on the entity is selected. Clearing it only sends the
        /// notifications.
        /// </summary>
        public int? DeliveryId
        {
            get
            {
                return Model.DeliveryId;
            }
            set
            {
                if (!value.IsNullOrZero())
                {
                    ProductGroupId = null;
                }

                Model.DeliveryId = value;

                if (!(Model.DeliveryId.IsNullOrZero()))
                {
                    // This uses a separate short-lived context instead of DbContext for the
                    // product lookup.
                    using (var context = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        ProductGroupId = context.Products.First(x => x.Id == Model.Entity.ProductId).ProductGroupId;
                    }     
                    
                    UpdateMeasureUnits();
                    LoadPallets();
                    NotifyPropertyChanged("QuantityFromBomRouting");
                    // For example, when the product's BOM routing gives 50 per pallet this turns
                    // the flag on. When it gives 0, the flag turns off and QuantityPerPallet
                    // becomes the divisor.
                    ShouldUseQuantityFromBomRouting = QuantityFromBomRouting != 0;

                    if (!(Model.Entity.ProductionOrderRowId.IsNullOrZero()))
                    {
                        ProductionOrderRowsSearchListViewModel.SetSelectedModel(Model.Entity.ProductionOrderRowId ?? 0);
                    }
                }

                NotifyPropertyChanged("Ordered");
                NotifyPropertyChanged("Shipped");
                NotifyPropertyChanged("Stock");
                NotifyPropertyChanged("DeliveryId");
                // The ShouldUseQuantityFromBomRouting setter already notifies when a delivery is
                // set. This extra notification also covers clearing the delivery.
                NotifyPropertyChanged("ShouldUseQuantityFromBomRouting");

                RefreshProductGroupsProductCategoriesViewModel();

                NotifyPropertyChanged("ProductionOrderRowCustomerToString");
            }
        }

        /// <summary>
        /// The getter and setter both go to Model.ProductId. The picker writes here through its
        /// delegate, with null already turned into 0.
        /// </summary>
        public int ProductId
        {
            get
            {
                return Model.ProductId;
            }
            set
            {
                // Measure units and pallets reload only when the product actually changes. The
                // notifications below always run.
                if (Model.ProductId != value)
                {
                    Model.ProductId = value;

                    if (!(((int?)Model.ProductId).IsNullOrZero()))
                    {
                        UpdateMeasureUnits();
                        // Clearing the product skips this, so IsSystemStatusVisible keeps its last
                        // value.
                        IsSystemStatusVisible = Model.IsToolOrStereo;
                    }

                    // Pallets also reload when the product is cleared, which empties the old-label
                    // list.
                    LoadPallets();

                    NotifyPropertyChanged("ProductId");
                }

                Model.NotifyPropertyChanged("InvoiceMeasureUnitId");
                NotifyPropertyChanged("ShouldUseQuantityFromBomRouting");

                NotifyPropertyChanged("Ordered");
                NotifyPropertyChanged("Shipped");
                NotifyPropertyChanged("Stock");

                RefreshProductGroupsProductCategoriesViewModel();

                // Price selection needs a product, so its enablement depends on this id.
                PriceSelectionCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Applying a linked row can bring in a product and source ids on the model. The
        /// notifications below make bound views read ProductId, PurchaseOrderRowId,
        /// ProductionOrderRowId and IsSystemStatusVisible again.
        /// </summary>
        public int? LinkedProductTransactionRowId
        {
            get
            {
                return Model.LinkedProductTransactionRowId;
            }
            set
            {
                if (!value.IsNullOrZero())
                {
                    ProductGroupId = null;
                }

                Model.LinkedProductTransactionRowId = value;

                if (!Model.LinkedProductTransactionRowId.IsNullOrZero())
                {
                    ProductGroupId = DbContext.Products.First(x => x.Id == Model.Entity.ProductId).ProductGroupId;
                    UpdateMeasureUnits();
                    IsSystemStatusVisible = Model.IsToolOrStereo;
                }
                NotifyPropertyChanged("LinkedProductTransactionRowId");
                NotifyPropertyChanged("ProductId");
                NotifyPropertyChanged("PurchaseOrderRowId");
                NotifyPropertyChanged("ProductionOrderRowId");
                NotifyPropertyChanged("IsSystemStatusVisible");
                // The packing list is rebuilt even when the linked row is cleared.
                // GeneratePackingList returns at once when the product is not UDC-handled.
                GeneratePackingList();

                RefreshProductGroupsProductCategoriesViewModel();
            }
        }

        /// <summary>
        /// Unlike ProductId, this setter does not check for a change and does not touch the linked
        /// group.
        /// </summary>
        public int? LinkedProductId
        {
            get
            {
                return Model.LinkedProductId;
            }
            set
            {
                Model.LinkedProductId = value;
                NotifyPropertyChanged("LinkedProductId");
                NotifyPropertyChanged("Ordered");
                NotifyPropertyChanged("Shipped");
                NotifyPropertyChanged("Stock");
            }
        }

        /// <summary>
        /// Only the invoice unit list is reset here. MeasureUnitComboItems keeps its cached entries
        /// until UpdateMeasureUnits runs.
        /// </summary>
        public int MainMeasureUnitId
        {
            get
            {
                return Model.MainMeasureUnitId;
            }
            set
            {
                Model.MainMeasureUnitId = value;
                UpdateInvoiceMeasureUnits();

                NotifyPropertyChanged("MainMeasureUnitId");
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

                NotifyPropertyChanged("AlternativeMeasureUnitId");
            }
        }

        /// <summary>
        /// The value is read from the application settings once and then returned from the cache.
        /// </summary>
        public bool CanAlterProductData
        {
            get
            {
                if (!this._canAlterProductData.HasValue)
                {
                    this._canAlterProductData = new bool?(ERP.Domain.Components.AppSettings.GetValue<bool>("DepositInformations.CanAlterProductDataInPurchaseOrdersAndProductTransactions"));
                }
                return this._canAlterProductData.Value;
            }
        }

        /// <summary>
        /// A database query runs on every read. With no production order row, or no customer on its
        /// order, the result is an empty string. Otherwise it is the customer's Code and Name1
        /// joined by " - ".
        /// </summary>
        public string ProductionOrderRowCustomerToString
        {
            get
            {
                if (Model.Entity.ProductionOrderRowId.IsNullOrZero())
                {
                    return string.Empty;
                }
                Customer customer = DbContext.ProductionOrderRows
                    .Where(x => x.Id == Model.Entity.ProductionOrderRowId)
                    .Select(x => x.Order.Customer)
                    .FirstOrDefault();
                if (customer == null)
                {
                    return string.Empty;
                }
                return customer.Code + " - " + customer.Name1;
            }
        }

        public Currency SystemCurrency
        {
            get
            {
                if (_systemCurrency == null)
                {
                    _systemCurrency = CurrencyModel.DefaultCurrency;
                }
                return _systemCurrency;
            }
        }

        public bool IsSystemStatusVisible
        {
            get
            {
                return this._isSystemStatusVisible;
            }
            set
            {
                _isSystemStatusVisible = value;
                NotifyPropertyChanged("IsSystemStatusVisible");
            }
        }

        /// <summary>
        /// For example, new-label pallets of 100 + 100 + 100 and old-label pallets of 40 + 40 give
        /// 380. Pallets flagged IsDeleted are left out of both sums.
        /// </summary>
        public decimal TotalPalletQuantity
        {
            get
            {
                return NewLabelsTotalPalletQuantity + OldLabelsTotalPalletQuantity;
            }
        }

        /// <summary>
        /// This is an exact decimal comparison, so 380.0 against 379.99 is not aligned.
        /// </summary>
        public bool IsTotalQuantityAligned
        {
            get
            {
                return Model.Entity.MainQuantity == TotalPalletQuantity;
            }
        }

        #region DeliveryNote

        /// <summary>
        /// The setter calls an async void method. When opening needs a maximise, the backing field
        /// changes only after the delay, so a read right after setting true can still return false.
        /// </summary>
        public bool IsPalletSectionOpen
        {
            get => _isPalletSectionOpen;
            set => OpenPalletSection(value);
        }

        /// <summary>
        /// Closing, or opening an already maximised window, skips the maximise and the delay, so
        /// the flag changes at once.
        /// </summary>
        public async void OpenPalletSection(bool value)
        {
            // The window is maximised before the pallet section opens, and the short delay gives
            // the layout time to settle before the section is shown.
            if (value && Window.WindowState != WindowState.Maximized)
            {
                Window.SizeToContent = SizeToContent.Manual;
                Window.WindowState = WindowState.Maximized;
                await Task.Delay(150);
            }

            _isPalletSectionOpen = value;
            Window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            NotifyPropertyChanged(nameof(IsPalletSectionOpen));
        }

        /// <summary>
        /// SelectedPalletSection is derived from this flag, so both properties are announced.
        /// </summary>
        public bool IsOldLabelsPalletSectionOpen
        {
            get => _isOldLabelsPalletSectionOpen;
            set
            {
                _isOldLabelsPalletSectionOpen = value;
                NotifyPropertyChanged(nameof(IsOldLabelsPalletSectionOpen));
                NotifyPropertyChanged(nameof(SelectedPalletSection));
            }
        }

        /// <summary>
        /// The view binds to this property to show one of the two pallet lists. Its value is an
        /// object because the two list view models have different types.
        /// </summary>
        public object SelectedPalletSection
        {
            get
            {
                if (IsOldLabelsPalletSectionOpen)
                {
                    return OldLabelsInnerEditableListViewModel;
                }

                return NewLabelsInnerEditableListViewModel;
            }
        }

        /// <summary>
        /// Any() counts every entry in ProductTransactionRowPallets, including entries flagged
        /// IsDeleted.
        /// </summary>
        public bool AreThereRelatedPallets
        {
            get
            {
                var areThereRelatedPallets = Model.Entity.ProductTransactionRowPallets.Any();
                // This getter also locks the group and product pickers while pallets exist.
                // Reading it has that side effect.
                ProductGroupsProductCategoriesViewModel.IsProductGroupEnabled = !areThereRelatedPallets;
                ProductGroupsProductCategoriesViewModel.IsProductEnabled = !areThereRelatedPallets;
                return areThereRelatedPallets;
            }
        }

        #endregion
        #region Source Properties

        /// <summary>
        /// A purchase order row takes precedence over a delivery. With a purchase row, the result
        /// is that row's MainQuantity. With a delivery, it is the quantity of the delivery's sales
        /// order row. Without a product, or with neither source, the result is null. First()
        /// requires the referenced row to exist.
        /// </summary>
        public decimal? Ordered
        {
            get
            {
                if (((int?)Model.Entity.ProductId).IsNullOrZero())
                {
                    return null;
                }

                if (!(Model.Entity.PurchaseOrderRowId.IsNullOrZero()))
                {
                    return DbContext.PurchaseOrderRows.Where(prtModel => prtModel.Id == Model.Entity.PurchaseOrderRowId).Select(prtModel => prtModel.MainQuantity).First();
                }

                if (!(Model.Entity.DeliveryId.IsNullOrZero()))
                {
                    var deliveryTransaction = DbContext.Deliveries.Where(deliveyModel => deliveyModel.Id == Model.Entity.DeliveryId).Include(deliveryModel => deliveryModel.SalesOrderRow).First();

                    if (!(deliveryTransaction.SalesOrderRowId.IsNullOrZero()))
                    {
                        return deliveryTransaction.SalesOrderRow.Quantity;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// The result is null without a product, or when neither source applies. For example, a
        /// purchase order row with 120 inbound and 20 outbound gives 100.
        /// </summary>
        public decimal? Shipped
        {
            get
            {
                if (((int?)Model.Entity.ProductId).IsNullOrZero())
                {
                    return null;
                }

                if (!(Model.Entity.PurchaseOrderRowId.IsNullOrZero()))
                {
                    // On a purchase order row, shipped is inbound minus outbound. The inbound sum
                    // is limited to this product, but the outbound sum is not. DefaultIfEmpty(0)
                    // lets an empty set sum to 0.
                    decimal inbound = DbContext.ProductTransactionRows.Where(prtrModel => !prtrModel.IsDeleted && (prtrModel.PurchaseOrderRowId == Model.Entity.PurchaseOrderRowId) && prtrModel.ProductId == Model.Entity.ProductId && prtrModel.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId).Select(prtrModel => prtrModel.MainQuantity).DefaultIfEmpty(0).Sum();
                    decimal outbound = DbContext.ProductTransactionRows.Where(prtrModel => !prtrModel.IsDeleted && (prtrModel.PurchaseOrderRowId == Model.Entity.PurchaseOrderRowId) && prtrModel.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId).Select(prtrModel => prtrModel.MainQuantity).DefaultIfEmpty(0).Sum();
                    return inbound - outbound;
                }

                if (!(Model.Entity.DeliveryId.IsNullOrZero()))
                {
                    var delivery = DbContext.Deliveries.Where(deliveyModel => deliveyModel.Id == Model.Entity.DeliveryId).Include(deliveryModel => deliveryModel.SalesOrderRow).First();

                    if (!(delivery.SalesOrderRowId.IsNullOrZero()))
                    {
                        // Both sums cover every delivery of the same sales order row, not only
                        // this delivery, and both are limited to this product. For example, 90
                        // shipped out and 10 returned gives 80.
                        decimal outbound = DbContext.ProductTransactionRows.Where(prtrModel => !prtrModel.IsDeleted && prtrModel.DeliveryId != null && prtrModel.Delivery.SalesOrderRowId != null && prtrModel.Delivery.SalesOrderRowId == delivery.SalesOrderRowId && prtrModel.ProductId == Model.Entity.ProductId && prtrModel.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId).Select(prtrModel => prtrModel.MainQuantity).DefaultIfEmpty(0).Sum();
                        decimal inbound = DbContext.ProductTransactionRows.Where(prtrModel => !prtrModel.IsDeleted && prtrModel.DeliveryId != null && prtrModel.Delivery.SalesOrderRowId != null && prtrModel.Delivery.SalesOrderRowId == delivery.SalesOrderRowId && prtrModel.ProductId == Model.Entity.ProductId && prtrModel.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId).Select(prtrModel => prtrModel.MainQuantity).DefaultIfEmpty(0).Sum();
                        // On a delivery it is the other way round: outbound minus inbound over
                        // every delivery of the same sales order row.
                        return outbound - inbound;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// The stock is taken at the header's IssueDate, or its DocumentDate when there is no issue
        /// date. It covers the header's deposit and this row's product, linked product, production
        /// order row and delivery. A query runs on every read.
        /// </summary>
        public decimal? Stock
        {
            get
            {
                // A subcontractor-work deposit, or a transaction type with no management id,
                // changes which stock is counted.
                var isSubcontractorWorkType = Model.InboundProductTransactionModel.Deposit.DepositTypeId == DepositModel.SubcontractorWorkDepositTypesId;
                return ProductTransactionHelpers.GetProductCurrentStock(Model.Entity.ProductId, Model.InboundProductTransactionModel.Entity.IssueDate.GetValueOrDefault(Model.InboundProductTransactionModel.Entity.DocumentDate), DbContext, null, Model.InboundProductTransactionModel.Entity.DepositId, Model.Entity.LinkedProductId, Model.Entity.ProductionOrderRowId, Model.Entity.DeliveryId, isSubcontractorWorkType || Model.InboundProductTransactionModel.TransactionTypeModel.IsIsManagementIdNotManaged, !Model.InboundProductTransactionModel.TransactionTypeModel.IsIsManagementIdNotManaged, true, false);
            }
        }

        #endregion

        #region Pallet Properties

        public DelegateCommand AddPalletCommand
        {
            get
            {
                if (_addPalletCommand == null)
                {
                    _addPalletCommand = new DelegateCommand(param => AddPallet());
                }
                return _addPalletCommand;
            }
        }

        /// <summary>
        /// This adds one pallet that takes the part of NewLabelsMainQuantity not yet covered by
        /// new-label pallets. The plain AddPalletCommand adds a pallet with quantity 0.
        /// </summary>
        public DelegateCommand AddPalletWithRestCommand
        {
            get
            {
                if (_addPalletWithRestCommand == null)
                {
                    _addPalletWithRestCommand = new DelegateCommand(param => AddPallet(true));
                }
                return _addPalletWithRestCommand;
            }
        }

        /// <summary>
        /// A parameter that is not a pallet return model becomes null, which disables the command
        /// and would make RemovePallet fail.
        /// </summary>
        public DelegateCommand RemovePalletCommand
        {
            get
            {
                if (_removePalletCommand == null)
                {
                    _removePalletCommand = new DelegateCommand(param => RemovePallet(param as DynaInboundProductTransactionRowPalletReturnModel), param => CanRemovePallet(param as DynaInboundProductTransactionRowPalletReturnModel));
                }
                return _removePalletCommand;
            }
        }

        /// <summary>
        /// The command is enabled while the new-label quantity and the new-label pallet total
        /// differ. Its CanExecute also announces the alignment properties.
        /// </summary>
        public DelegateCommand CopyPalletQuantityCommand
        {
            get
            {
                if (_copyPalletQuantityCommand == null)
                {
                    _copyPalletQuantityCommand = new DelegateCommand(param => CopyPalletQuantity(), param => CanCopyPalletQuantity());
                }
                return _copyPalletQuantityCommand;
            }
        }

        /// <summary>
        /// This list holds the row's pallets that are not yet tied to an inbound row or are tied to
        /// this row. GeneratePackingList disposes it and sets the field to null, so the next read
        /// builds a fresh one from the regenerated pallets. Quantity edits in the list call back
        /// into PalletQuantityChanged.
        /// </summary>
        public DynaInboundProductTransactionRowPalletsNewLabelInnerEditableListViewModel NewLabelsInnerEditableListViewModel
        {
            get
            {
                if (_newLabelsInnerEditableListViewModel == null)
                {
                    _newLabelsInnerEditableListViewModel = new DynaInboundProductTransactionRowPalletsNewLabelInnerEditableListViewModel(Model.Entity.ProductTransactionRowPallets, DbContext,
                        x => x.Pallet.InboundProductTransactionRowId == null || x.Pallet.InboundProductTransactionRowId == Model.Entity.Id,
                        Model,
                        PalletQuantityChanged);
                }
                return _newLabelsInnerEditableListViewModel;
            }
        }

        /// <summary>
        /// When a packing list is made, this setter also rewrites the row's UdcNumber and
        /// MainQuantity through GeneratePackingList. It does not touch them when the product is not
        /// UDC-handled.
        /// </summary>
        public decimal NewLabelsMainQuantity
        {
            get
            {
                return _newLabelsMainQuantity;
            }
            set
            {
                _newLabelsMainQuantity = value;
                if (!(ShouldUseQuantityFromBomRouting ? (((int?)QuantityFromBomRouting).IsNullOrZero()) : QuantityPerPallet.IsNullOrZero()) && !(((decimal?)NewLabelsMainQuantity).IsNullOrZero()))
                {
                    // Round up so a partial pallet still gets its own label: 250 units at 100 per
                    // pallet gives Ceiling(2.5) = 3 labels. The guard skips this when the active
                    // per-pallet quantity or the main quantity is zero, so no division by zero can
                    // happen.
                    _newLabelsUdcNumber = (int) (Math.Ceiling(NewLabelsMainQuantity / (ShouldUseQuantityFromBomRouting ? QuantityFromBomRouting : QuantityPerPallet.Value)));
                    NotifyPropertyChanged(nameof(NewLabelsUdcNumber));
                }
                GeneratePackingList();
                NotifyPropertyChanged(nameof(NewLabelsMainQuantity));
            }
        }

        /// <summary>
        /// Setting 0, or leaving the active per-pallet quantity unset, keeps the typed count and
        /// does not change the quantity. The packing list is still rebuilt.
        /// </summary>
        public int NewLabelsUdcNumber
        {
            get
            {
                return _newLabelsUdcNumber;
            }
            set
            {
                _newLabelsUdcNumber = value;
                if (!(ShouldUseQuantityFromBomRouting ? (((int?)QuantityFromBomRouting).IsNullOrZero()) : (QuantityPerPallet.IsNullOrZero()))  && !(((int?)NewLabelsUdcNumber).IsNullOrZero()))
                {
                    // This is the reverse of the NewLabelsMainQuantity setter: 3 labels at 100 per
                    // pallet set the quantity to 300. It writes the backing field directly, so
                    // this setter and the other one do not call each other in a loop.
                    _newLabelsMainQuantity = (decimal)(_newLabelsUdcNumber * (ShouldUseQuantityFromBomRouting ? QuantityFromBomRouting : QuantityPerPallet.Value));
                    NotifyPropertyChanged(nameof(NewLabelsMainQuantity));
                }
                GeneratePackingList();
                NotifyPropertyChanged(nameof(NewLabelsUdcNumber));
            }
        }

        public bool ShouldUseQuantityFromBomRouting
        {
            get { return _shouldUseQuantityFromBomRouting; }
            set
            {
                // QuantityFromBomRouting is worked out again from the database on each read in
                // this setter.
                _shouldUseQuantityFromBomRouting = value;
                if (_shouldUseQuantityFromBomRouting)
                {
                    if (!((int?)QuantityFromBomRouting).IsNullOrZero() && !((decimal?)NewLabelsMainQuantity).IsNullOrZero())
                    {
                        // This only runs when the flag turns on, so the per-pallet divisor here is
                        // always QuantityFromBomRouting. Turning the flag off leaves the label
                        // count and packing list as they are.
                        _newLabelsUdcNumber = (int)(Math.Ceiling(NewLabelsMainQuantity / (ShouldUseQuantityFromBomRouting ? QuantityFromBomRouting : QuantityPerPallet.Value)));
                        NotifyPropertyChanged(nameof(NewLabelsUdcNumber));
                    }
                    // When the flag turns on, the packing list is rebuilt even if the routing
                    // quantity or main quantity is 0, which keeps the typed label count.
                    GeneratePackingList();
                }
                NotifyPropertyChanged(nameof(ShouldUseQuantityFromBomRouting)); 
            }
        }

        public int? QuantityPerPallet
        {
            get
            {
                return _quantityPerPallet;
            }
            set
            {
                // Setting null or 0 leaves the label count as it was.
                _quantityPerPallet = value;
                if (!value.IsNullOrZero())
                {
                    // This has no zero guard on the main quantity: a zero quantity gives zero
                    // labels, and 250 at 100 per pallet gives 3. The field is set without
                    // notifying, and line 1176 then raises the notification every time.
                    var udcNumber = (int)(Math.Ceiling(NewLabelsMainQuantity / value.Value));
                    if (_newLabelsUdcNumber != udcNumber)
                    {
                        _newLabelsUdcNumber = udcNumber;
                    }
                }

                // The packing list is rebuilt only when the row already has a main quantity. It
                // uses the model's quantity here, not NewLabelsMainQuantity.
                if (!(((decimal?)Model.MainQuantity).IsNullOrZero()))
                {
                    GeneratePackingList();
                }

                NotifyPropertyChanged(nameof(QuantityPerPallet));
                NotifyPropertyChanged(nameof(NewLabelsUdcNumber));
            }
        }
             
        /// <summary>
        /// The value is worked out on every read, with up to three database queries. It is 0 when
        /// there is no product or when the setting is off. Otherwise the component's own routing
        /// quantity wins. After that comes the last routing, by Sequence, of the bom that holds the
        /// component. For example, routings at sequence 10 with 50 and at sequence 20 with 80 give
        /// 80.
        /// </summary>
        public int QuantityFromBomRouting
        {
            get
            {
                if (((int?)Model.Entity.ProductId).IsNullOrZero())
                {
                    return 0;
                }

                if (!ERP.Domain.Components.AppSettings.GetValue<bool>("DepositInformations.ShouldTransformationUseBomPalletQuantity"))
                {
                    return 0;
                }

                //se il prodotto è un componente usa la quantità pallet del ciclo di calcolo componente

                var product = DbContext.BomComponents.Where(x => x.ProductId == Model.Entity.ProductId && !x.IsDeleted).Select(x => x.BomRouting).FirstOrDefault();

                // The first matching component row is taken with no ordering, and its routing's
                // QuantityPerPallet is used when set and non-zero.
                if (product != null && !product.QuantityPerPallet.IsNullOrZero())
                {
                    return product.QuantityPerPallet.Value;
                }

                // BomId comes either straight from the row or from its alternative cycle.
                // FirstOrDefault gives 0 when no component row exists, and the IsNullOrZero check
                // below catches that.
                int bomId = DbContext.BomComponents.Where(x => x.ProductId == Model.Entity.ProductId && !x.IsDeleted).Select(x => x.BomId ?? x.BomAlternativeCycle.BomId).FirstOrDefault();
                if (!((int?)bomId).IsNullOrZero())
                {
                    // This collects every non-deleted component of the same bom that has a
                    // routing, and the result is then ordered in memory.
                    var product1 = DbContext.BomComponents.Where(x => x.BomRoutingId != null && x.BomId == bomId && !x.IsDeleted).Select(x => x.BomRouting).ToList();
                    if (product1.Any())
                    {
                        // The last routing by Sequence decides the quantity. A null
                        // QuantityPerPallet there gives 0, which callers treat as "not set".
                        return product1.OrderBy(x => x.Sequence).LastOrDefault().QuantityPerPallet ?? 0;
                    }
                }

                return 0;
            }
            // This setter is empty on purpose. The value is always computed, and any set, such as
            // one from a binding, is ignored.
            set { }
        }

        /// <summary>
        /// This compares the typed new-label quantity with the sum of the non-deleted new-label
        /// pallets. CopyPalletQuantity is enabled only while they differ.
        /// </summary>
        public bool IsNewLabelsTotalQuantityAligned
        {
            get
            {
                return NewLabelsMainQuantity == NewLabelsTotalPalletQuantity;
            }
        }

        /// <summary>
        /// This uses the same pallet filter as the new-label list, plus !IsDeleted. It runs in
        /// memory over the entity's collection, so an empty set sums to 0. The setter does nothing.
        /// </summary>
        public decimal NewLabelsTotalPalletQuantity
        {
            get
            {
                return Model.Entity.ProductTransactionRowPallets.Where(x => ((x.Pallet.InboundProductTransactionRowId == null || x.Pallet.InboundProductTransactionRowId == Model.Entity.Id) && !x.IsDeleted)).Sum(x => x.Quantity);
            }
            set { }
        }

        /// <summary>
        /// This filter is the opposite of the new-label one: pallets tied to another inbound row.
        /// Selection changes in the list call back into PalletSelectionChanged.
        /// </summary>
        public DynaInboundProductTransactionRowPalletsOldLabelInnerEditableListViewModel OldLabelsInnerEditableListViewModel
        {
            get
            {
                if (_oldLabelsInnerEditableListViewModel == null)
                {
                    _oldLabelsInnerEditableListViewModel = new DynaInboundProductTransactionRowPalletsOldLabelInnerEditableListViewModel(Model.Entity.ProductTransactionRowPallets, DbContext,
                        x => x.Pallet.InboundProductTransactionRowId != null && x.Pallet.InboundProductTransactionRowId != Model.Entity.Id,
                        Model,
                        PalletSelectionChanged);
                }
                return _oldLabelsInnerEditableListViewModel;
            }
        }

        public decimal OldLabelsTotalPalletQuantity
        {
            get
            {
                return Model.Entity.ProductTransactionRowPallets.Where(x => (x.Pallet.InboundProductTransactionRowId != null && x.Pallet.InboundProductTransactionRowId != Model.Entity.Id && !x.IsDeleted)).Sum(x => x.Quantity);
            }
            set { }
        }

        /// <summary>
        /// This counts the old-label pallets that are not deleted, and GeneratePackingList and
        /// PalletSelectionChanged use it as the old part of UdcNumber.
        /// </summary>
        public int OldLabelsTotalPalletUdcNumber
        {
            get
            {
                return Model.Entity.ProductTransactionRowPallets.Count(x => (x.Pallet.InboundProductTransactionRowId != null && x.Pallet.InboundProductTransactionRowId != Model.Entity.Id && !x.IsDeleted));
            }
            set { }
        }

        #endregion

        /// <summary>
        /// This is the parent list the dialog was opened from. SaveAsync reloads that list's rows
        /// through the list's own DbContext.
        /// </summary>
        public DynaInboundProductTransactionRowsInnerEditableListViewModel SourceInnerEditableListViewModel 
        { 
            get; 
            set; 
        } 

        #endregion

        #region Constructors

        /// <summary>
        /// The header is loaded through this view model's DbContext together with its rows. First
        /// throws when no transaction matches ProductTransactionId.
        /// </summary>
        public DynaInboundProductTransactionRowReturnAddViewModel(DynaInboundProductTransactionRowsInnerEditableListViewModel innerEditableListViewModel, DynaInboundProductTransactionRowReturnModel model)
            : base(model)
        {
            SourceInnerEditableListViewModel = innerEditableListViewModel;
            // The header and its rows are loaded before InitializeProperties, and the lookups read
            // the header's customer, supplier and deposit.
            Model.Entity.ProductTransaction = DbContext.ProductTransactions.Include("ProductTransactionRows").First(x => x.Id == Model.Entity.ProductTransactionId);
            Model.InitializeProperties();
        }

        #endregion

        #region Validation

        /// <summary>
        /// Whether pallets exist can change without a notification, so the related-products command
        /// checks its state again on every validation tick.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            ProductionOrderRowRelatedProductsCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        #endregion

        #region Supporting Methods

        #region Prices

        /// <summary>
        /// A product is also needed, because the price list is looked up for the row's product.
        /// </summary>
        public bool CanOpenPriceSelection()
        {
            // Price selection is offered only without a purchase order row, since that row already
            // carries the price.
            return Model.Entity.PurchaseOrderRowId.IsNullOrZero() && !((int?)Model.Entity.ProductId).IsNullOrZero();
        }
               
        /// <summary>
        /// The dialog works on Model.Entity with the model's price decimal count. The callback
        /// given to OpenWindowDialog copies the picked Price into Model.ValuePerUnit.
        /// </summary>
        public void OpenPriceSelection()
        {
            var priceSelectionViewModel = new DynaInboundProductTransactionRowPriceSelectionViewModel(Model.Entity, Model.ParsedPriceDecimalsNumber);
            var priceSelection = new Child(new DynaInboundProductTransactionRowPriceSelection() { DataContext = priceSelectionViewModel })
            {
                SizeToContent = SizeToContent.WidthAndHeight
            };
            WindowsManager.OpenWindowDialog(priceSelection, Window, "Orders.PriceSelection.Title.Label", () =>          
            {
                Model.ValuePerUnit = priceSelectionViewModel.Price;
            });
        }

        #endregion

        #region Related Products

        /// <summary>
        /// Reading AreThereRelatedPallets here also enables or disables the group and product
        /// pickers as a side effect.
        /// </summary>
        public bool CanOpenProductionOrderRowRelatedProducts()
        {
            // Picking a related product is blocked once pallets exist, because the pallets are
            // tied to the current product.
            return !Model.Entity.ProductionOrderRowId.IsNullOrZero() && !AreThereRelatedPallets;
        }

        /// <summary>
        /// The picker is tied to the row's production order row and shares this DbContext. Its
        /// content control uses this view model as its DataContext, and the selection is read from
        /// the picker's own view model in the close callback.
        /// </summary>
        public void OpenProductionOrderRowRelatedProducts()
        {
            var advancedSearch = new ProductionOrderRowProductsPicker(Model.Entity.ProductionOrderRowId.GetValueOrDefault(), this.DbContext);
            var pickerChild = new Child(advancedSearch);
            pickerChild.contentControl.DataContext = this;
            pickerChild.ShowMaxRestoreButton = false;
            pickerChild.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            pickerChild.WindowState = WindowState.Normal;

            WindowsManager.OpenWindowDialog(pickerChild, Window, "Entities.ProductionOrderRowProductsPicker.Title.Label", () =>
            {
                var selectedProduct = (advancedSearch.DataContext as ProductionOrderRowProductsPickerViewModel).SelectedModel;

                if (selectedProduct != null)
                {
                    // The group and category are cleared before the product is set, so the group
                    // setter cannot drop the picked product. The group is then restored from that
                    // product.
                    ProductGroupId = null;
                    Model.Entity.ProductCategoryId = null;
                    // This goes through the ProductId property rather than the entity, so the
                    // measure units, pallets and notifications follow the new product.
                    this.ProductId = selectedProduct.Entity.Id;

                    ProductGroupId = DbContext.Products.First(x => x.Id == Model.Entity.ProductId).ProductGroupId;

                    RefreshProductGroupsProductCategoriesViewModel();
                }
            });
        }

        #endregion

        #region Labels

        public void ChangePalletOpenSection(object param)
        {
            IsOldLabelsPalletSectionOpen = !IsOldLabelsPalletSectionOpen;
        }

        #region New

        /// <summary>
        /// With loadRest, for example, a main quantity of 300 and pallets totalling 250 give a new
        /// pallet of 50. When the pallets already exceed the quantity, Math.Max gives 0. The label
        /// count goes up by one, but NewLabelsMainQuantity is not changed.
        /// </summary>
        public void AddPallet(bool loadRest = false)
        {
            var newLabelsRestToAssign = loadRest
                ? Math.Max(NewLabelsMainQuantity - NewLabelsTotalPalletQuantity, 0)
                : 0;

            var pallet = Model.AddPallet(newLabelsRestToAssign);
            // First() expects ModelsList to already hold a model for the pallet entity that
            // Model.AddPallet returned.
            NewLabelsInnerEditableListViewModel.ItemViewModels.Add(new DynaInboundProductTransactionRowPalletReturnNewLabelItemViewModel(NewLabelsInnerEditableListViewModel.ModelsList.First(x => x.Entity == pallet), NewLabelsInnerEditableListViewModel.Window, NewLabelsInnerEditableListViewModel.DbContext, NewLabelsInnerEditableListViewModel));
            _newLabelsUdcNumber++;
            NotifyPropertyChanged("NewLabelsUdcNumber");
            NotifyPropertyChanged("NewLabelsTotalPalletQuantity");
            CopyPalletQuantityCommand.RaiseCanExecuteChanged();
            NewLabelsInnerEditableListViewModel.LoadPalletRecap();
        }

        /// <summary>
        /// A null argument gives false, which also covers a command parameter of the wrong type.
        /// </summary>
        public bool CanRemovePallet(DynaInboundProductTransactionRowPalletReturnModel rowPalletModel)
        {
            if (rowPalletModel == null)
            {
                return false;
            }
            // Pallets that have later movements cannot be removed.
            return !rowPalletModel.HasLaterMovements;
        }

        /// <summary>
        /// The item view model is removed from the new-label list before the model removes the
        /// pallet entity through that list's DbContext.
        /// </summary>
        public void RemovePallet(DynaInboundProductTransactionRowPalletReturnModel productTransactionRowPalletModel)
        {
            var quantity = productTransactionRowPalletModel.Entity.Quantity;
            NewLabelsInnerEditableListViewModel.ItemViewModels.Remove(NewLabelsInnerEditableListViewModel.ItemViewModels.First(x => x.Model.Entity == productTransactionRowPalletModel.Entity));
            Model.RemovePallet(productTransactionRowPalletModel.Entity, NewLabelsInnerEditableListViewModel.DbContext, true);
            // The label count follows the removed pallet, but the new-label quantity is left
            // alone, so the two can drift until the quantities are copied.
            _newLabelsUdcNumber--;
            NotifyPropertyChanged("NewLabelsUdcNumber");
            NotifyPropertyChanged("NewLabelsTotalPalletQuantity");
            CopyPalletQuantityCommand.RaiseCanExecuteChanged();
            NewLabelsInnerEditableListViewModel.LoadPalletRecap();
        }

        /// <summary>
        /// This rebuilds the new-label pallets from the quantity, the label count and the active
        /// per-pallet quantity. Without an active quantity, the per-pallet value passed is 0.
        /// </summary>
        public void GeneratePackingList()
        {
            // When the product is not handled by UDC, no packing list is made and the totals are
            // left unchanged.
            if (!Model.IsUdcHandled)
            {
                return;
            }

            // The new-label list is disposed and cleared so that the getter rebuilds it from the
            // regenerated pallets on next access. That is why NewLabelsInnerEditableListViewModel
            // is notified after Model.GeneratePackingList.
            if (_newLabelsInnerEditableListViewModel != null)
            {
                _newLabelsInnerEditableListViewModel.Dispose();
                _newLabelsInnerEditableListViewModel = null;
            }

            // For example, 300 with 3 labels at 100 per pallet asks the model for three pallets of
            // 100.
            Model.GeneratePackingList(NewLabelsMainQuantity, NewLabelsUdcNumber, ShouldUseQuantityFromBomRouting ? QuantityFromBomRouting : QuantityPerPallet ?? 0, DbContext);

            NotifyPropertyChanged("SelectedPalletSection");
            NotifyPropertyChanged("NewLabelsInnerEditableListViewModel");
            // The row totals combine the old-label pallets still selected with the new labels: 2
            // old pallets of 40 plus 3 new labels for 300 gives UdcNumber 5 and MainQuantity 380.
            Model.Entity.UdcNumber = OldLabelsTotalPalletUdcNumber + NewLabelsUdcNumber;
            Model.MainQuantity = OldLabelsTotalPalletQuantity + NewLabelsMainQuantity;
            // The new pallet totals and the alignment flags are announced, and the copy command
            // checks its state again.
            PalletQuantityChanged();
            NewLabelsInnerEditableListViewModel.LoadPalletRecap();
        }

        /// <summary>
        /// This is CanExecute, yet it raises three property notifications each time the command
        /// system asks.
        /// </summary>
        public bool CanCopyPalletQuantity()
        {
            NotifyPropertyChanged("IsNewLabelsTotalQuantityAligned");
            NotifyPropertyChanged("TotalPalletQuantity");
            NotifyPropertyChanged("IsTotalQuantityAligned");
            return !IsNewLabelsTotalQuantityAligned;
        }

        /// <summary>
        /// The copy writes the backing field, so no packing list is rebuilt. MainQuantity is then
        /// set to the old-label total plus the copied sum, and InvoiceQuantity is announced on the
        /// entity.
        /// </summary>
        public void CopyPalletQuantity()
        {
            // This sums only the pallets whose Pallet points back to this row, meaning the new
            // labels, and copies that sum into the backing field without regenerating the packing
            // list.
            _newLabelsMainQuantity = Model.Entity.ProductTransactionRowPallets.Where(x => (x.Pallet.InboundProductTransactionRow != null && x.Pallet.InboundProductTransactionRow.Id == Model.Entity.Id && !x.IsDeleted)).Sum(x => x.Quantity); ;
            Model.MainQuantity = OldLabelsTotalPalletQuantity + NewLabelsMainQuantity;
            NotifyPropertyChanged("NewLabelsMainQuantity");
            NotifyPropertyChanged("TotalPalletQuantity");
            NotifyPropertyChanged("IsTotalQuantityAligned");
            Model.Entity.NotifyPropertyChanged("InvoiceQuantity");
            CopyPalletQuantityCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// When isReturn is false, the result is null whatever the counts. For example, (true, 2,
        /// 3) gives WithMixedLabels, (true, 2, 0) gives WithOldLabel and (true, 0, 3) gives
        /// NoLabel.
        /// </summary>
        public static ReturnType? GetSelectedReturnType(bool isReturn, int oldLabelsUdcNumber, int newLabelsUdcNumber)
        {
            if (!isReturn)
            {
                return null;
            }

            // With no old labels the result is NoLabel, even when there are new labels. Mixed is
            // chosen only when both counts are non-zero.
            var returnType = ReturnType.NoLabel;
            if (oldLabelsUdcNumber != 0)
            {
                returnType = ReturnType.WithOldLabel;
                if (newLabelsUdcNumber != 0)
                {
                    returnType = ReturnType.WithMixedLabels;
                }
            }
            return returnType;
        }

        #endregion

        #region OldLabels

        /// <summary>
        /// The old-label list is emptied and filled again with the return pallets the model reports
        /// as available for the current product and source.
        /// </summary>
        public void LoadPallets()
        {
            // When UDC handling is off, nothing is cleared and no old pallets are loaded.
            if (!ClearLoadedPallets())
            {
                return;
            }

            var loadedPallets = DynaInboundProductTransactionRowPalletReturnModel.GetAvailableReturnPallets(Model, DbContext);

            foreach (var loadedPallet in loadedPallets)
            {
                // Each available pallet is wrapped in a new row-pallet that starts with the
                // pallet's full quantity. Items are unchecked, so nothing counts toward the totals
                // until the user selects it.
                var palletRow = new ProductTransactionRowPallet
                {
                    Pallet = loadedPallet,
                    Quantity = loadedPallet.Quantity
                };

                var palletRowModel = new DynaInboundProductTransactionRowPalletReturnModel(palletRow);
                OldLabelsInnerEditableListViewModel.ItemViewModels.Add(new DynaInboundProductTransactionRowPalletOldLabelCollectionItemViewModel(palletRowModel, Window, DbContext, OldLabelsInnerEditableListViewModel));
            }

            // After the list is rebuilt, its recap and the select-all command are refreshed.
            OldLabelsInnerEditableListViewModel.LoadPalletRecap();
            OldLabelsInnerEditableListViewModel.SelectAllPalletsCommand.RaiseCanExecuteChanged();
        }

        #endregion

        #region Save

        /// <summary>
        /// This returns false when SaveChanges reports -1 and true otherwise. After a successful
        /// save it may show the bom recap and the sales-order prompt before reloading the parent
        /// list.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            // ReturnType must be set before Model.Save so that it is persisted together with the
            // row.
            Model.Entity.ReturnType = GetSelectedReturnType(Model.InboundProductTransactionModel.TransactionTypeModel.Entity.IsReturn, OldLabelsTotalPalletUdcNumber, NewLabelsUdcNumber);

            var addedTransactionRow = Model.Save(DbContext);
            var result = DbContext.SaveChanges();
            // A result of -1 is treated as a failed save. In that case the bom review and the
            // sales-order prompt are skipped.
            if (result == -1)
            {
                return false;
            }

            if (!Model.Entity.SystemStatusId.IsNullOrZero())
            {
                if (ERP.Core.Models.ProductModel.IsToolOrStereo(Model.ProductId))
                {
                    // The using block encloses the await, so the product model is disposed only
                    // after the recap window closes.
                    using (var productModel = new ERP.Core.Models.ProductModel(Model.ProductId, DbContext))
                    {
                        if (productModel.BomsRecapModels.Any())
                        {
                            // The bom recap for a product that is a tool or stereo is shown only
                            // when the row has a system status. Saving waits until the recap
                            // window is closed.
                            await _promptLinkedBoms(productModel);
                        }
                    }
                }
            }

            // Only a return tied to a production order row gets the prompt. The question is asked
            // even when no matching sales order row exists.
            if (Model.InboundProductTransactionModel.TransactionTypeModel.Entity.IsReturn && !Model.Entity.ProductionOrderRowId.IsNullOrZero())
            {
                var productionOrderRow = DbContext.ProductionOrderRows.FirstOrDefault(x => x.Id == Model.Entity.ProductionOrderRowId);
                // The sales order row is matched to the production order row by order id and row
                // number, and only a locked, non-deleted order counts. If none matches, a Yes
                // answer changes nothing.
                var salesOrderRow = DbContext.SalesOrderRows.FirstOrDefault(x => !x.IsDeleted && x.Order.IsLocked && x.Order.Id == productionOrderRow.ProductionOrderId && x.RowNumber == productionOrderRow.RowNumber);
                // When this view model has no window, the dialog falls back to the application's
                // main window. Cancelling counts as No.
                var dialogResult = await DialogManager.ShowMessageAsync(Window ?? Application.Current.MainWindow as MahApps.Metro.Controls.MetroWindow, ERP.Core.Properties.Resources.Views_MainWindow_Menu_Items_ReturnsManager_Text, App.Resources.GetByKey("Entities.InboundProductTransactionRow.Properties.ShouldReopenSalesOrderRow"), MessageDialogStyle.AffirmativeAndNegative, new MetroDialogSettings
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                    NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text"),
                    DialogResultOnCancel = MessageDialogResult.Negative,
                });
                if (dialogResult == MessageDialogResult.Affirmative)
                {
                    // The row is reopened and saved again only if it is currently closed.
                    if (salesOrderRow != null && salesOrderRow.IsClosed)
                    {
                        salesOrderRow.IsClosed = false;
                        DbContext.SaveChanges();
                    }
                }
            }

            // The parent list reloads its rows from its own context, so the newly saved row shows
            // up there.
            SourceInnerEditableListViewModel.DbContext.Entry(SourceInnerEditableListViewModel.InboundProductTransactionModel.Entity).Collection(x => x.ProductTransactionRows).Load();
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
            // True is returned after the first SaveChanges succeeds. The second SaveChanges, which
            // reopens the sales order row, does not affect the result.
            return true;
        }

        /// <summary>
        /// This opens the bom recap for the product and completes only when that window has closed.
        /// </summary>
        private async Task _promptLinkedBoms(ERP.Core.Models.ProductModel productModel)
        {
            // The semaphore starts at zero. The window's Closed handler releases it, which lets
            // the await at the end block until the user closes the recap.
            System.Threading.SemaphoreSlim signal = new System.Threading.SemaphoreSlim(0, 1);

            // The window is built and opened through the application dispatcher, so it is created
            // on the UI thread even when this method runs elsewhere.
            await Application.Current.Dispatcher.InvokeAsync(() =>
            {
                var productBomsRecap = new ProductBomsRecapView
                {
                    DataContext = new ProductBomsRecapViewModel(productModel.BomsRecapModels),
                };
                var productBomsRecapChild = new Child(productBomsRecap)
                {
                    ShowMaxRestoreButton = false,
                    WindowStartupLocation = WindowStartupLocation.CenterScreen,
                    WindowState = WindowState.Normal,
                };

                productBomsRecapChild.SetStaticDimensions(800, 800);

                // The handler is attached before the dialog opens so that the close cannot be
                // missed.
                productBomsRecapChild.Closed += (o, e) => { signal.Release(); };
                WindowsManager.OpenWindowDialog(productBomsRecapChild, Window, "Products.ProductBomsRecap.Title.Label");
            });

            await signal.WaitAsync();
        }

        #endregion

        #region Events

        /// <summary>
        /// The new-label list calls this when a pallet quantity changes. Announcing
        /// AreThereRelatedPallets makes bound views read it again, and that read locks or unlocks
        /// the group and product pickers.
        /// </summary>
        public void PalletQuantityChanged()
        {
            NotifyPropertyChanged("OldLabelsTotalPalletQuantity");
            NotifyPropertyChanged("NewLabelsTotalPalletQuantity");
            NotifyPropertyChanged("AreThereRelatedPallets");
            NotifyPropertyChanged("TotalPalletQuantity");
            NotifyPropertyChanged("IsTotalQuantityAligned");
            CopyPalletQuantityCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// This drops the cached unit list, announces the unit ids, then resets the invoice list.
        /// Reading NewLabelsInnerEditableListViewModel here creates that list if it does not exist
        /// yet.
        /// </summary>
        public void UpdateMeasureUnits()
        {
            _measureUnitComboItems = null;
            NotifyPropertyChanged(nameof(MeasureUnitComboItems));
            NotifyPropertyChanged(nameof(MainMeasureUnitId));
            NotifyPropertyChanged(nameof(AlternativeMeasureUnitId));

            UpdateInvoiceMeasureUnits();
            NewLabelsInnerEditableListViewModel.NotifyPropertyChanged("IsAlternativeMeasureUnitEqual");

        }

        /// <summary>
        /// Setting the cache to null makes the next read of InvoiceMeasureUnitComboItems query the
        /// units again using the current main and alternative ids.
        /// </summary>
        public void UpdateInvoiceMeasureUnits()
        {
            _invoiceMeasureUnitComboItems = null;
            NotifyPropertyChanged(nameof(InvoiceMeasureUnitComboItems));
            Model.NotifyPropertyChanged(nameof(Model.InvoiceMeasureUnitId));
        }

        /// <summary>
        /// The old-label list calls this when the selection changes. For example, 2 selected old
        /// pallets of 40 and new labels of 300 in 3 pallets set UdcNumber 5 and MainQuantity 380.
        /// </summary>
        public void PalletSelectionChanged()
        {
            // Without UDC handling, pallet selection does not change the row quantity.
            if (!Model.IsUdcHandled)
            {
                return;
            }

            NotifyPropertyChanged("OldLabelsTotalPalletQuantity");
            NotifyPropertyChanged("OldLabelsTotalPalletUdcNumber");
            NotifyPropertyChanged("TotalPalletQuantity");
            Model.Entity.UdcNumber = OldLabelsTotalPalletUdcNumber + NewLabelsUdcNumber;
            Model.MainQuantity = OldLabelsTotalPalletQuantity + NewLabelsMainQuantity;

            if (OldLabelsInnerEditableListViewModel.SelectedCollectionItem != null)
            {
                // The recap line for the currently selected old-label item is updated with that
                // item's quantity.
                OldLabelsInnerEditableListViewModel.UpdatePalletRecapItem(OldLabelsInnerEditableListViewModel.SelectedCollectionItem.Model.Entity.Quantity);
            }

            NotifyPropertyChanged("IsTotalQuantityAligned");
            NotifyPropertyChanged("AreThereRelatedPallets");
            OldLabelsInnerEditableListViewModel.SelectAllPalletsCommand.RaiseCanExecuteChanged();
            OldLabelsInnerEditableListViewModel.OpenPalletCommand.RaiseCanExecuteChanged();
            CopyPalletQuantityCommand.RaiseCanExecuteChanged();
        }

        #endregion

        #region Supporting Methods

        /// <summary>
        /// This returns false without touching the list when the product is not UDC-handled, and
        /// LoadPallets then loads nothing. Otherwise each old-label item is unchecked and the list
        /// is cleared, and it returns true.
        /// </summary>
        public bool ClearLoadedPallets()
        {
            if (!Model.IsUdcHandled)
            {
                return false;
            }

            foreach (var item in OldLabelsInnerEditableListViewModel.ItemViewModels)
            {
                item.IsChecked = false;
            }

            OldLabelsInnerEditableListViewModel.ItemViewModels.Clear();
            return true;
        }

        #endregion

        #endregion


        #endregion
        #region Dispose

        /// <summary>
        /// The commands are only set to null. The search lists, pickers and pallet lists that were
        /// created are disposed, and the combo dictionaries are cleared.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The base class is disposed first, and disposedValue makes a second call do nothing.
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    _productionOrderRowRelatedProductsCommand = null;
                    _changePalletOpenSectionCommand = null;
                    _priceSelectionCommand = null;

                    #region DeliveryNote

                    _addPalletCommand = null;
                    _addPalletWithRestCommand = null;
                    _removePalletCommand = null;
                    _copyPalletQuantityCommand = null;

                    #endregion

                    if (_productGroupsSearchListViewModel != null)
                    {
                        ProductGroupsSearchListViewModel.Dispose();
                        _productGroupsSearchListViewModel = null;
                    }
                    if (_productCategoriesSearchListViewModel != null)
                    {
                        ProductCategoriesSearchListViewModel.Dispose();
                        _productCategoriesSearchListViewModel = null;
                    }
                    if (_purchaseOrderRowsSearchListViewModel != null)
                    {
                        PurchaseOrderRowsSearchListViewModel.Dispose();
                        _purchaseOrderRowsSearchListViewModel = null;
                    }
                    if (_productionOrderRowsSearchListViewModel != null)
                    {
                        ProductionOrderRowsSearchListViewModel.Dispose();
                        _productionOrderRowsSearchListViewModel = null;
                    }
                    if (_deliveriesSearchListViewModel != null)
                    {
                        DeliveriesSearchListViewModel.Dispose();
                        _deliveriesSearchListViewModel = null;
                    }
                    if (_costCentersSearchListViewModel != null)
                    {
                        CostCentersSearchListViewModel.Dispose();
                        _costCentersSearchListViewModel = null;
                    }
                    if (_productGroupsProductCategoriesViewModel != null)
                    {
                        ProductGroupsProductCategoriesViewModel.Dispose();
                        _productGroupsProductCategoriesViewModel = null;
                    }
                    if (_linkedProductGroupsProductCategoriesViewModel != null)
                    {
                        LinkedProductGroupsProductCategoriesViewModel.Dispose();
                        _linkedProductGroupsProductCategoriesViewModel = null;
                    }
                    if (_linkedProductTransactionRowsSearchListViewModel != null)
                    {
                        LinkedProductTransactionRowsSearchListViewModel.Dispose();
                        _linkedProductTransactionRowsSearchListViewModel = null;
                    }
                    if (_returnReasonsSearchListViewModel != null)
                    {
                        ReturnReasonsSearchListViewModel.Dispose();
                        _returnReasonsSearchListViewModel = null;
                    }
                    // The combo dictionaries are cleared and their fields set to null. The null
                    // checks keep the lazy getters from querying the database during disposal.
                    if (this._depositLocationComboItems != null)
                    {
                        this.DepositLocationComboItems.Clear();
                        this._depositLocationComboItems = null;
                    }
                    if (this._systemStatusComboItems != null)
                    {
                        this.SystemStatusComboItems.Clear();
                        this._systemStatusComboItems = null;
                    }
                    if (this._certificationComboItems != null)
                    {
                        this.CertificationComboItems.Clear();
                        this._certificationComboItems = null;
                    }
                    if (this._declarationComboItems != null)
                    {
                        this.DeclarationComboItems.Clear();
                        this._declarationComboItems = null;
                    }
                    if (this._measureUnitComboItems != null)
                    {
                        this.MeasureUnitComboItems.Clear();
                        this._measureUnitComboItems = null;
                    }
                    if (this._invoiceMeasureUnitComboItems != null)
                    {
                        this.InvoiceMeasureUnitComboItems.Clear();
                        this._invoiceMeasureUnitComboItems = null;
                    }
                    if (this._vatComboItems != null)
                    {
                        this.VatComboItems.Clear();
                        this._vatComboItems = null;
                    }
                    if (this._conaiCodificationComboItems != null)
                    {
                        this.ConaiCodificationComboItems.Clear();
                        this._conaiCodificationComboItems = null;
                    }

                    #region DeliveryNote

                    // Both pallet lists are disposed only if they were created.
                    // GeneratePackingList may already have disposed the new-label list and set it
                    // to null.
                    if (_newLabelsInnerEditableListViewModel != null)
                    {
                        NewLabelsInnerEditableListViewModel.Dispose();
                        _newLabelsInnerEditableListViewModel = null;
                    }
                    if (_oldLabelsInnerEditableListViewModel != null)
                    {
                        OldLabelsInnerEditableListViewModel.Dispose();
                        _oldLabelsInnerEditableListViewModel = null;
                    }

                    #endregion
                }

                // This is set even when disposing is false, so a later call does nothing.
                disposedValue = true;
            }
        } 

        #endregion
    }
}
