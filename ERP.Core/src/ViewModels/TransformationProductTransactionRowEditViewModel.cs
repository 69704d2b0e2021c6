/*
 * Drives the edit dialog for one transformation row of a product transaction. The row is either a
 * load or an unload, and the two mode ids are read from application settings. The constructor
 * subscribes OnModelOrEntityPropertyChanged to both the model and its entity, and picks the
 * starting mode from the sign of MainQuantity. After that, the handler keeps product data, main
 * and alternative quantities and unit values in step, using Flag so its own writes do not start
 * another round. SaveAsync and CancelAsync both unsubscribe the handler first. They then either
 * reconcile the row's pallet links and save the shared App.DatabaseContext, or revert every
 * pending change in that context.
 */
using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using MaterialDesignThemes.Wpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Edit view model for a ProductTransactionRow wrapped in a ProductTransactionRowModel. The
    /// Save, Cancel and Delete behaviour from the base class is overridden for transformation rows,
    /// and several child list view models are exposed for the dialog's combo boxes and searches.
    /// </summary>
    public class TransformationProductTransactionRowEditViewModel : BaseEditViewModel<ProductTransactionRowModel, ProductTransactionRow>
    {
        #region Commands

        /// <summary>
        /// Created on first access. The command is enabled only while Model.CanEditMode is true, as
        /// checked by CanSwitchMode.
        /// </summary>
        public DelegateCommand SwitchModeCommand
        {
            get
            {
                if (_switchModeCommand == null)
                {
                    _switchModeCommand = new DelegateCommand(param => SwitchMode(), param => CanSwitchMode());
                }
                return _switchModeCommand;
            }
        }
        private DelegateCommand _switchModeCommand;

        /// <summary>
        /// Passes straight through to Model.ClearExternalCodes and has no execution condition.
        /// </summary>
        public DelegateCommand ClearExternalCodesCommand
        {
            get
            {
                if (_clearExternalCodesCommand == null)
                {
                    _clearExternalCodesCommand = new DelegateCommand(param => ClearExternalCodes());
                }
                return _clearExternalCodesCommand;
            }
        }
        private DelegateCommand _clearExternalCodesCommand;

        /// <summary>
        /// Each execution flips the pallet list's visibility; see ShowPalletsList for the extra
        /// unload step.
        /// </summary>
        public DelegateCommand ShowPalletsListCommand
        {
            get
            {
                if (_showPalletsListCommand == null)
                {
                    _showPalletsListCommand = new DelegateCommand(param => ShowPalletsList());
                }
                return _showPalletsListCommand;
            }
        }
        private DelegateCommand _showPalletsListCommand;

        /// <summary>
        /// The command parameter is expected to be the string "Icon" or "List"; any other value
        /// leaves the current view mode unchanged.
        /// </summary>
        public DelegateCommand SelectPalletsViewModeCommand
        {
            get
            {
                if (_selectPalletsViewModeCommand == null)
                {
                    _selectPalletsViewModeCommand = new DelegateCommand(param => SelectPalletsViewMode(param));
                }
                return _selectPalletsViewModeCommand;
            }
        }
        private DelegateCommand _selectPalletsViewModeCommand;

        #endregion

        /// <summary>
        /// The shared context is queried again on every read. The result is null when no deposit
        /// location has Model.DepositLocationId.
        /// </summary>
        public DepositLocation DepositLocation => App.DatabaseContext.DepositLocations.FirstOrDefault(x => x.Id == Model.DepositLocationId);

        /// <summary>
        /// Re-entry guard for the quantity and value conversion block in
        /// OnModelOrEntityPropertyChanged. While it is true, the PropertyChanged events raised by
        /// that block's own writes are ignored. This stops the conversion from bouncing back and
        /// forth between the main and alternative side. CancelAsync also holds it true while it
        /// reverts the context.
        /// </summary>
        private bool Flag { get; set; }

        #region Fields

        private bool _isProductionOrderRowsSearchListEnabled;
        private Dictionary<int, string> _certificationsComboItems;
        /// <summary>
        /// Backing store for InvoiceMeasureUnits. It is edited in place on every read, so a bound
        /// control keeps the same collection instance.
        /// </summary>
        public ObservableCollection<MeasureUnit> _invoiceMeasureUnits;

        #endregion Fields

        #region Window

        #region Properties

        public bool IsProductionOrderRowsSearchListEnabled
        {
            get
            {
                return _isProductionOrderRowsSearchListEnabled;
            }
            set
            {
                _isProductionOrderRowsSearchListEnabled = value;
                NotifyPropertyChanged(nameof(IsProductionOrderRowsSearchListEnabled));
            }
        }

        #endregion
        #endregion
        #region ViewModels

        #region Mode

        /// <summary>
        /// Lazily loaded list of the "TransformationTypes" combo items. The constructor and
        /// SwitchMode look up the current mode id here to get its translated text for
        /// ModeButtonText.
        /// </summary>
        private ComboBoxItemsListViewModel _modeComboBoxItemsListViewModel { get; set; }

        public ComboBoxItemsListViewModel ModeComboBoxItemsListViewModel
        {
            get
            {
                if (_modeComboBoxItemsListViewModel == null)
                {
                    _modeComboBoxItemsListViewModel = new ComboBoxItemsListViewModel("TransformationTypes", "Name");
                }
                return _modeComboBoxItemsListViewModel;
            }
            set
            {
                _modeComboBoxItemsListViewModel = value;
                NotifyPropertyChanged(nameof(ModeComboBoxItemsListViewModel));
            }
        }

        #endregion

        #region Deposits
        /// <summary>
        /// Each child list view model below follows the same pattern: it is created on first read
        /// and replaced only through the setter, which raises change notification.
        /// </summary>
        private DynaDepositsEditableListViewModel _depositsEditableListViewModel { get; set; }

        public DynaDepositsEditableListViewModel DepositsEditableListViewModel
        {
            get
            {
                if (_depositsEditableListViewModel == null)
                {
                    _depositsEditableListViewModel = new DynaDepositsEditableListViewModel();
                }
                return _depositsEditableListViewModel;
            }
            set
            {
                _depositsEditableListViewModel = value;
                NotifyPropertyChanged(nameof(DepositsEditableListViewModel));
            }
        }

        #endregion

        #region Certifications

        /// <summary>
        /// Built once per view model and not refreshed afterwards. Only certifications that are not
        /// deleted are included, each keyed by Id with text "Code - Description"; for example, code
        /// "C1" and description "Oak" give "C1 - Oak". The CertificationModel is disposed as soon
        /// as the dictionary is built.
        /// </summary>
        public Dictionary<int, string> CertificationsComboItems
        {
            get
            {
                if (_certificationsComboItems == null)
                {
                    using (CertificationModel certificationModel = new CertificationModel())
                    {
                        _certificationsComboItems = certificationModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Text = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Text);
                    }
                }

                return _certificationsComboItems;
            }
        }
        #endregion

        #region Product Group
        private ProductGroupsEditableListViewModel _productGroupsEditableListViewModel { get; set; }

        public ProductGroupsEditableListViewModel ProductGroupsEditableListViewModel
        {
            get
            {
                if (_productGroupsEditableListViewModel == null)
                {
                    _productGroupsEditableListViewModel = new ProductGroupsEditableListViewModel();
                }
                return _productGroupsEditableListViewModel;
            }
            set
            {
                _productGroupsEditableListViewModel = value;
                NotifyPropertyChanged(nameof(ProductGroupsEditableListViewModel));
            }
        }

        #endregion

        #region Product Category
        private ProductCategoriesEditableListViewModel _productCategoriesEditableListViewModel { get; set; }

        public ProductCategoriesEditableListViewModel ProductCategoriesEditableListViewModel
        {
            get
            {
                if (_productCategoriesEditableListViewModel == null)
                {
                    _productCategoriesEditableListViewModel = new ProductCategoriesEditableListViewModel();
                }
                return _productCategoriesEditableListViewModel;
            }
            set
            {
                _productCategoriesEditableListViewModel = value;
                NotifyPropertyChanged(nameof(ProductCategoriesEditableListViewModel));
            }
        }

        #endregion

        #region Measure Units
        private MeasureUnitsEditableListViewModel _measureUnitsEditableListViewModel { get; set; }

        public MeasureUnitsEditableListViewModel MeasureUnitsEditableListViewModel
        {
            get
            {
                if (_measureUnitsEditableListViewModel == null)
                {
                    _measureUnitsEditableListViewModel = new MeasureUnitsEditableListViewModel();
                }
                return _measureUnitsEditableListViewModel;
            }
            set
            {
                _measureUnitsEditableListViewModel = value;
                NotifyPropertyChanged(nameof(MeasureUnitsEditableListViewModel));
            }
        }

        /// <summary>
        /// Recomputed on every read from the row's current MainMeasureUnitId and
        /// AlternativeMeasureUnitId. A unit is added when its id is non-zero and it is not already
        /// present, and every other unit is then removed. For example, with main 3 and alternative
        /// 5 and a previous list of [3, 7], the adds give [3, 7, 5] and the removal loop leaves [3,
        /// 5]. First() throws if a non-zero id has no matching MeasureUnit in the shared context.
        /// </summary>
        public ObservableCollection<MeasureUnit> InvoiceMeasureUnits
        {
            get
            {
                if (_invoiceMeasureUnits == null)
                {
                    _invoiceMeasureUnits = new ObservableCollection< MeasureUnit>();
                }

                if (Model.Entity.MainMeasureUnitId != 0)
                {
                    var MainMeasureUnit = App.DatabaseContext.MeasureUnits.Where(x => x.Id == Model.Entity.MainMeasureUnitId).First();

                    if (!_invoiceMeasureUnits.Contains(MainMeasureUnit))
                    {
                        _invoiceMeasureUnits.Add(MainMeasureUnit);
                    }
                    
                }
                if (Model.Entity.AlternativeMeasureUnitId != 0)
                {
                    var AlternativeMeasureUnit = App.DatabaseContext.MeasureUnits.Where(x => x.Id == Model.Entity.AlternativeMeasureUnitId).First();

                    if (!_invoiceMeasureUnits.Contains(AlternativeMeasureUnit))
                    {
                        _invoiceMeasureUnits.Add(AlternativeMeasureUnit);
                    }
                }

                // Count() is evaluated on every pass because the list shrinks inside the loop.
                for(var i = 0; i < _invoiceMeasureUnits.Count(); i++)
                {
                    if(_invoiceMeasureUnits[i].Id != Model.Entity.MainMeasureUnitId && _invoiceMeasureUnits[i].Id != Model.Entity.AlternativeMeasureUnitId)
                    {
                        _invoiceMeasureUnits.RemoveAt(i);
                        // After RemoveAt the next element shifts into index i, so i is stepped
                        // back to check that element on the next pass.
                        i--;
                    }
                }

                // When exactly two entries remain and their hash codes match, the second is
                // dropped so the unit is listed only once.
                if(_invoiceMeasureUnits.Count == 2 && _invoiceMeasureUnits[0].GetHashCode() == _invoiceMeasureUnits[1].GetHashCode())
                {
                    _invoiceMeasureUnits.RemoveAt(1);
                }

                return _invoiceMeasureUnits;
            }
        }

        #endregion

        #region Mode Button
        private string _modeButtonText;
        /// <summary>
        /// Holds the translated name of the current mode. It is set by the constructor and by
        /// SwitchMode, never from the view.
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
                NotifyPropertyChanged(nameof(ModeButtonText));
            }
        }

        /// <summary>
        /// ChevronRight marks load mode and ChevronLeft marks unload mode, matching the assignments
        /// in the constructor and SwitchMode.
        /// </summary>
        private PackIconKind _modeButtonIcon;
        public PackIconKind ModeButtonIcon
        {
            get
            {
                return _modeButtonIcon;
            }
            set
            {
                _modeButtonIcon = value;
                NotifyPropertyChanged(nameof(ModeButtonIcon));
            }
        }
        #endregion


        #region Products

        private ProductsSearchListViewModel _productsSearchListViewModel;
        /// <summary>
        /// Created on first read and seeded with the row's current ProductId and the dialog Window.
        /// Two behaviours are attached only at creation.
        /// </summary>
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Model.Entity.ProductId, Window);

                    // The lambda reads FilterModelProductGroupId each time the query runs, so a
                    // change to the filter's group applies to the next search. A group of 0 or
                    // null means no group filter.
                    _productsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => (FilterModelProductGroupId == 0 || FilterModelProductGroupId == null || x.ProductGroupId == FilterModelProductGroupId));

                    // Selecting a product copies its ProductGroupId into the filter model. Later
                    // searches are then narrowed to that group until the filter is changed again.
                    _productsSearchListViewModel.OnSelectedModelChanged += (productModel) =>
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
        /// Reads the backing field rather than the lazy property. It relies on the search list
        /// having been created, as it has been by the time the where expression above runs a query.
        /// </summary>
        public int? FilterModelProductGroupId => (_productsSearchListViewModel.FilterViewModel.FilterModel as ProductFilterModel).ProductGroupId;


        #endregion

        #region Production Order Rows

        private ProductionOrderRowsSearchListViewModel _productionOrderRowsSearchListViewModel;
        public ProductionOrderRowsSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get
            {
                if (_productionOrderRowsSearchListViewModel == null)
                {
                    // A null ProductionOrderRowId is passed as 0.
                    _productionOrderRowsSearchListViewModel = new ProductionOrderRowsSearchListViewModel(Model.Entity.ProductionOrderRowId.GetValueOrDefault(), Window);
                }
                return _productionOrderRowsSearchListViewModel;
            }
            set
            {
                _productionOrderRowsSearchListViewModel = value;
                NotifyPropertyChanged(nameof(ProductionOrderRowsSearchListViewModel));
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Order matters here. Handlers are attached first, and IsConstructorRunning stays true
        /// until the mode, pallet subscriptions and totals are set up. Those model properties can
        /// therefore tell this setup apart from later user edits.
        /// </summary>
        public TransformationProductTransactionRowEditViewModel(IEditableListViewModel<ProductTransactionRowModel, ProductTransactionRow> editableListViewModel, ProductTransactionRowModel model) : base(editableListViewModel, model)
        {
            InitializeViewModel();
            Model.SetPropertyChangedEvents();

            Model.IsConstructorRunning = true;
            Model.TransformationProductTransactionRowPalletsEditableListViewModel = null;
            Model.PropertyChanged += OnModelOrEntityPropertyChanged;
            Model.Entity.PropertyChanged += OnModelOrEntityPropertyChanged;
            // Raised once so bound views pick up the pallet total before any pallet events have
            // been wired.
            Model.NotifyPropertyChanged(nameof(Model.TotalPalletQuantity));

            // A positive MainQuantity starts the row in load mode. Zero or a negative quantity
            // starts it in unload mode.
            if (Model.Entity.MainQuantity > 0)
            {
                Model.RefreshTransformationModeId = false;
                Model.TransformationModeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransformationTypes:Load");

                if (Model.IsUdcHandled)
                {
                    foreach (ProductTransactionRowPallet productTransactionRowPallet in Model.Entity.ProductTransactionRowPallets)
                    {
                        // Subscriptions are made before the Quantity notification below, so that
                        // notification reaches Model.OnProductTransactionRowPalletPropertyChanged.
                        productTransactionRowPallet.Pallet.PropertyChanged += Model.OnPalletPropertyChanged;
                        productTransactionRowPallet.PropertyChanged += Model.OnProductTransactionRowPalletPropertyChanged;
                    }

                    if (Model.Entity.ProductTransactionRowPallets.Count > 0)
                    {
                        // The row's deposit location is taken from the first pallet, or 0 when
                        // that pallet has no DepositLocationId.
                        Model.AssignDepositLocationId = false;
                        Model.DepositLocationId = Model.Entity.ProductTransactionRowPallets.First().Pallet.DepositLocationId.GetValueOrDefault();
                        // Raising Quantity on the first pallet lets the model's freshly attached
                        // handler recompute whatever it derives from pallet quantities.
                        Model.Entity.ProductTransactionRowPallets.First().NotifyPropertyChanged(nameof(ProductTransactionRowPallet.Quantity));
                    }
                }
            }
            else
            {
                // In unload mode every pallet starts checked, so all of them count toward
                // TotalPalletQuantity below.
                foreach (var productTransactionRowPalletModel in Model.TransformationProductTransactionRowPalletsEditableListViewModel.ModelsList)
                {
                    productTransactionRowPalletModel.IsChecked = true;
                }
                Model.RefreshTransformationModeId = false;
                Model.TransformationModeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransformationTypes:Unload");

                if (Model.IsUdcHandled)
                {
                    foreach (ProductTransactionRowPallet productTransactionRowPallet in Model.Entity.ProductTransactionRowPallets)
                    {
                        productTransactionRowPallet.Pallet.PropertyChanged += Model.OnPalletPropertyChanged;
                        productTransactionRowPallet.PropertyChanged += Model.OnProductTransactionRowPalletPropertyChanged;
                    }

                    if (Model.Entity.ProductTransactionRowPallets.Count > 0)
                    {
                        Model.Entity.ProductTransactionRowPallets.First().NotifyPropertyChanged(nameof(ProductTransactionRowPallet.Quantity));
                    }
                }

                // Sums the Quantity of every checked pallet; for example, pallets of 10 and 15
                // give a total of 25.
                Model.TotalPalletQuantity = Model.TransformationProductTransactionRowPalletsEditableListViewModel.ModelsList.Where(x => x.IsChecked).Sum(x => x.Entity.Quantity);
            }

            // First() throws if the mode id set above has no entry in the TransformationTypes
            // combo list.
            if(Model.TransformationModeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransformationTypes:Load"))
            {
                ModeButtonIcon = PackIconKind.ChevronRight;
                ModeButtonText = ModeComboBoxItemsListViewModel.ModelsList.Where(x => x.Entity.Id == Model.TransformationModeId).First().Translated;
            }
            else
            {
                ModeButtonIcon = PackIconKind.ChevronLeft;
                ModeButtonText = ModeComboBoxItemsListViewModel.ModelsList.Where(x => x.Entity.Id == Model.TransformationModeId).First().Translated;
            }

            // Cleared only after mode and pallet setup, so later changes are treated as user
            // edits.
            Model.IsConstructorRunning = false;
            Model.IsPalletsListIconsModeSelected = true;
            Model.NotifyPropertyChanged(nameof(Model.ForegroundColor));
        }       

        /// <summary>
        /// Walks up the SplittedFather chain recursively and returns the first non-empty Sscc. For
        /// example, if a child's father has an empty Sscc and the grandfather has "X", the result
        /// is "X". A father with a non-empty Sscc must exist somewhere up the chain.
        /// </summary>
        private string GetFatherSscc(ProductTransactionRowPalletModel productTransactionRowPalletModel)
        {
            if(productTransactionRowPalletModel.SplittedFather.Entity.Pallet.Sscc != "")
            {
                return productTransactionRowPalletModel.SplittedFather.Entity.Pallet.Sscc;
            }

            return GetFatherSscc(productTransactionRowPalletModel.SplittedFather);
        }

        #region Private Methods

        /// <summary>
        /// Handles events from both the model and its entity. It runs in four stages: copying data
        /// from a production order row, copying product master data, refreshing the category match,
        /// and converting quantities and values under the Flag guard. Every event reaches the
        /// fourth stage, but that stage acts only on the property names it tests.
        /// </summary>
        private void OnModelOrEntityPropertyChanged(System.Object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {

            if (e.PropertyName == nameof(ProductTransactionRow.ProductionOrderRowId) && !Model.Entity.ProductionOrderRowId.IsNullOrZero())
            {
                // First() throws if the production order row id is not found in the shared
                // context. The row's product is then pushed into the product search so the
                // selection matches.
                ProductionOrderRow productionOrderRow = App.DatabaseContext.ProductionOrderRows.First(x => x.Id == Model.Entity.ProductionOrderRowId);
                Model.Entity.ProductId = productionOrderRow.ProductId;
                this.ProductsSearchListViewModel.SetSelectedModel(Model.Entity.ProductId);
                Model.Entity.Discount1 = productionOrderRow.Discount1;
                Model.Entity.Discount2 = productionOrderRow.Discount2;
                Model.NotifyPropertyChanged(nameof(Model.Entity));
            }

            if (e.PropertyName == nameof(ProductTransactionRow.ProductId) && Model.Entity.ProductId != 0)
            {
                // The product is loaded from the shared context and its descriptions, dimensions,
                // measure units, grammage, category and certification are copied onto the row.
                // Null dimensions and grammage become 0.
                Model.Entity.Product = App.DatabaseContext.Products.First(x => x.Id == Model.Entity.ProductId);
                Model.Entity.Description2 = Model.Entity.Product.Description2;
                Model.Entity.Description1 = Model.Entity.Product.Description1;
                Model.Entity.Description3 = Model.Entity.Product.Description3;
                Model.Entity.Dimension1 = Model.Entity.Product.Dimension1.GetValueOrDefault();
                Model.Entity.Dimension2 = Model.Entity.Product.Dimension2.GetValueOrDefault();
                Model.Entity.Dimension3 = Model.Entity.Product.Dimension3.GetValueOrDefault();
                Model.Entity.MainMeasureUnitId = Model.Entity.Product.MainMeasureUnitId;
                Model.Entity.AlternativeMeasureUnitId = Model.Entity.Product.AlternativeMeasureUnitId;
                Model.Entity.Grammage = Model.Entity.Product.Grammage.GetValueOrDefault();
                Model.Entity.ProductCategoryId = Model.Entity.Product.ProductCategoryId;
                Model.Entity.CertificationId = Model.Entity.Product.CertificationId;

                // In load mode, choosing a new product discards both unit values, so an old price
                // is never kept for a different product.
                if (Model.IsLoad)
                {
                    Model.Entity.ValuePerUnit = 0;
                    Model.AlternativeValuePerUnit = 0;
                }

                // These model properties depend on the product, so bound views are told to re-read
                // them.
                Model.NotifyPropertyChanged(nameof(Model.IsUdcHandled));
                Model.NotifyPropertyChanged(nameof(Model.IsUdcButtonActive));
                Model.NotifyPropertyChanged(nameof(Model.Entity));
            }

            // The category can change from the product copy above or from a direct edit; either
            // way the match against the transaction type is re-evaluated.
            if (e.PropertyName == nameof(ProductTransactionRow.ProductCategoryId))
            {
                Model.NotifyPropertyChanged(nameof(Model.IsCategoryMatchingTransactionType));
            }

            // Every write below raises PropertyChanged again on the model or entity. With Flag
            // set, those events skip this block. For example, typing MainQuantity 100 computes
            // AlternativeQuantity, and that write's event does not recompute MainQuantity from the
            // rounded alternative.
            if (!Flag)
            {
                Flag = true;

                if (Model.IsLoad)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // A separate untracked context is opened just to read the product group's
                        // DecimalsNumber. With no product selected, rounding uses 2 decimals.
                        var decimalsNumber = MathExtensions.IsNullOrZero(Model.Entity.ProductId) ? 2 : dbContext.Products.Include("ProductGroup").Where(x => x.Id == Model.Entity.ProductId).AsNoTracking().First().ProductGroup.DecimalsNumber;

                        if (e.PropertyName == nameof(ProductTransactionRow.MainQuantity))
                        {
                            // Converts main to alternative and rounds to the group's decimals; for
                            // example, a converted 33.3333 with 2 decimals becomes 33.33. The row
                            // and a context are then passed to CustomizedCode after the quantity
                            // changes.
                            Model.Entity.AlternativeQuantity = Math.Round(MeasureUnitModel.ConvertTo(Model.Entity.ProductId, Model.Entity.MainMeasureUnitId, Model.Entity.AlternativeMeasureUnitId, Model.Entity.Dimension1, Model.Entity.Dimension2, Model.Entity.Grammage.GetValueOrDefault(), Model.Entity.MainQuantity), decimalsNumber);
                            CustomizedCode.SetTransformationIsClosedDallavik(dbContext, Model.Entity);
                        }
                        else if (e.PropertyName == nameof(ProductTransactionRow.MainMeasureUnitId))
                        {
                            Model.Entity.AlternativeQuantity = Math.Round(MeasureUnitModel.ConvertTo(Model.Entity.ProductId, Model.Entity.MainMeasureUnitId, Model.Entity.AlternativeMeasureUnitId, Model.Entity.Dimension1, Model.Entity.Dimension2, Model.Entity.Grammage.GetValueOrDefault(), Model.Entity.MainQuantity), decimalsNumber);
                            // Keeps the row's total value the same in both units. For example,
                            // ValuePerUnit 2, MainQuantity 100 and AlternativeQuantity 50 give an
                            // AlternativeValuePerUnit of 4. A zero alternative quantity yields 0
                            // instead of dividing by zero.
                            Model.AlternativeValuePerUnit = Model.Entity.AlternativeQuantity != 0 ? Model.Entity.ValuePerUnit * Model.Entity.MainQuantity / Model.Entity.AlternativeQuantity : 0;
                        }
                        else if (e.PropertyName == nameof(ProductTransactionRow.ValuePerUnit))
                        {
                            Model.AlternativeValuePerUnit = Model.Entity.AlternativeQuantity != 0 ? Model.Entity.ValuePerUnit.GetValueOrDefault() * Model.Entity.MainQuantity / Model.Entity.AlternativeQuantity : 0;
                        }
                        else if (e.PropertyName == nameof(ProductTransactionRow.AlternativeQuantity))
                        {
                            // The reverse of the main-quantity case: the alternative quantity
                            // drives MainQuantity, converting from the alternative unit to the
                            // main unit.
                            Model.Entity.MainQuantity = Math.Round(MeasureUnitModel.ConvertTo(Model.Entity.ProductId, Model.Entity.AlternativeMeasureUnitId, Model.Entity.MainMeasureUnitId, Model.Entity.Dimension1, Model.Entity.Dimension2, Model.Entity.Grammage.GetValueOrDefault(), Model.Entity.AlternativeQuantity), decimalsNumber);
                            CustomizedCode.SetTransformationIsClosedDallavik(dbContext, Model.Entity);
                        }
                        else if (e.PropertyName == nameof(ProductTransactionRow.AlternativeMeasureUnitId))
                        {
                            Model.Entity.MainQuantity = Math.Round(MeasureUnitModel.ConvertTo(Model.Entity.ProductId, Model.Entity.AlternativeMeasureUnitId, Model.Entity.MainMeasureUnitId, Model.Entity.Dimension1, Model.Entity.Dimension2, Model.Entity.Grammage.GetValueOrDefault(), Model.Entity.AlternativeQuantity), decimalsNumber);
                            // Inverse of the value rule above. For example,
                            // AlternativeValuePerUnit 4, AlternativeQuantity 50 and MainQuantity
                            // 100 give a ValuePerUnit of 2. A zero main quantity yields 0.
                            Model.Entity.ValuePerUnit = Model.Entity.MainQuantity != 0 ? Model.AlternativeValuePerUnit.GetValueOrDefault() * Model.Entity.AlternativeQuantity / Model.Entity.MainQuantity : 0;
                        }
                        else if (e.PropertyName == nameof(ProductTransactionRowModel.AlternativeValuePerUnit))
                        {
                            Model.Entity.ValuePerUnit = Model.Entity.MainQuantity != 0 ? Model.AlternativeValuePerUnit * Model.Entity.AlternativeQuantity / Model.Entity.MainQuantity : 0;
                        }
                    }
                }

                // Unload rows only keep the two quantities in step. A change to a quantity or to
                // its unit converts to the other side, and unit values are not touched.
                if (Model.IsUnload)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var decimalsNumber = MathExtensions.IsNullOrZero(Model.Entity.ProductId) ? 2 : dbContext.Products.Include("ProductGroup").Where(x => x.Id == Model.Entity.ProductId).AsNoTracking().First().ProductGroup.DecimalsNumber;

                        if (e.PropertyName == nameof(ProductTransactionRow.MainQuantity) || e.PropertyName == nameof(ProductTransactionRow.MainMeasureUnitId))
                        {
                            Model.Entity.AlternativeQuantity = Math.Round(MeasureUnitModel.ConvertTo(Model.Entity.ProductId, Model.Entity.MainMeasureUnitId, Model.Entity.AlternativeMeasureUnitId, Model.Entity.Dimension1, Model.Entity.Dimension2, Model.Entity.Grammage.GetValueOrDefault(), Model.Entity.MainQuantity), decimalsNumber);
                        }
                        else if (e.PropertyName == nameof(ProductTransactionRow.AlternativeQuantity) || e.PropertyName == nameof(ProductTransactionRow.AlternativeMeasureUnitId))
                        {
                            Model.Entity.MainQuantity = Math.Round(MeasureUnitModel.ConvertTo(Model.Entity.ProductId, Model.Entity.AlternativeMeasureUnitId, Model.Entity.MainMeasureUnitId, Model.Entity.Dimension1, Model.Entity.Dimension2, Model.Entity.Grammage.GetValueOrDefault(), Model.Entity.AlternativeQuantity), decimalsNumber);
                        }
                    }
                }

                // Released so the next user edit is converted again.
                Flag = false;
            }
        }

        /// <summary>
        /// Toggles the pallet list. In unload mode it also sets IsMainQuantityAutoUpdated, which is
        /// true only when TransformationMainQuantity equals the current pallet total.
        /// </summary>
        private void ShowPalletsList()
        {
            Model.IsPalletsListVisible = !Model.IsPalletsListVisible;

            if (Model.IsUnload)
            {
                Model.IsMainQuantityAutoUpdated = Model.TransformationMainQuantity == Model.TotalPalletQuantity;
            }
        }

        private void SelectPalletsViewMode(object param)
        {
            if (param.ToString() == "Icon")
            {
                Model.IsPalletsListIconsModeSelected = true;
            }
            else if (param.ToString() == "List")
            {
                Model.IsPalletsListIconsModeSelected = false;
            }
        }
        #endregion

        #region Public Methods

        public void ClearExternalCodes()
        {
            Model.ClearExternalCodes();
        }
        #endregion

        #region Save, Cancel, Delete

        /// <summary>
        /// Saving needs a matching category and a valid model. A UDC-handled row with a positive
        /// quantity also needs its pallet total to equal the transformation quantity. For example,
        /// a quantity of 30 against pallets of 10 and 15 (total 25) blocks saving.
        /// </summary>
        public override bool CanSave()
        {
            return Model.IsCategoryMatchingTransactionType && Model.Validate() && (Model.Entity.MainQuantity <= 0 || !Model.IsUdcHandled || Model.TotalPalletQuantity == Model.TransformationMainQuantity);
        }

        /// <summary>
        /// Runs on the shared App.DatabaseContext with two SaveChanges calls. The first persists
        /// the pallet reconciliation, and the second persists links, UDC number and SSCCs, which
        /// rely on the ids the first save leaves on the row and pallets.
        /// </summary>
        public async override Task<bool> SaveAsync()
        {
            try
            {
                // The wait cursor and IsSavingRow stay set until either exit path resets them.
                // Refreshing AddCommand lets the parent list disable adding while the save runs.
                Mouse.OverrideCursor = Cursors.Wait;
                (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).IsSavingRow = true;
                (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).AddCommand.RaiseCanExecuteChanged();

                // The dialog closes before any database work, so a failure is reported only
                // through the snackbar. On failure the cursor override and IsSavingRow are reset.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => { CloseDialog(); }));
                // Unsubscribed before the pallet and entity edits below, so those edits do not
                // trigger quantity or value conversions.
                Model.PropertyChanged -= OnModelOrEntityPropertyChanged;
                Model.Entity.PropertyChanged -= OnModelOrEntityPropertyChanged;

                // In load mode, pallet rows still on the entity but no longer in the editable list
                // are dropped, together with their pallets.
                if (Model.TransformationModeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransformationTypes:Load"))
                {
                    //Load In

                    var productTransactionRowPalletEntitiesToRemove = Model.Entity.ProductTransactionRowPallets.Except(Model.TransformationProductTransactionRowPalletsEditableListViewModel.ModelsList.Select(x => x.Entity)).ToList();

                    App.DatabaseContext.Pallets.RemoveRange(productTransactionRowPalletEntitiesToRemove.Select(x => x.Pallet));
                    // Always takes element 0 and removes it from the context, the entity's
                    // collection and the working list until the working list is empty.
                    while (productTransactionRowPalletEntitiesToRemove.Count() > 0)
                    {
                        App.DatabaseContext.ProductTransactionRowPallets.Remove(productTransactionRowPalletEntitiesToRemove[0]);
                        Model.Entity.ProductTransactionRowPallets.Remove(productTransactionRowPalletEntitiesToRemove[0]);
                        productTransactionRowPalletEntitiesToRemove.Remove(productTransactionRowPalletEntitiesToRemove[0]);
                    }
                }
                else if (Model.TransformationModeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransformationTypes:Unload"))
                {
                    // Copied into a list so the loop below can remove items from ModelsList while
                    // iterating.
                    var fathers = new List<ProductTransactionRowPalletModel>(Model.TransformationProductTransactionRowPalletsEditableListViewModel.ModelsList.Where(x => x.HasJustBeenSplitted));

                    foreach (var productTransactionRowPalletModel in fathers)
                    {
                        // For each just-split pallet, the father pallet is marked downloaded and
                        // the new pallet is linked inbound to this row. Checked pallets are also
                        // linked outbound, and unchecked ones are dropped from the row.
                        productTransactionRowPalletModel.Entity.Pallet.FatherPallet.HasBeenDownloaded = true;
                        productTransactionRowPalletModel.Entity.Pallet.InboundProductTransactionRow = Model.Entity;
                        // Setting the navigation property along with the id lets Entity Framework
                        // fix up the key at SaveChanges when the row itself is still new.
                        productTransactionRowPalletModel.Entity.Pallet.InboundProductTransactionRowId = Model.Entity.Id;

                        if (productTransactionRowPalletModel.IsChecked)
                        {
                            productTransactionRowPalletModel.Entity.Pallet.OutboundProductTransactionRow = Model.Entity;
                            productTransactionRowPalletModel.Entity.Pallet.OutboundProductTransactionRowId = Model.Entity.Id;
                        }
                        else
                        {
                            Model.Entity.ProductTransactionRowPallets.Remove(productTransactionRowPalletModel.Entity);
                            Model.TransformationProductTransactionRowPalletsEditableListViewModel.ModelsList.Remove(productTransactionRowPalletModel);
                            App.DatabaseContext.ProductTransactionRowPallets.Remove(productTransactionRowPalletModel.Entity);
                        }
                    }

                    //Remove
                    var filteredTransformationProductTransactionRowPalletsModelsList = new List<ProductTransactionRowPalletModel>(Model.TransformationProductTransactionRowPalletsEditableListViewModel.ModelsList.Where(x => !x.IsChecked));
                    // Unchecked pallets are split into two groups. Those already stored (non-zero
                    // Id) have their download state and outbound link undone. Unstored ones are
                    // only discarded.
                    var allSscc = new List<ProductTransactionRowPalletModel>(filteredTransformationProductTransactionRowPalletsModelsList.Where(x => x.Entity.Id != 0));
                    filteredTransformationProductTransactionRowPalletsModelsList = new List<ProductTransactionRowPalletModel>(filteredTransformationProductTransactionRowPalletsModelsList.Except(allSscc));

                    foreach (var productTransactionRowPalletModel in allSscc.ToList())
                    {
                        if (productTransactionRowPalletModel.Entity.Pallet == null)
                        {
                            // The pallet is loaded on demand so its flags can be reset even when
                            // the navigation property was not loaded.
                            productTransactionRowPalletModel.Entity.Pallet = App.DatabaseContext.Pallets.Where(x => x.Id == productTransactionRowPalletModel.Entity.PalletId).First();
                        }
                        productTransactionRowPalletModel.Entity.Pallet.HasBeenDownloaded = false;
                        productTransactionRowPalletModel.Entity.Pallet.OutboundProductTransactionRow = null;
                        productTransactionRowPalletModel.Entity.Pallet.OutboundProductTransactionRowId = null;
                        Model.Entity.ProductTransactionRowPallets.Remove(productTransactionRowPalletModel.Entity);
                        Model.TransformationProductTransactionRowPalletsEditableListViewModel.ModelsList.Remove(productTransactionRowPalletModel);
                    }
                    App.DatabaseContext.ProductTransactionRowPallets.RemoveRange(allSscc.Select(x => x.Entity));

                    // The just-split fathers are excluded here, because they were already handled
                    // in the loop above.
                    foreach (var productTransactionRowPalletModel in filteredTransformationProductTransactionRowPalletsModelsList.ToList().Except(fathers))
                    {
                        productTransactionRowPalletModel.Entity.IsDeleted = true;
                        Model.TransformationProductTransactionRowPalletsEditableListViewModel.ModelsList.Remove(productTransactionRowPalletModel);
                    }

                    // Removes every unstored unchecked row pallet from the context, fathers
                    // included; for an entity still in the Added state, Entity Framework removal
                    // detaches it instead of issuing a delete.
                    App.DatabaseContext.ProductTransactionRowPallets.RemoveRange(filteredTransformationProductTransactionRowPalletsModelsList.Select(x => x.Entity));

                    // Only checked pallets remain in ModelsList at this point. Each is linked
                    // outbound to this row, marked downloaded, and has its split marker cleared.
                    foreach(var productTransactionRowPalletModel in Model.TransformationProductTransactionRowPalletsEditableListViewModel.ModelsList)
                    {
                        productTransactionRowPalletModel.Entity.Pallet.OutboundProductTransactionRow = Model.Entity;
                        productTransactionRowPalletModel.Entity.Pallet.OutboundProductTransactionRowId = Model.Entity.Id;
                        productTransactionRowPalletModel.Entity.Pallet.HasBeenDownloaded = true;
                        productTransactionRowPalletModel.HasJustBeenSplitted = false;
                    }
                }

                // The linked production order row takes the row's IsClosed value, and is loaded
                // first if its navigation property is empty.
                if (Model.Entity.ProductionOrderRowId != null)
                {
                    if (Model.Entity.ProductionOrderRow == null)
                    {
                        Model.Entity.ProductionOrderRow = App.DatabaseContext.ProductionOrderRows.Where(x => x.Id == Model.Entity.ProductionOrderRowId).First();
                    }

                    Model.Entity.ProductionOrderRow.IsClosed = Model.Entity.IsClosed;
                }

                App.DatabaseContext.SaveChanges();

                if (Model.TransformationModeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransformationTypes:Unload"))
                {
                    if (Model.IsUdcHandled)
                    {
                        //Unload Out
                        Model.Entity.UdcNumber = Model.ModelUdcNumber.GetValueOrDefault();
                    }
                }

                // Runs after the first save, so Model.Entity.Id holds the stored id. Pallets with
                // no inbound row yet get this row as inbound.
                foreach (var productTransactionRowPalletModel in Model.TransformationProductTransactionRowPalletsEditableListViewModel.ModelsList.Where(x => x.Entity.Pallet != null && x.Entity.Pallet.InboundProductTransactionRowId is null).ToList())
                {
                    productTransactionRowPalletModel.Entity.Pallet.InboundProductTransactionRow = Model.Entity;
                    productTransactionRowPalletModel.Entity.Pallet.InboundProductTransactionRowId = Model.Entity.Id;
                }

                // Queries the database for every pallet with an empty Sscc, not only this row's
                // pallets. Each one gets an SSCC built from its id, and its Barcode is set to the
                // same value.
                foreach (var pallet in App.DatabaseContext.Pallets.Where(x => x.Sscc == ""))
                {
                    pallet.Sscc = Utility.BuildSscc(pallet.Id, false);
                    pallet.Barcode = pallet.Sscc;
                }
                Model.IsPalletsListVisible = true;
                Model.NotifyPropertyChanged(nameof(Model.ModelUdcNumber));

                App.DatabaseContext.SaveChanges();

                // The dialog is already closed, so the snackbar is the only feedback for success
                // or failure.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => { MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveSuccess.Snackbar", "")); }));
                (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).IsSavingRow = false;
                (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).AddCommand.RaiseCanExecuteChanged();
                Mouse.OverrideCursor = null;
                return true;
            }
            catch (Exception e)
            {
                // On any exception the error goes to the console and an error snackbar is shown.
                // The cursor and IsSavingRow are reset as on success, and false is returned; the
                // dialog stays closed.
                System.Console.WriteLine(e);
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => { MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")); }));
                (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).IsSavingRow = false;
                (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).AddCommand.RaiseCanExecuteChanged();
                Mouse.OverrideCursor = null;
                return false;
            }
        }

        /// <summary>
        /// Opens the notes dialog for this row, using the shared context's note and note-usage
        /// sets, with this view model's Window as owner.
        /// </summary>
        public override void OpenNotes(object param)
        {
            var notesViewModel = new NotesViewModel<ProductTransactionRow, ProductTransactionRowModel>(App.DatabaseContext.NoteUsages, App.DatabaseContext.Notes, Model);

            var notesWindow = new UserControls.ApplicationFunctionalities.Templates.Windows.NotesWindow(notesViewModel);

            WindowsManager.OpenWindowDialog(notesWindow, Window, App.Resources.GetByKey("Default.Tooltips.Notes.Text"));
        }

        /// <summary>
        /// Rolls back by resetting the tracked state of the whole shared App.DatabaseContext, then
        /// reloads this row and its pallet rows from the database.
        /// </summary>
        public async override Task CancelAsync()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => { CloseDialog(); }));
            Model.PropertyChanged -= OnModelOrEntityPropertyChanged;
            Model.Entity.PropertyChanged -= OnModelOrEntityPropertyChanged;
            Model.UnsetPropertyChangedEvents();

            foreach (ProductTransactionRowPallet productTransactionRowPallet in Model.Entity.ProductTransactionRowPallets)
            {
                productTransactionRowPallet.PropertyChanged -= Model.OnProductTransactionRowPalletPropertyChanged;
            }

            Flag = true;

            // Every changed entry in the shared context is reverted, including pending edits that
            // do not belong to this row. The entries are materialized into a list first because
            // their states change inside the loop.
            List<System.Data.Entity.Infrastructure.DbEntityEntry> dbEntityEnties = App.DatabaseContext.ChangeTracker.Entries().Where(x => x.State != System.Data.Entity.EntityState.Unchanged).ToList();
            foreach (System.Data.Entity.Infrastructure.DbEntityEntry dbEntityEntry in dbEntityEnties)
            {
                switch (dbEntityEntry.State)
                {   // Under the covers, changing the state of an entity from Modified to Unchanged first sets the values of all   
                    // properties to the original values that were read from the database when it was queried, and then marks the   
                    // entity as Unchanged. This is because Modified entities must always have a value set for every property.   
                    // Setting it this way ensures store-generated values are conisdered and also that entities that where marked  
                    // as modified but have not had any values changed are correctly saved as unchanged.   
                    case System.Data.Entity.EntityState.Modified:
                        dbEntityEntry.CurrentValues.SetValues(dbEntityEntry.OriginalValues);
                        dbEntityEntry.State = System.Data.Entity.EntityState.Unchanged;
                        break;
                    case System.Data.Entity.EntityState.Added:
                        // Newly added entities are detached so they are never inserted, and
                        // deleted ones return to Unchanged so they survive.
                        dbEntityEntry.State = System.Data.Entity.EntityState.Detached;
                        break;
                    case System.Data.Entity.EntityState.Deleted:
                        dbEntityEntry.State = System.Data.Entity.EntityState.Unchanged;
                        break;
                }
            }

            Flag = false;

            foreach (ProductTransactionRowPallet productTransactionRowPallet in Model.Entity.ProductTransactionRowPallets)
            {
                productTransactionRowPallet.PropertyChanged -= Model.OnProductTransactionRowPalletPropertyChanged;
            }

            // Reload replaces the row's scalar values with the stored ones. The refresh with
            // StoreWins then overwrites the pallet rows' values with the stored ones.
            await App.DatabaseContext.Entry(Model.Entity).ReloadAsync();

            ((System.Data.Entity.Infrastructure.IObjectContextAdapter)App.DatabaseContext).ObjectContext.Refresh(System.Data.Entity.Core.Objects.RefreshMode.StoreWins, Model.Entity.ProductTransactionRowPallets);

            Model.IsPalletsListVisible = true;

        }

        /// <summary>
        /// Deletion is allowed only while none of the row's pallets have been used, as reported by
        /// the pallet list view model.
        /// </summary>
        public override bool CanDelete()
        {
            return !Model.TransformationProductTransactionRowPalletsEditableListViewModel.HasPalletsBeenUsed;
        }

        /// <summary>
        /// Deletes through the model on the shared context and removes the row from the parent
        /// list. The parent's HasRows and Deposit notifications are then raised, plus HolderDeposit
        /// for transfer rows or Machine for transformation rows.
        /// </summary>
        public override void Delete()
        {
            Model.Delete(App.DatabaseContext);
            SourceEditableListViewModel.ModelsList.Remove(Model);
            NotifyPropertyChanged(nameof(SourceEditableListViewModel));
            (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).Model.NotifyPropertyChanged(nameof(ProductTransactionModel.HasRows));
            (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).Model.Entity.NotifyPropertyChanged(nameof(ProductTransaction.Deposit));

            if (Model.IsTransfer)
            {
                (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).Model.Entity.NotifyPropertyChanged(nameof(ProductTransactionRow.HolderDeposit));
            }
            else if (Model.IsTransformation)
            {
                (SourceEditableListViewModel as ProductTransactionRowsEditableListViewModel).Model.Entity.NotifyPropertyChanged(nameof(ProductTransactionRow.Machine));
            }

        }

        #endregion

        #region Mode

        /// <summary>
        /// Backs SwitchModeCommand's enable state.
        /// </summary>
        private bool CanSwitchMode()
        {
            return Model.CanEditMode;
        }

        /// <summary>
        /// Flips between the two configured mode ids and updates the button icon and text to match.
        /// A mode id equal to neither setting is left unchanged.
        /// </summary>
        private void SwitchMode()
        {
            int load = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransformationTypes:Load");
            int unload = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransformationTypes:Unload");

            if (Model.TransformationModeId == load)
            {
                Model.TransformationModeId = unload;
                ModeButtonIcon = PackIconKind.ChevronLeft;
                ModeButtonText = ModeComboBoxItemsListViewModel.ModelsList.Where(x => x.Entity.Id == unload).First().Translated;
            }
            else if (Model.TransformationModeId == unload)
            {
                Model.TransformationModeId = load;
                ModeButtonIcon = PackIconKind.ChevronRight;
                ModeButtonText = ModeComboBoxItemsListViewModel.ModelsList.Where(x => x.Entity.Id == load).First().Translated;

                // Only switching back to load calls ShowPalletsList, which flips the pallet list's
                // visibility.
                ShowPalletsList();
            }
        }
        #endregion

    }

}
