/*
 * Drives the dialog that adds or edits one transformation row of a product transaction, in either
 * load or unload mode. The constructor subscribes two change handlers to the model and its entity.
 * Changes to the production order row, product, quantities, measure units and unit prices then
 * cascade through those handlers, and a shared Flag stops the resulting nested notifications from
 * recalculating in a loop. Lookups, combo items and search lists are built lazily on first read.
 * Edits live in the shared App.DatabaseContext, while read-only lookups use short-lived, untracked
 * ErpDatabaseContainer instances. SaveAsync wires pallets to the row and saves in several passes,
 * and CancelAsync rolls back every pending change in the shared context.
 */
using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Interfaces;
using ERP.Domain.Utilities.MathExtensions;
using MaterialDesignThemes.Wpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Model, Window, SourceEditableListViewModel, CloseDialog and the save/cancel workflow are
    /// inherited from the base add view model, typed here for ProductTransactionRowModel wrapping a
    /// ProductTransactionRow entity.
    /// </summary>
    public class TransformationProductTransactionRowAddViewModel : BaseAddViewModel<ProductTransactionRowModel, ProductTransactionRow>
    {
        private DelegateCommand _switchModeCommand;
        public DelegateCommand SwitchModeCommand
        {
            get
            {
                if (_switchModeCommand == null)
                {
                    // Created on first access and reused afterwards; the toggle is only enabled
                    // while CanSwitchMode returns true, which follows Model.CanEditMode.
                    _switchModeCommand = new DelegateCommand(param => SwitchMode(), param => CanSwitchMode());
                }

                return _switchModeCommand;
            }
        }

        private DelegateCommand _clearExternalCodesCommand;
        public DelegateCommand ClearExternalCodesCommand
        {
            get
            {
                if (_clearExternalCodesCommand == null)
                {
                    // Created without a can-execute delegate, so enabling is left to
                    // DelegateCommand's default, and execution just forwards to the model's reset.
                    _clearExternalCodesCommand = new DelegateCommand(param => ClearExternalCodes());
                }

                return _clearExternalCodesCommand;
            }
        }

        private DelegateCommand _showPalletsListCommand;
        public DelegateCommand ShowPalletsListCommand
        {
            get
            {
                if (_showPalletsListCommand == null)
                {
                    // Each execution flips the pallets list visibility; see ShowPalletsList for
                    // the extra unload-mode step.
                    _showPalletsListCommand = new DelegateCommand(param => ShowPalletsList());
                }

                return _showPalletsListCommand;
            }
        }


        private DelegateCommand _selectPalletsViewModeCommand;
        public DelegateCommand SelectPalletsViewModeCommand
        {
            get
            {
                if (_selectPalletsViewModeCommand == null)
                {
                    // The command parameter is passed through unchanged; SelectPalletsViewMode
                    // reacts only to the texts "Icon" and "List".
                    _selectPalletsViewModeCommand = new DelegateCommand(param => SelectPalletsViewMode(param));
                }

                return _selectPalletsViewModeCommand;
            }
        }

        /// <summary>
        /// Re-entrancy guard shared by both change handlers: while one handler is writing derived
        /// values, the notifications those writes raise skip the recalculation blocks, so main and
        /// alternative values do not keep recomputing each other.
        /// </summary>
        private bool Flag { get; set; }
        /// <summary>
        /// Re-queried on every read against the shared context, and null when no location matches;
        /// SetDepositLocation raises a change for this name so bindings fetch the new row.
        /// </summary>
        public DepositLocation DepositLocation => App.DatabaseContext.DepositLocations.FirstOrDefault(x => x.Id == Model.DepositLocationId);
        private bool _isProductionOrderRowsSearchListEnabled;
        public bool IsProductionOrderRowsSearchListEnabled
        {
            get => _isProductionOrderRowsSearchListEnabled;
            set
            {
                _isProductionOrderRowsSearchListEnabled = value;
                NotifyPropertyChanged("IsProductionOrderRowsSearchListEnabled");
            }
        }

        /// <summary>
        /// Each cache is filled on the first read of its property and is not reset by any code in
        /// this class, so it keeps the values loaded when the dialog first asked for them.
        /// </summary>
        private Dictionary<int, string> _certificationsComboItems = null;
        private Dictionary<int, string> _depositLocationsComboItems = null;

        private ComboBoxItemsListViewModel _modeComboBoxItemsListViewModel { get; set; }
        public ComboBoxItemsListViewModel ModeComboBoxItemsListViewModel
        {
            get
            {
                if (_modeComboBoxItemsListViewModel == null)
                {
                    // Transformation type items with their display names; the constructor and
                    // SwitchMode look up the mode button text in this list by type id.
                    _modeComboBoxItemsListViewModel = new ComboBoxItemsListViewModel("TransformationTypes", "Name");
                }

                return _modeComboBoxItemsListViewModel;
            }
            set
            {
                _modeComboBoxItemsListViewModel = value;
                NotifyPropertyChanged("ModeComboBoxItemsListViewModel");
            }
        }

        public Dictionary<int, string> CertificationsComboItems
        {
            get
            {
                if (_certificationsComboItems == null)
                {
                    // The model is disposed right after the dictionary is materialized, so only
                    // the plain id-to-text pairs stay cached.
                    using (var certificationModel = new CertificationModel())
                    {
                        // Only non-deleted certifications are kept, each keyed by id with text
                        // built as code, a dash and the description, for example code C1 with
                        // description Organic becomes "C1 - Organic".
                        _certificationsComboItems = certificationModel.GetEntities(x => x.IsDeleted == false)
                                                                      .Select(x => new { Id = x.Id, Description = x.Code + " - " + x.Description })
                                                                      .ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _certificationsComboItems;
            }
        }

        private DynaDepositsEditableListViewModel _depositsEditableListViewModel { get; set; }
        public DynaDepositsEditableListViewModel DepositsEditableListViewModel
        {
            get
            {
                if (_depositsEditableListViewModel == null)
                {
                    _depositsEditableListViewModel = new DynaDepositsEditableListViewModel(false);
                }

                return _depositsEditableListViewModel;
            }
            set
            {
                _depositsEditableListViewModel = value;
                NotifyPropertyChanged("DepositsEditableListViewModel");
            }
        }

        public Dictionary<int, string> DepositLocationsComboItems
        {
            get
            {
                if (_depositLocationsComboItems == null)
                {
                    // A separate context with AsNoTracking reads the parent transaction without
                    // attaching anything to the shared context that holds the row being edited.
                    using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Falls back to deposit id 0 when the parent transaction is not found,
                        // which filters the list below by that id.
                        int selectedDepositId = db.ProductTransactions.Where(x => x.Id == Model.Entity.ProductTransactionId).AsNoTracking().FirstOrDefault()?.DepositId ?? 0;

                        using (var depositLocationModel = new DepositLocationModel())
                        {
                            // Only non-deleted locations of the transaction's deposit are listed;
                            // because the result is cached, a later change of the transaction's
                            // deposit is not reflected.
                            _depositLocationsComboItems = depositLocationModel.GetEntities(x => x.IsDeleted == false && x.DepositId == selectedDepositId)
                                                                              .Select(x => new { Id = x.Id, Description = x.Code + " - " + x.Description })
                                                                              .ToDictionary(x => x.Id, x => x.Description);
                        }
                    }

                }

                return _depositLocationsComboItems;
            }
        }

        private ProductGroupsEditableListViewModel _productGroupsEditableListViewModel { get; set; }
        public ProductGroupsEditableListViewModel ProductGroupsEditableListViewModel
        {
            get
            {
                if (_productGroupsEditableListViewModel == null)
                {
                    _productGroupsEditableListViewModel = new ProductGroupsEditableListViewModel(false);
                }

                return _productGroupsEditableListViewModel;
            }
            set
            {
                _productGroupsEditableListViewModel = value;
                NotifyPropertyChanged("ProductGroupsEditableListViewModel");
            }
        }

        private ProductCategoriesEditableListViewModel _productCategoriesEditableListViewModel { get; set; }
        public ProductCategoriesEditableListViewModel ProductCategoriesEditableListViewModel
        {
            get
            {
                if (_productCategoriesEditableListViewModel == null)
                {
                    _productCategoriesEditableListViewModel = new ProductCategoriesEditableListViewModel(false);
                }

                return _productCategoriesEditableListViewModel;
            }
            set
            {
                _productCategoriesEditableListViewModel = value;
                NotifyPropertyChanged("ProductCategoriesEditableListViewModel");
            }
        }

        private MeasureUnitsEditableListViewModel _measureUnitsEditableListViewModel { get; set; }
        public MeasureUnitsEditableListViewModel MeasureUnitsEditableListViewModel
        {
            get
            {
                if (_measureUnitsEditableListViewModel == null)
                {
                    _measureUnitsEditableListViewModel = new MeasureUnitsEditableListViewModel(false);
                }

                return _measureUnitsEditableListViewModel;
            }
            set
            {
                _measureUnitsEditableListViewModel = value;
                NotifyPropertyChanged("MeasureUnitsEditableListViewModel");
            }
        }

        /// <summary>
        /// Backing collection for the units offered for the row; the getter below rebuilds its
        /// contents from the current unit ids on every read but keeps this same instance, so bound
        /// controls keep their source.
        /// </summary>
        public ObservableCollection<MeasureUnit> _invoiceMeasureUnits;
        public ObservableCollection<MeasureUnit> InvoiceMeasureUnits
        {
            get
            {
                if (_invoiceMeasureUnits == null)
                {
                    _invoiceMeasureUnits = new ObservableCollection<MeasureUnit>();
                }

                // A unit id of 0 means no unit is set, so nothing is looked up for it.
                if (Model.Entity.MainMeasureUnitId != 0)
                {
                    // First throws when the id has no matching measure unit.
                    var udm = App.DatabaseContext.MeasureUnits.Where(x => x.Id == Model.Entity.MainMeasureUnitId).First();
                    // The shared context hands back its tracked instance for a key, so when main
                    // and alternative ids are equal the second lookup finds the same object and it
                    // is not added twice.
                    if (!_invoiceMeasureUnits.Contains(udm))
                    {
                        _invoiceMeasureUnits.Add(udm);
                    }
                }

                if (Model.Entity.AlternativeMeasureUnitId != 0)
                {
                    var udm = App.DatabaseContext.MeasureUnits.Where(x => x.Id == Model.Entity.AlternativeMeasureUnitId).First();
                    if (!_invoiceMeasureUnits.Contains(udm))
                    {
                        _invoiceMeasureUnits.Add(udm);
                    }
                }

                // Walking backwards keeps the remaining indices valid while removing units that no
                // longer match either id, such as the old unit after the product changed.
                for (int i = _invoiceMeasureUnits.Count() - 1; i >= 0; i--)
                {
                    if (_invoiceMeasureUnits[i].Id != Model.Entity.MainMeasureUnitId && _invoiceMeasureUnits[i].Id != Model.Entity.AlternativeMeasureUnitId)
                    {
                        _invoiceMeasureUnits.RemoveAt(i);
                    }
                }
                // Extra guard for a two-unit list: when both entries report the same hash code,
                // only the first is kept.
                if (_invoiceMeasureUnits.Count == 2 && _invoiceMeasureUnits[0].GetHashCode() == _invoiceMeasureUnits[1].GetHashCode())
                {
                    _invoiceMeasureUnits.RemoveAt(1);
                }

                return _invoiceMeasureUnits;
            }
        }

        private string _modeButtonText;
        /// <summary>
        /// Caption of the mode toggle button, set by the constructor and by SwitchMode to the
        /// translated name of the current transformation type.
        /// </summary>
        public string ModeButtonText
        {
            get
            {
                return _modeButtonText;
            }
            set
            {
                _modeButtonText = value;
                NotifyPropertyChanged("ModeButtonText");
            }
        }


        private PackIconKind _modeButtonIcon;
        /// <summary>
        /// Icon of the mode toggle, set from fixed numeric enum values in the constructor and
        /// SwitchMode.
        /// </summary>
        public PackIconKind ModeButtonIcon
        {
            get
            {
                return _modeButtonIcon;
            }
            set
            {
                _modeButtonIcon = value;
                NotifyPropertyChanged("ModeButtonIcon");
            }
        }

        private ProductsSearchListViewModel _productsSearchListViewModel;
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    // Built once, with the row's current product id and the dialog window.
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Model.Entity.ProductId, Window);

                    // The predicate reads FilterModelProductGroupId rather than a copied value, so
                    // it uses the group filter in effect when it runs; a group id of 0 or null
                    // lets every product through.
                    _productsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => (FilterModelProductGroupId == 0 || FilterModelProductGroupId == null || x.ProductGroupId == FilterModelProductGroupId));

                    // Picking a product moves the group filter to that product's group, so the
                    // list stays consistent with the selection.
                    _productsSearchListViewModel.OnSelectedModelChanged += (ProductModel productModel) =>
                    {
                        if (productModel != null)
                        {
                            (ProductsSearchListViewModel.FilterViewModel.FilterModel as ProductFilterModel).ProductGroupId = productModel.Entity.ProductGroupId;
                        }
                    };
                }

                return _productsSearchListViewModel;
            }
        }

        /// <summary>
        /// Reads the backing field directly, so it must only be read after
        /// ProductsSearchListViewModel has been created.
        /// </summary>
        public int? FilterModelProductGroupId => (_productsSearchListViewModel.FilterViewModel.FilterModel as ProductFilterModel).ProductGroupId;

        private ProductionOrderRowsSearchListViewModel _productionOrderRowsSearchListViewModel;
        public ProductionOrderRowsSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get
            {
                if (_productionOrderRowsSearchListViewModel == null)
                {
                    // Built once per dialog; the customer restriction below is decided only at
                    // creation time.
                    _productionOrderRowsSearchListViewModel = new ProductionOrderRowsSearchListViewModel(Window);

                    using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // An untracked read of the parent transaction through a short-lived
                        // context, used only to find its customer.
                        var productTransaction = db.ProductTransactions.Where(x => x.Id == Model.Entity.ProductTransactionId).AsNoTracking().FirstOrDefault();
                        if (productTransaction != null && !productTransaction.CustomerId.IsNullOrZero())
                        {
                            // Restricts production order rows to orders of the transaction's
                            // customer; when the transaction has no customer, all rows remain
                            // searchable.
                            _productionOrderRowsSearchListViewModel.Paginator.QueryBuilder.WhereExpressions.Add(x => x.Order.CustomerId == productTransaction.CustomerId);
                        }
                    }
                }

                return _productionOrderRowsSearchListViewModel;
            }
        }

        public TransformationProductTransactionRowAddViewModel(IEditableListViewModel<ProductTransactionRowModel, ProductTransactionRow> editableListViewModel, ProductTransactionRowModel entityModel) : base(editableListViewModel, entityModel)
        {
            // The handlers are attached before the defaults below are assigned, so setting
            // TransformationModeId can already trigger the deposit location logic, provided the
            // model raises a change for it.
            Model.PropertyChanged += _onModelPropertyChanged;
            Model.Entity.PropertyChanged += _onEntityPropertyChanged;
            Model.SetPropertyChangedEvents();
            // The id of the load transformation type comes from application settings; SwitchMode
            // and SaveAsync read the same key to recognise load mode.
            int defaultMode = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransformationTypes:Load");
            Model.TransformationModeId = defaultMode;
            // This numeric icon value is the same one SwitchMode sets when returning to load mode.
            ModeButtonIcon = (PackIconKind)2068;
            // First throws if the configured load id is missing from the transformation type
            // items.
            ModeButtonText = ModeComboBoxItemsListViewModel.ModelsList.Where(x => x.Entity.Id == defaultMode).First().Translated;
            Model.Entity.ValuePerUnit = decimal.Zero;
            // The pallets list starts in icon mode; SelectPalletsViewMode can switch it to list
            // mode.
            Model.IsPalletsListIconsModeSelected = true;
        }

        /// <summary>
        /// Reacts to model-level changes: refreshes the product filter binding, re-evaluates the
        /// deposit location, and in load mode derives the per-unit value from the alternative
        /// per-unit value.
        /// </summary>
        private void _onModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "AreThereRelatedPallets")
            {
                // Raising ProductGroup on the filter entity makes bindings on the product group
                // filter re-read it when the related-pallets state changes.
                ProductsSearchListViewModel.FilterViewModel.FilterModel.Entity.NotifyPropertyChanged("ProductGroup");
            }

            // Each of these three names feeds a condition in SetDepositLocation, so a change to
            // any of them re-runs the selection.
            if (e.PropertyName == "IsUdcButtonActive" || e.PropertyName == "IsDepositLocationAvailable" || e.PropertyName == "TransformationModeId")
            {
                SetDepositLocation();
            }

            // Setting ValuePerUnit below raises the entity handler; with Flag set, that handler
            // skips its reverse calculation, so the two prices do not chase each other.
            if (!Flag)
            {
                Flag = true;
                if (e.PropertyName == "AlternativeValuePerUnit")
                {
                    if (Model.IsLoad)
                    {
                        // Example: an alternative per-unit value of 4, alternative quantity 50 and
                        // main quantity 100 gives 4 × 50 / 100 = 2. With a main quantity of 0 the
                        // value becomes 0 if the units differ and stays as it is if they are the
                        // same.
                        Model.Entity.ValuePerUnit = Model.Entity.MainQuantity != 0 ? Model.AlternativeValuePerUnit * Model.Entity.AlternativeQuantity / Model.Entity.MainQuantity : Model.Entity.AlternativeMeasureUnitId != Model.Entity.MainMeasureUnitId ? 0 : Model.Entity.ValuePerUnit;
                    }
                }
                Flag = false;
            }
        }

        /// <summary>
        /// Reacts to entity changes: loads production order row and product data, refreshes
        /// dependent bindings, and, outside nested calls, keeps quantities and prices consistent
        /// between main and alternative units.
        /// </summary>
        private void _onEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ProductionOrderRowId")
            {
                if (Model.Entity.ProductionOrderRowId.IsNullOrZero() == false)
                {
                    // The production order row is read untracked; First throws if the id does not
                    // exist.
                    ProductionOrderRow productionOrderRow = App.DatabaseContext.ProductionOrderRows.AsNoTracking().First(x => x.Id == Model.Entity.ProductionOrderRowId);
                    (ProductsSearchListViewModel.FilterViewModel.FilterModel as ProductFilterModel).ProductGroupId = null;
                    // The group filter is cleared first, because the search predicate lets
                    // everything through on null, so SetSelectedModel can find a product from any
                    // group. Assigning ProductId re-enters this handler for the ProductId block
                    // below, which is not guarded by Flag.
                    Model.Entity.ProductId = productionOrderRow.ProductId;
                    ProductsSearchListViewModel.SetSelectedModel(Model.Entity.ProductId);
                    // The row inherits both discounts from the production order row.
                    Model.Entity.Discount1 = productionOrderRow.Discount1;
                    Model.Entity.Discount2 = productionOrderRow.Discount2;
                    // Raising Entity as a whole refreshes every binding on the entity after
                    // several fields changed at once.
                    Model.NotifyPropertyChanged("Entity");
                }
            }

            if (e.PropertyName == "ProductId")
            {
                if (Model.Entity.ProductId != 0)
                {
                    // The product is loaded on the shared context with its group included, because
                    // the customized price rule below reads ProductGroup.
                    Model.Entity.Product = App.DatabaseContext.Products.Include(x => x.ProductGroup).First(x => x.Id == Model.Entity.ProductId);
                    Model.Entity.Description2 = Model.Entity.Product.Description2;
                    Model.Entity.Description1 = Model.Entity.Product.Description1;
                    Model.Entity.Description3 = Model.Entity.Product.Description3;
                    // Missing product dimensions and grammage become 0 on the row, so the unit
                    // conversions below always receive numbers.
                    Model.Entity.Dimension1 = Model.Entity.Product.Dimension1 ?? 0;
                    Model.Entity.Dimension2 = Model.Entity.Product.Dimension2 ?? 0;
                    Model.Entity.Dimension3 = Model.Entity.Product.Dimension3 ?? 0;
                    Model.Entity.MainMeasureUnitId = Model.Entity.Product.MainMeasureUnitId;
                    Model.Entity.AlternativeMeasureUnitId = Model.Entity.Product.AlternativeMeasureUnitId;
                    Model.Entity.Grammage = Model.Entity.Product.Grammage ?? 0;
                    Model.Entity.ProductCategoryId = Model.Entity.Product.ProductCategoryId;
                    Model.Entity.CertificationId = Model.Entity.Product.CertificationId;

                    // In load mode a new product starts with both prices reset to zero.
                    if (Model.IsLoad)
                    {
                        Model.Entity.ValuePerUnit = 0;
                        Model.AlternativeValuePerUnit = 0;
                    }
                    if (CustomizedCode.IsElrorio())
                    {
                        // MaterialId is a plain int, wrapped in int? only to use IsNullOrZero; the
                        // standard price replaces ValuePerUnit only when the customized check
                        // passes, the group's material id is 8 and the standard price is non-zero.
                        if (!new int?(Model.Entity.Product.ProductGroup.MaterialId).IsNullOrZero()
                            && Model.Entity.Product.ProductGroup.MaterialId == 8
                            && Model.Entity.Product.StandardPrice != 0m)
                        {
                            Model.Entity.ValuePerUnit = Model.Entity.Product.StandardPrice;
                        }
                    }

                    // IsUdcHandled and IsUdcButtonActive depend on the product, and
                    // IsUdcButtonActive also triggers SetDepositLocation through the model
                    // handler.
                    Model.NotifyPropertyChanged("IsUdcHandled");
                    Model.NotifyPropertyChanged("IsUdcButtonActive");
                    Model.NotifyPropertyChanged("Entity");
                }
            }

            //Manual notification need due to Dynamics
            if(e.PropertyName == "UdcNumber")
            {
                // Refreshing the default view re-applies the pallet list's view over unchanged
                // items, which is needed in load mode when only the UDC number changed.
                if (Model.IsLoad)
                {
                    CollectionViewSource.GetDefaultView(Model.TransformationProductTransactionRowPalletsEditableListViewModel.ModelsList).Refresh();
                }
            }

            if (e.PropertyName == "ProductCategoryId")
            {
                // CanSave depends on IsCategoryMatchingTransactionType, so a category change has
                // to re-raise it.
                Model.NotifyPropertyChanged("IsCategoryMatchingTransactionType");
            }

            // Runs for every entity change that is not itself caused by this block or the model
            // handler's recalculation; writes made inside therefore do not recurse into another
            // recalculation.
            if (!Flag)
            {
                Flag = true;
                

                if (Model.IsLoad)
                {
                    
                    using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Rounding precision comes from the product's group, or defaults to 2
                        // decimals when no product is chosen.
                        int decimalsNumber = !Model.Entity.ProductId.IsNullOrZero() ? db.Products.Include("ProductGroup").Where(x => x.Id == Model.Entity.ProductId).AsNoTracking().First().ProductGroup.DecimalsNumber : 2;
                        if (e.PropertyName == "MainQuantity")
                        {
                            // Main to alternative conversion, rounded with decimal.Round's default
                            // banker's rounding: with 2 decimals, 12.3456 becomes 12.35 and 0.125
                            // becomes 0.12.
                            Model.Entity.AlternativeQuantity = decimal.Round(MeasureUnitModel.ConvertTo(Model.Entity.ProductId, Model.Entity.MainMeasureUnitId, Model.Entity.AlternativeMeasureUnitId, Model.Entity.Dimension1, Model.Entity.Dimension2, Model.Entity.Grammage ?? 0, Model.Entity.MainQuantity), decimalsNumber);
                            // After the main quantity changes, the customized routine gets the
                            // lookup context and the entity to set the row's closed state.
                            CustomizedCode.SetTransformationIsClosedDallavik(db, Model.Entity);
                        }
                        else if (e.PropertyName == "MainMeasureUnitId")
                        {
                            Model.Entity.AlternativeQuantity = decimal.Round(MeasureUnitModel.ConvertTo(Model.Entity.ProductId, Model.Entity.MainMeasureUnitId, Model.Entity.AlternativeMeasureUnitId, Model.Entity.Dimension1, Model.Entity.Dimension2, Model.Entity.Grammage ?? 0, Model.Entity.MainQuantity), decimalsNumber);
                            // The unit change also re-derives the alternative price so the total
                            // stays the same: value 2 × main 100 / alternative 50 gives 4, and 0
                            // when there is no alternative quantity.
                            Model.AlternativeValuePerUnit = Model.Entity.AlternativeQuantity != 0 ? Model.Entity.ValuePerUnit * Model.Entity.MainQuantity / Model.Entity.AlternativeQuantity : 0;
                        }
                        else if (e.PropertyName == "ValuePerUnit")
                        {
                            // A null ValuePerUnit counts as 0. With an alternative quantity of 0,
                            // the alternative price becomes 0 if the units differ and copies
                            // ValuePerUnit if they are the same.
                            Model.AlternativeValuePerUnit = Model.Entity.AlternativeQuantity != 0 ? (Model.Entity.ValuePerUnit ?? 0) * Model.Entity.MainQuantity / Model.Entity.AlternativeQuantity : Model.Entity.AlternativeMeasureUnitId != Model.Entity.MainMeasureUnitId ? 0 : Model.Entity.ValuePerUnit;
                        }
                        else if (e.PropertyName == "AlternativeQuantity")
                        {
                            // Reverse conversion from the alternative unit back to the main unit,
                            // rounded the same way as above.
                            Model.Entity.MainQuantity = decimal.Round(MeasureUnitModel.ConvertTo(Model.Entity.ProductId, Model.Entity.AlternativeMeasureUnitId, Model.Entity.MainMeasureUnitId, Model.Entity.Dimension1, Model.Entity.Dimension2, Model.Entity.Grammage ?? 0, Model.Entity.AlternativeQuantity), decimalsNumber);
                            CustomizedCode.SetTransformationIsClosedDallavik(db, Model.Entity);
                        }
                        else if (e.PropertyName == "AlternativeMeasureUnitId")
                        {
                            Model.Entity.MainQuantity = decimal.Round(MeasureUnitModel.ConvertTo(Model.Entity.ProductId, Model.Entity.AlternativeMeasureUnitId, Model.Entity.MainMeasureUnitId, Model.Entity.Dimension1, Model.Entity.Dimension2, Model.Entity.Grammage ?? 0, Model.Entity.AlternativeQuantity), decimalsNumber);
                            // Keeps the total when the alternative unit changes: alternative price
                            // 4 × alternative 50 / main 100 gives 2; a main quantity of 0 gives 0.
                            Model.Entity.ValuePerUnit = Model.Entity.MainQuantity != 0 ? (Model.AlternativeValuePerUnit ?? 0) * Model.Entity.AlternativeQuantity / Model.Entity.MainQuantity : 0;
                        }
                    }
                    
                }
                // Unload mode keeps only the two quantities in step; prices are not derived here.
                if (Model.IsUnload)
                {
                    using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        int decimalsNumber = !Model.Entity.ProductId.IsNullOrZero() ? db.Products.Include("ProductGroup").Where(x => x.Id == Model.Entity.ProductId).AsNoTracking().First().ProductGroup.DecimalsNumber : 2;
                        if (e.PropertyName == "MainQuantity" || e.PropertyName == "MainMeasureUnitId")
                        {
                            Model.Entity.AlternativeQuantity = decimal.Round(MeasureUnitModel.ConvertTo(Model.Entity.ProductId, Model.Entity.MainMeasureUnitId, Model.Entity.AlternativeMeasureUnitId, Model.Entity.Dimension1, Model.Entity.Dimension2, Model.Entity.Grammage ?? 0, Model.Entity.MainQuantity), decimalsNumber);
                        }
                        else if (e.PropertyName == "AlternativeQuantity" || e.PropertyName == "AlternativeMeasureUnitId")
                        {
                            Model.Entity.MainQuantity = decimal.Round(MeasureUnitModel.ConvertTo(Model.Entity.ProductId, Model.Entity.AlternativeMeasureUnitId, Model.Entity.MainMeasureUnitId, Model.Entity.Dimension1, Model.Entity.Dimension2, Model.Entity.Grammage ?? 0, Model.Entity.AlternativeQuantity), decimalsNumber);
                        }
                    }
                }
                // Cleared only by the handler that set it, so nested notifications raised inside
                // it stay suppressed.
                Flag = false;
            }
        }

        private void ShowPalletsList()
        {
            Model.IsPalletsListVisible = !Model.IsPalletsListVisible;
            if (Model.IsUnload)
            {
                // In unload mode, automatic updating of the main quantity is turned on only while
                // the transformation main quantity equals the pallets' total, for example 40 and
                // 40, and off for 40 and 35.
                Model.IsMainQuantityAutoUpdated = Model.TransformationMainQuantity == Model.TotalPalletQuantity;
            }
        }

        private void SelectPalletsViewMode(object param)
        {
            // Any parameter other than "Icon" or "List" leaves the current view mode unchanged.
            if (param.ToString() == "Icon")
            {
                Model.IsPalletsListIconsModeSelected = true;
            }
            else if (param.ToString() == "List")
            {
                Model.IsPalletsListIconsModeSelected = false;
            }
        }

        /// <summary>
        /// Resets the external codes
        /// </summary>
        public void ClearExternalCodes()
        {
            Model.ClearExternalCodes();
        }

        /// <summary>
        /// Ferma l'inserimento del record
        /// </summary>
        public override async Task CancelAsync()
        {
            // The dialog is closed on the UI thread before any changes are reverted.
            Application.Current.Dispatcher.Invoke((Action)delegate
            {
                CloseDialog();
            });

            // Covers every pending entry in the shared App.DatabaseContext, not only those of this
            // row, so all unsaved edits in that context are undone.
            var unchangedEntities = App.DatabaseContext.ChangeTracker.Entries().Where(x => x.State != EntityState.Unchanged).ToList();
            foreach (var entity in unchangedEntities)
            {
                switch (entity.State)
                {
                    case EntityState.Modified: // Ripristina stato originario
                        entity.CurrentValues.SetValues(entity.OriginalValues);
                        entity.State = EntityState.Unchanged;
                        break;
                    case EntityState.Added: // Rimuove entity da change tracker
                        entity.State = EntityState.Detached;
                        break;
                    case EntityState.Deleted:
                        // A pending deletion is cancelled by marking the entry unchanged again.
                        entity.State = EntityState.Unchanged;
                        break;
                    default:
                        break;
                }
            }

            // Reimposta la variabile IsPalletsListVisible a true, in modo tale da far rigenerare la lista dei pancali in modo tale da annullare modifiche, sending to store e label sended to print.
            Model.IsPalletsListVisible = true;
        }

        public override bool CanSave()
        {
            // Saving needs a matching category and a valid model. When the quantity is positive
            // and the row is handled by UDC, the pallet total must also equal the main quantity:
            // 10 against 10 passes, 10 against 8 blocks.
            return Model.IsCategoryMatchingTransactionType && Model.Validate() && (Model.Entity.MainQuantity <= 0 || !Model.IsUdcHandled || Model.TotalPalletQuantity == Model.Entity.MainQuantity);
        }

        /// <summary>
        /// Save the record
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            try
            {
                // Only new rows go through the pallet wiring and multi-step save; an existing row
                // only has its pending changes saved at the end.
                if (Model.Entity.IsNew)
                {
                    // The wait cursor and IsSavingRow, with the Add command re-queried, disable
                    // adding rows while saving; both the success path and the outer catch undo
                    // them.
                    Mouse.OverrideCursor = Cursors.Wait;
                    (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).IsSavingRow = true;
                    (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).AddCommand.RaiseCanExecuteChanged();
                    // The dialog is closed before the database work starts, so the outcome is
                    // reported only through the snackbar.
                    Application.Current.Dispatcher.Invoke((Action)delegate { CloseDialog(); });
                    // Unhooking first means the entity and model changes made while saving no
                    // longer trigger lookups or recalculations.
                    Model.PropertyChanged -= _onModelPropertyChanged;
                    Model.Entity.PropertyChanged -= _onEntityPropertyChanged;
                    if (Model.Entity.ProductionOrderRowId.HasValue)
                    {
                        // When only the id is set, the production order row is loaded on the
                        // shared context so its IsClosed flag can be updated and saved with this
                        // row.
                        if (Model.Entity.ProductionOrderRow == null)
                        {
                            Model.Entity.ProductionOrderRow = App.DatabaseContext.ProductionOrderRows.First(x => x.Id == Model.Entity.ProductionOrderRowId);
                            Model.Entity.ProductionOrderRowId = Model.Entity.ProductionOrderRow.Id;
                        }
                        // The production order row takes over the row's closed state.
                        Model.Entity.ProductionOrderRow.IsClosed = Model.Entity.IsClosed;
                    }

                    // In load mode, pallets the user removed are deleted and the ones kept are
                    // linked to this row as their inbound row.
                    if (Model.TransformationModeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransformationTypes:Load"))
                    {
                        try
                        {
                            // Join rows still on the entity but no longer in the dialog's list are
                            // the ones removed in the dialog; Except compares the entity
                            // instances.
                            var removedPallets = Model.Entity.ProductTransactionRowPallets.Except(Model.TransformationProductTransactionRowPalletsEditableListViewModel.ModelsList.Select(x => x.Entity)).ToList();
                            // The pallets behind the removed join rows are deleted too.
                            App.DatabaseContext.Pallets.RemoveRange(removedPallets.Select(x => x.Pallet));
                            // Each pass drops the first removed join row from the context set,
                            // from the entity's collection and from the local list, so the loop
                            // ends once the list is empty.
                            while (removedPallets.Count() > 0)
                            {
                                App.DatabaseContext.ProductTransactionRowPallets.Remove(removedPallets[0]);
                                Model.Entity.ProductTransactionRowPallets.Remove(removedPallets[0]);
                                removedPallets.Remove(removedPallets[0]);
                            }


                            foreach (var pallet in Model.TransformationProductTransactionRowPalletsEditableListViewModel.ModelsList)
                            {
                                // Setting the navigation as well as the id lets the context link
                                // the pallet to this row when the new row gets its key on save.
                                pallet.Entity.Pallet.InboundProductTransactionRow = Model.Entity;
                                pallet.Entity.Pallet.InboundProductTransactionRowId = Model.Entity.Id;
                            }
                        }
                        catch (Exception ex)
                        {
                            // The error is shown and then rethrown, so the outer catch resets the
                            // saving state and SaveAsync returns false.
                            Application.Current.Dispatcher.Invoke((Action)delegate
                            {
                                MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar"));
                            });
                            throw;
                        }
                    }
                    else if (Model.TransformationModeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransformationTypes:Unload"))
                    {
                        try
                        {
                            // The list is copied with ToList because the loop below removes items
                            // from ModelsList.
                            var splittedPallets = Model.TransformationProductTransactionRowPalletsEditableListViewModel.ModelsList.Where(x => x.HasJustBeenSplitted).ToList();
                            foreach (var pallet in splittedPallets)
                            {
                                // The pallet a split came from is marked as downloaded, and the
                                // split pallet itself gets this row as its inbound row.
                                pallet.Entity.Pallet.FatherPallet.HasBeenDownloaded = true;
                                pallet.Entity.Pallet.InboundProductTransactionRow = Model.Entity;
                                pallet.Entity.Pallet.InboundProductTransactionRowId = Model.Entity.Id;
                                if (pallet.IsChecked)
                                {
                                    pallet.Entity.Pallet.InboundProductTransactionRow = Model.Entity;
                                    pallet.Entity.Pallet.InboundProductTransactionRowId = Model.Entity.Id;
                                }
                                else
                                {
                                    // If the pallet is <IsChecked> = false, exclude pallet from <ProductTransactionRowPallets>
                                    Model.Entity.ProductTransactionRowPallets.Remove(pallet.Entity);
                                    Model.TransformationProductTransactionRowPalletsEditableListViewModel.ModelsList.Remove(pallet);
                                    // Add Pallet again to <Pallets> list, in order to keep pallets "online"
                                    App.DatabaseContext.Pallets.Add(pallet.Entity.Pallet);
                                    // Remove ProductTransactionRowPallet from Local Context, in order to avoid null reference exception
                                    if (App.DatabaseContext.ProductTransactionRowPallets.Local.Any(x => x == pallet.Entity))
                                    {
                                        App.DatabaseContext.ProductTransactionRowPallets.Local.Remove(pallet.Entity);
                                    }
                                }
                            }

                            // Remove pallets from ViewModel models modelslist. Since the ViewModel context is different from the Entity one, it is okay.
                            while (Model.TransformationProductTransactionRowPalletsEditableListViewModel.ModelsList.Any(x => !x.IsChecked))
                            {
                                // Each pass detaches the first unchecked join row from the
                                // context's local set, if present, and removes its model from the
                                // list; the loop repeats until no unchecked pallet is left.
                                if (App.DatabaseContext.ProductTransactionRowPallets.Local.Any(x => x == Model.TransformationProductTransactionRowPalletsEditableListViewModel.ModelsList.Where(xx => !xx.IsChecked).First().Entity))
                                {
                                    App.DatabaseContext.ProductTransactionRowPallets.Local.Remove(Model.TransformationProductTransactionRowPalletsEditableListViewModel.ModelsList.Where(x => !x.IsChecked).First().Entity);
                                }
                                Model.TransformationProductTransactionRowPalletsEditableListViewModel.ModelsList.Remove(Model.TransformationProductTransactionRowPalletsEditableListViewModel.ModelsList.Where(x => !x.IsChecked).First());
                            }


                            // Only checked pallets remain in the list at this point.
                            foreach (var pallet in Model.TransformationProductTransactionRowPalletsEditableListViewModel.ModelsList)
                            {
                                // Sets the OutboundProductTransactionRow on Model tp save it easily
                                pallet.Entity.Pallet.OutboundProductTransactionRow = Model.Entity;
                                pallet.Entity.Pallet.OutboundProductTransactionRowId = Model.Entity.Id;
                            }
                        }
                        catch (Exception ex)
                        {
                            Application.Current.Dispatcher.Invoke((Action)delegate
                            {
                                MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar"));
                            });
                            throw;
                        }
                    }

                    // The row is added to the parent list, and every row is renumbered from zero
                    // in list order, so three rows get 0, 1 and 2.
                    SourceEditableListViewModel.ModelsList.Add(Model);
                    int i = 0;
                    foreach (var productTransactionRow in SourceEditableListViewModel.ModelsList)
                    {
                        productTransactionRow.Entity.RowNumber = i;
                        i++;
                    }
                    (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).NotifyPropertyChanged($"ModelsList");
                    // This first save gives new pallets their database ids, which the SSCC
                    // generation below needs.
                    App.DatabaseContext.SaveChanges();

                    //Generate sscc for splitted pallets
                    foreach (var pallet in App.DatabaseContext.Pallets.Where(x => x.Sscc == ""))
                    {
                        // The SSCC of each pallet still without one is built from its id, and the
                        // barcode takes the same value.
                        pallet.Sscc = Utility.BuildSscc(pallet.Id, false);
                        pallet.Barcode = pallet.Sscc;
                    }

                    // Persists the generated codes.
                    await App.DatabaseContext.SaveChangesAsync();

                    // Setting IsPalletsListVisible after the save makes the pallet list rebuild
                    // from saved data before the next save.
                    Model.IsPalletsListVisible = true;
                    await App.DatabaseContext.SaveChangesAsync();

                    //Fai il salvataggio della barra solo se la transazione corrente è di scarico
                    if (Model.TransformationModeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransformationTypes:Unload"))
                    {
                        if (Model.IsUdcHandled)
                        {
                            // The UDC number is stored only for unload rows handled by UDC; a null
                            // model value is stored as 0.
                            Model.Entity.UdcNumber = Model.ModelUdcNumber.GetValueOrDefault();
                            await App.DatabaseContext.SaveChangesAsync();
                        }
                    }
                    Application.Current.Dispatcher.Invoke((Action)delegate
                    {
                        MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveSuccess.Snackbar"));
                    });
                    (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).IsSavingRow = false;
                    (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).AddCommand.RaiseCanExecuteChanged();
                    // Clearing the override restores the normal cursor after a successful save.
                    Mouse.OverrideCursor = null;
                    return true;
                }

                // Existing rows: their edits are already tracked in the shared context, so saving
                // is all that is needed.
                await App.DatabaseContext.SaveChangesAsync();
                return true;
            }
            catch (Exception ex)
            {
                // Any failure, including the rethrows above, lands here: the saving state and
                // cursor are reset, an error snackbar is shown, and false is returned; the dialog
                // stays closed.
                Console.WriteLine(ex);
                if (SourceEditableListViewModel is ProductTransactionRowsEditableListViewModel rowsList)
                {
                    rowsList.IsSavingRow = false;
                    rowsList.AddCommand.RaiseCanExecuteChanged();
                }
                Mouse.OverrideCursor = null;
                Application.Current.Dispatcher.Invoke((Action)delegate
                {
                    MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar"));
                });
                return false;
            }

        }

        public override void OpenNotes()
        {
            // The notes view model works directly on the shared context's note sets for this row's
            // model.
            NotesViewModel<ProductTransactionRow, ProductTransactionRowModel> viewModel = new NotesViewModel<ProductTransactionRow, ProductTransactionRowModel>(App.DatabaseContext.NoteUsages, App.DatabaseContext.Notes, Model);

            NotesWindow nw = new NotesWindow(viewModel);

            // Opens the notes window as a dialog over this window, titled from the resource key.
            WindowsManager.OpenWindowDialog(nw, Window, App.Resources.GetByKey("Default.Tooltips.Notes.Text"));
        }

        private bool CanSwitchMode()
        {
            // Mode switching is allowed only when the model allows the mode to be edited.
            return Model.CanEditMode;
        }

        private void SwitchMode()
        {
            // Both type ids come from settings; the toggle moves between exactly these two.
            int defaultMode = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransformationTypes:Load");
            int liquidationMode = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransformationTypes:Unload");
            // If the current mode is neither of the two configured ids, nothing changes.
            if (Model.TransformationModeId == defaultMode)
            {
                Model.TransformationModeId = liquidationMode;
                // The numeric icon value and the translated type name update the toggle to show
                // unload mode; First throws if the id is not among the combo items.
                ModeButtonIcon = (PackIconKind)5661;
                ModeButtonText = ModeComboBoxItemsListViewModel.ModelsList.Where(x => x.Entity.Id == liquidationMode).First().Translated;
            }
            else if (Model.TransformationModeId == liquidationMode)
            {
                Model.TransformationModeId = defaultMode;
                ModeButtonIcon = (PackIconKind)2068;
                ModeButtonText = ModeComboBoxItemsListViewModel.ModelsList.Where(x => x.Entity.Id == defaultMode).First().Translated;
            }
        }

        /// <summary>
        /// Selects a deposit location, rules are based on Machine and TransactionType
        /// </summary>
        public void SetDepositLocation()
        {
            // Runs only when the UDC button is active, a deposit location is available and a
            // transformation mode is set; otherwise DepositLocationId is left as it is.
            if (Model.IsUdcButtonActive && Model.IsDepositLocationAvailable && !new int?(Model.TransformationModeId).IsNullOrZero())
            {
                using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // With lazy loading off, only the navigations named in Include are filled on
                    // the untracked results.
                    db.Configuration.LazyLoadingEnabled = false;
                    // Two separate reads of the same transaction load its machine and its deposit
                    // with locations; First throws if the transaction does not exist.
                    Machine transactionMachine = db.ProductTransactions.Include(x => x.Machine).Where(x => x.Id == Model.Entity.ProductTransactionId).AsNoTracking().First().Machine;
                    Deposit transactionDeposit = db.ProductTransactions.Include(x => x.Deposit).Include(x => x.Deposit.DepositLocations).Where(x => x.Id == Model.Entity.ProductTransactionId).AsNoTracking().First().Deposit;

                    int postMachineLocationTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositLocationTypes:PostMachine");
                    // Prefers the deposit location bound to the transaction's machine whose type
                    // is the post-machine type from settings.
                    DepositLocation selectedDepositLocation = transactionDeposit.DepositLocations.FirstOrDefault(x => x.MachineId == transactionMachine.Id && x.LocationTypeId == postMachineLocationTypeId);
                    if (selectedDepositLocation != null)
                    {
                        Model.DepositLocationId = selectedDepositLocation.Id;
                    }
                    else if (!transactionDeposit.DefaultInboundLocationId.IsNullOrZero())
                    {
                        Model.DepositLocationId = transactionDeposit.DefaultInboundLocationId ?? 0;
                    }
                }

                // Raised whenever the conditions held, even without a new value, so the computed
                // DepositLocation property is read again.
                NotifyPropertyChanged("DepositLocation");
            }
        }

    }
}
