/*
 * Drives the edit screen for a bag bill of materials. It wraps a BomModel loaded in this view
 * model's DbContext and exposes search lists and lookup dictionaries for the form, most of them
 * built on first read and cached in fields that Dispose later releases. It also exposes commands
 * that open related windows, duplicate or version the bom, create orders and copy pallet data.
 * Search lists are linked through selection callbacks, so choosing a customer or a requested
 * quality rewrites the filters of the destination and production-quality lists. A periodic
 * validation tick refreshes command availability, field locks from the cutter product and
 * warnings. Box dimensions and scores are computed from the formula rows of the chosen box type,
 * whose placeholders are read as property paths on this view model.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaEstimates;
using ERP.Core.ViewModels.AdditionalFields;
using ERP.Core.ViewModels.BomComponents;
using ERP.Core.ViewModels.Boms;
using ERP.Core.ViewModels.Boms.BomAlternativeCycles;
using ERP.Core.ViewModels.BomScoreTypes;
using ERP.Core.ViewModels.CustomersDestinations;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.OrderRowsViews;
using ERP.Database;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using ERP.Domain.Extensions;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Load, validation and window plumbing come from BaseEditViewModel. The constructor taking a
    /// bom id is the one that loads data and initializes the view model. The parameterless one only
    /// sets IsFromCmd on an empty model.
    /// </summary>
    public class BagBomEditViewModel : BaseEditViewModel<BomModel, Bom>
    {
        /// <summary>
        /// Cutter product found by CanPopulatePalletInformationsFromCutter.
        /// PopulatePalletInformationsFromCutter reads its Tools, so the can-execute check must have
        /// run first for this to be set.
        /// </summary>
        private Product _firstCutter;
        /// <summary>
        /// Guards Dispose so child view models are released and base.Dispose runs only on the first
        /// call.
        /// </summary>
        private bool _disposed;

        private BomScoreTypesInnerViewModel _bomScoreTypesInnerViewModel;
        /// <summary>
        /// Created on first read over the same Model and DbContext as this view model. The box
        /// calculation clears and adds horizontal and vertical score rows through it.
        /// </summary>
        public BomScoreTypesInnerViewModel BomScoreTypesInnerViewModel
        {
            get
            {
                if (_bomScoreTypesInnerViewModel == null)
                {
                    _bomScoreTypesInnerViewModel = new BomScoreTypesInnerViewModel(Model, DbContext);
                }

                return _bomScoreTypesInnerViewModel;
            }
            set
            {
                _bomScoreTypesInnerViewModel = value;
                NotifyPropertyChanged("BomScoreTypesInnerViewModel");
            }
        }

        private Interfaces.DelegateCommand _openProductCustomerReferencesCommand;
        /// <summary>
        /// Each command below is built on first read and then reused, so RaiseCanExecuteChanged on
        /// the property reaches the same instance the view is bound to.
        /// </summary>
        public Interfaces.DelegateCommand OpenProductCustomerReferencesCommand
        {
            get { return _openProductCustomerReferencesCommand ?? (_openProductCustomerReferencesCommand = new Interfaces.DelegateCommand((object param) => { OpenProductCustomerReferences(); })); }
        }

        private Interfaces.DelegateCommand _openEstimatesBuilderCommand;
        public Interfaces.DelegateCommand OpenEstimatesBuilderCommand
        {
            // The parameter is cast with as, so an argument of another type arrives as null and
            // CanOpenEstimatesBuilder then returns false.
            get { return _openEstimatesBuilderCommand ?? (_openEstimatesBuilderCommand = new Interfaces.DelegateCommand((object param) => { OpenEstimatesBuilder(param as BomModel); }, (object param) => { return CanOpenEstimatesBuilder(param as BomModel); })); }
        }

        private Interfaces.DelegateCommand _populatePalletInformationsFromCutterCommmand;
        public Interfaces.DelegateCommand PopulatePalletInformationsFromCutterCommand
        {
            // This command uses a direct cast instead of as: a null parameter passes, but an
            // argument of another type throws InvalidCastException. Evaluating the can-execute
            // side also refreshes _firstCutter, which the execute side depends on.
            get { return _populatePalletInformationsFromCutterCommmand ?? (_populatePalletInformationsFromCutterCommmand = new Interfaces.DelegateCommand((object param) => { PopulatePalletInformationsFromCutter((BomRoutingModel)param); }, (object param) => { return CanPopulatePalletInformationsFromCutter((BomRoutingModel)param); })); }
        }

        private Interfaces.DelegateCommand _calculateFefcoBoxDimensionsCommand;
        public Interfaces.DelegateCommand CalculateFefcoBoxDimensionsCommand
        {
            // Availability comes from CanCalculateFefcoBoxDimensions, which also sets the button
            // visibility as a side effect. It is re-queried on each validation tick.
            get { return _calculateFefcoBoxDimensionsCommand ?? (_calculateFefcoBoxDimensionsCommand = new Interfaces.DelegateCommand((object param) => { CalculateFefcoBoxDimensions(); }, (object param) => { return CanCalculateFefcoBoxDimensions(); })); }
        }

        #region Conai

        private Interfaces.DelegateCommand _recalculateConaiWeightCommand;
        public Interfaces.DelegateCommand RecalculateConaiWeightCommand
        {
            // The lambda discards the Task returned by RecalculateConaiWeight, so Execute returns
            // as soon as that method reaches its first await on the confirmation dialog.
            get { return _recalculateConaiWeightCommand ?? (_recalculateConaiWeightCommand = new Interfaces.DelegateCommand((object param) => { RecalculateConaiWeight(); }, (object param) => { return CanRecalculateConaiWeight(); })); }
        }

        #endregion

        #region Bom Attachments

        private Interfaces.DelegateCommand _viewBomAttachmentsCommand;
        public Interfaces.DelegateCommand ViewBomAttachmentsCommand
        {
            // There is no can-execute delegate, so the command is always enabled. The bom whose
            // attachments are shown comes from the command parameter, not from Model.
            get { return _viewBomAttachmentsCommand ?? (_viewBomAttachmentsCommand = new Interfaces.DelegateCommand((object param) => { ViewBomAttachments(param as BomModel); })); }
        }

        #endregion

        #region NotesSummary

        private Interfaces.DelegateCommand _openBomNotesSummaryCommand;
        public Interfaces.DelegateCommand OpenBomNotesSummaryCommand
        {
            get
            {
                // The parameter is ignored; the summary always opens for this view model's own
                // bom.
                return _openBomNotesSummaryCommand ?? (_openBomNotesSummaryCommand = new Interfaces.DelegateCommand(
                    (object param) =>
                        {
                            OpenBomNotesSummary();
                        }));
            }
        }

        #endregion

        private Interfaces.DelegateCommand _createOrderCommand;
        public Interfaces.DelegateCommand CreateOrderCommand
        {
            get
            {
                // CanCreateOrder also writes IsCreateOrderAvailable, so every can-execute query
                // refreshes that bindable flag as well.
                return _createOrderCommand ?? (_createOrderCommand = new Interfaces.DelegateCommand((object param) 
                    =>
                    {
                        CreateOrder(param as BomModel);
                    }, (object param) 
                    =>
                    {
                        return CanCreateOrder(param as BomModel);
                    }));
            }
        }

        private Interfaces.DelegateCommand _openBomVersionsHistoryCommand;
        public Interfaces.DelegateCommand OpenBomVersionsHistoryCommand
        {
            get
            {
                // Enabled only when the bom is a copy or has copies; see
                // CanOpenBomVersionsHistory.
                return _openBomVersionsHistoryCommand ?? (_openBomVersionsHistoryCommand = new Interfaces.DelegateCommand(
                    (object param) =>
                    {
                        OpenBomVersionsHistory();
                    },
                    (object param) =>
                    {
                        return CanOpenBomVersionsHistory();
                    }));
            }
        }

        private Interfaces.DelegateCommand _openBomDetailBctValuesCommand;
        public Interfaces.DelegateCommand OpenBomDetailBctValuesCommand
        {
            get
            {
                // Enabled while at least one non-deleted BCT calculation parameter exists in the
                // database.
                return _openBomDetailBctValuesCommand ?? (_openBomDetailBctValuesCommand = new Interfaces.DelegateCommand(
                    (object param) =>
                    {
                        OpenBomDetailBctValues();
                    },
                    (object param) =>
                    {
                        return CanOpenBomDetailBctValues();
                    }));
            }
        }

        private Interfaces.DelegateCommand _importPrototypePalletizingDataCommand;

        public Interfaces.DelegateCommand ImportPrototypePalletizingDataCommand
        {
            get
            {
                // Re-evaluated when the selected routing changes, after an import and on each
                // validation tick.
                return _importPrototypePalletizingDataCommand
                       ?? (_importPrototypePalletizingDataCommand =
                           new Interfaces.DelegateCommand(
                               (object param) => { ImportPrototypePalletizingData(); },
                               (object param) => { return CanImportPrototypePalletizingData(); }));
            }
        }

        private Interfaces.DelegateCommand _openBomStatusesHistoryCommand;
        public Interfaces.DelegateCommand OpenBomStatusesHistoryCommand
        {
            get
            {
                // Always enabled; opens a modal history of status changes for this bom.
                return _openBomStatusesHistoryCommand ?? (_openBomStatusesHistoryCommand = new Interfaces.DelegateCommand(
                    (object param) =>
                    {
                        OpenBomStatusesHistory();
                    }));
            }
        }

        private CustomersDynaSearchListViewModel _customersSearchListViewModel;
        public CustomersDynaSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    // The initial selection is the bom's customer. The callback ties the
                    // destination list to the customer. Selecting a customer enables destination
                    // search and replaces its filter with that customer's id. Clearing the
                    // customer drops the bom destination and disables the search.
                    _customersSearchListViewModel = new CustomersDynaSearchListViewModel(
                        Model.CustomerId,
                        Window);
                    _customersSearchListViewModel.OnSelectedModelChanged = customerItem =>
                    {
                        if (customerItem != null)
                        {
                            CustomersDestinationsSearchIsEnabled = true;
                            // Clear first so that only the newest customer's filter remains on the
                            // destination list.
                            CustomersDestinationsSearchListViewModel.DefaultWhereExpressions.Clear();
                            // customerItem is the lambda parameter, so the filter keeps the id of
                            // the customer chosen at this moment.
                            CustomersDestinationsSearchListViewModel.DefaultWhereExpressions.Add(
                                x => x.CustomerId == customerItem.Id);
                        }
                        else
                        {
                            // Clearing the customer also clears the destination, so no destination
                            // of the previous customer stays set.
                            Model.DestinationId = null;
                            CustomersDestinationsSearchIsEnabled = false;
                        }
                    };
                }

                return _customersSearchListViewModel;
            }
            set { _customersSearchListViewModel = value; }
        }

        private CustomersDestinationsDynaSearchListViewModel _customersDestinationsSearchListViewModel;
        public CustomersDestinationsDynaSearchListViewModel CustomersDestinationsSearchListViewModel
        {
            get
            {
                if (_customersDestinationsSearchListViewModel == null)
                {
                    // The detail stores a destination id, but the list selects by the id of the
                    // customer-destination link row, so the first non-deleted link with that
                    // destination is looked up. Example: DestinationId 15 whose link row has id 42
                    // selects 42. With no detail or no destination the selection stays 0.
                    int destinationId = Model.Entity?.BomDetail?.DestinationId ?? 0;
                    int selectedCustomerDestinationId = 0;
                    if (!MathExtensions.IsNullOrZero(destinationId))
                    {
                        selectedCustomerDestinationId = DbContext.CustomersDestinations.Where(
                            x => x.DestinationId == destinationId && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
                    }

                    _customersDestinationsSearchListViewModel = new CustomersDestinationsDynaSearchListViewModel(
                        selectedCustomerDestinationId,
                        Window);
                    // The closure captures this, so Model.Entity.CustomerId is read when the query
                    // is evaluated, not when the filter is added.
                    _customersDestinationsSearchListViewModel.DefaultWhereExpressions.Add(
                        x => x.CustomerId == Model.Entity.CustomerId);
                }

                return _customersDestinationsSearchListViewModel;
            }
            set { _customersDestinationsSearchListViewModel = value; }
        }

        private SuppliersSearchListViewModel _purchaseSuppliersSearchListViewModel;
        public SuppliersSearchListViewModel PurchaseSuppliersSearchListViewModel
        {
            get
            {
                if (_purchaseSuppliersSearchListViewModel == null)
                {
                    // The initial selection is the model's purchase supplier, or 0 when none is
                    // set.
                    _purchaseSuppliersSearchListViewModel = new SuppliersSearchListViewModel(
                        Model.PurchaseSupplierId ?? 0,
                        Window);
                }

                return _purchaseSuppliersSearchListViewModel;
            }
            set { _purchaseSuppliersSearchListViewModel = value; }
        }

        private SuppliersSearchListViewModel _purchaseSuppliersSearchListViewModelFinishedGood;
        public SuppliersSearchListViewModel PurchaseSuppliersSearchListViewModelFinishedGood
        {
            get
            {
                if (_purchaseSuppliersSearchListViewModelFinishedGood == null)
                {
                    // Model.Entity must be loaded here. A missing bom detail falls back to a
                    // selection of 0.
                    _purchaseSuppliersSearchListViewModelFinishedGood = new SuppliersSearchListViewModel(
                        Model.Entity.BomDetail?.SupplierId ?? 0,
                        Window);
                }

                return _purchaseSuppliersSearchListViewModelFinishedGood;
            }
            set { _purchaseSuppliersSearchListViewModelFinishedGood = value; }
        }

        private QualitiesSearchListViewModel _productionQualitiesSearchListViewModel;
        public QualitiesSearchListViewModel ProductionQualitiesSearchListViewModel
        {
            get
            {
                if (_productionQualitiesSearchListViewModel == null)
                {
                    // Starts limited to production qualities of FACED type. The request-quality
                    // callback and OnFefcoBoxPropertyChanged later clear and replace these
                    // filters.
                    _productionQualitiesSearchListViewModel = new QualitiesSearchListViewModel(
                        Model.Entity?.BomDetail?.ProductionQualityId ?? 0,
                        Window);
                    _productionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(
                        x => x.IsProductionQuality == true);
                    _productionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(
                        x => x.Type == QualityType.FACED);
                }

                return _productionQualitiesSearchListViewModel;
            }
            set
            {
                _productionQualitiesSearchListViewModel = value;
                NotifyPropertyChanged("ProductionQualitiesSearchListViewModel");
            }
        }

        /// <summary>
        /// Reacts only to SelectedModel changes. It enables sheet size editing, tries to fill sheet
        /// width and length from the cutter's tool, and raises SheetSizeIsEnabled so the view
        /// re-reads it.
        /// </summary>
        private void _onProductionQualitiesSearchListViewModelPropertyChanged(
            object sender,
            System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedModel")
            {
                Model.BomDetailModel.SheetSizeIsEnabled = true;

                if (Model.BomDetailModel.SheetSizeIsEnabled)
                {
                    _loadSheetSizeFromTool();
                }
                Model.BomDetailModel.NotifyPropertyChanged("SheetSizeIsEnabled");
            }
        }

        private QualitiesSearchListViewModel _requestQualitiesSearchListViewModel;

        public QualitiesSearchListViewModel RequestQualitiesSearchListViewModel
        {
            get
            {
                if (_requestQualitiesSearchListViewModel == null)
                {
                    // The list is limited to qualities flagged as requested and of FACED type.
                    _requestQualitiesSearchListViewModel = new QualitiesSearchListViewModel(
                        Model.Entity?.BomDetail?.RequestQualityId ?? 0,
                        Window);
                    _requestQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(
                         x => x.IsRequestedQuality == true);
                    _requestQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(
                        x => x.Type == QualityType.FACED);

                    // A request quality that is not PAPER_SHEET becomes the comparison quality. It
                    // narrows the production list to non-deleted qualities with the same flute
                    // whose first present paper layer has the same color. Clearing it, or picking
                    // a PAPER_SHEET quality, resets the list to all non-deleted qualities with no
                    // comparison. In both branches Clear also removes the initial production and
                    // FACED filters.
                    _requestQualitiesSearchListViewModel.OnSelectedModelChanged = qualityModel =>
                    {
                        if (qualityModel != null && qualityModel.Entity.Type != QualityType.PAPER_SHEET)
                        {
                            ProductionQualitiesSearchListViewModel.CompareQualityModel = qualityModel;
                            ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
                            ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => !x.IsDeleted);
                            ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.FluteId == qualityModel.Entity.FluteId);
                            // See _getHasEqualFirstPaperWhereExpression for which paper layer
                            // decides the color match.
                            ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(_getHasEqualFirstPaperWhereExpression(qualityModel.Entity));
                        }
                        else
                        {
                            ProductionQualitiesSearchListViewModel.CompareQualityModel = null;
                            ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
                            ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => !x.IsDeleted);
                        }
                    };
                }

                return _requestQualitiesSearchListViewModel;
            }
            set { _requestQualitiesSearchListViewModel = value; }
        }

        /// <summary>
        /// On a box-type selection, production qualities are limited to the flute of the selected
        /// request quality. That quality is read when the filter is evaluated, so a request quality
        /// must be chosen before the production list is queried. Without a box the list returns to
        /// all non-deleted qualities.
        /// </summary>
        private void OnFefcoBoxPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedModel")
            {
                if (FefcoBoxesSearchListViewModel.SelectedModel != null)
                {
                    ProductionQualitiesSearchListViewModel.CompareQualityModel = RequestQualitiesSearchListViewModel.SelectedModel;
                    ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
                    ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => !x.IsDeleted);
                    ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.FluteId == RequestQualitiesSearchListViewModel.SelectedModel.Entity.FluteId);
                }
                else
                {
                    ProductionQualitiesSearchListViewModel.CompareQualityModel = null;
                    ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
                    ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => !x.IsDeleted);
                }
            }
        }

        private FefcoBoxesSearchListViewModel _fefcoBoxesSearchListViewModel;
        public FefcoBoxesSearchListViewModel FefcoBoxesSearchListViewModel
        {
            get
            {
                if (_fefcoBoxesSearchListViewModel == null)
                {
                    // The initial selection is the detail's box type id, or 0 when the detail or
                    // the id is missing.
                    _fefcoBoxesSearchListViewModel = new FefcoBoxesSearchListViewModel(
                        Model.Entity.BomDetail?.FefcoBoxId ?? 0,
                        Window);
                }

                return _fefcoBoxesSearchListViewModel;
            }
            set { _fefcoBoxesSearchListViewModel = value; }
        }

        /// <summary>
        /// Takes the first routing in the grid that has cutter materials, and that routing's first
        /// cutter product. The product's first non-deleted tool supplies the gross sheet sizes.
        /// They are copied only when both are present and non-zero, size 1 to width and size 2 to
        /// length. Example: 1600 and 1100 give width 1600 and length 1100. Every path ends with
        /// sheet size editing enabled.
        /// </summary>
        private void _loadSheetSizeFromTool()
        {
            BomRoutingModel selectedBomRoutingModel =
                Model.BomRoutingModelsInGrid?.FirstOrDefault(
                    x => x.BomRoutingsCutters != null && x.BomRoutingsCutters.Any());

            if (selectedBomRoutingModel != null)
            {
                BomRoutingMaterialModel cuttingModel = selectedBomRoutingModel.BomRoutingsCutters.FirstOrDefault();
                if (cuttingModel != null && cuttingModel.Entity != null && cuttingModel.Entity.Product != null)
                {
                    BomDetail bomDetail = Model.BomDetailModel.Entity;
                    Product cuttingProduct = cuttingModel.Entity.Product;

                    // Tools is read from the product already attached to the cutting material
                    // entity; no query is issued here.
                    Tool tool = cuttingProduct.Tools.FirstOrDefault(x => !x.IsDeleted);
                    if (tool != null && tool.SheetGrossSize1.HasValue && tool.SheetGrossSize1.Value != 0
                        && tool.SheetGrossSize2.HasValue && tool.SheetGrossSize2.Value != 0)
                    {
                        bomDetail.SheetWidth = tool.SheetGrossSize1.Value;
                        bomDetail.SheetLength = tool.SheetGrossSize2.Value;
                        // The entity is assigned directly, so change notifications are raised by
                        // hand for the bound fields to refresh.
                        bomDetail.NotifyPropertyChanged("SheetWidth");
                        bomDetail.NotifyPropertyChanged("SheetLength");
                        Model.BomDetailModel.SheetSizeIsEnabled = false;
                    }
                }
            }

            Model.BomDetailModel.SheetSizeIsEnabled = true;
        }

        private PalletTypesSearchListViewModel _palletTypesSearchListViewModel;
        public PalletTypesSearchListViewModel PalletTypesSearchListViewModel
        {
            get
            {
                if (_palletTypesSearchListViewModel == null)
                {
                    // The initial selection is the pallet type of the selected routing, or 0 when
                    // nothing is selected. The handler is attached with +=, and its body runs only
                    // with a selected routing and a cached _firstCutter.
                    _palletTypesSearchListViewModel = new PalletTypesSearchListViewModel(
                        SelectedBomRoutingEditViewModel?.Model?.Entity?.BomRouting?.PalletTypeId ?? 0,
                        Window);
                    _palletTypesSearchListViewModel.OnSelectedModelChanged += palletTypeModel =>
                    {
                        if (palletTypeModel != null
                            && SelectedBomRoutingEditViewModel != null
                            && SelectedBomRoutingEditViewModel.Model != null
                            && SelectedBomRoutingEditViewModel.Model.Entity != null
                            && SelectedBomRoutingEditViewModel.Model.Entity.BomRouting != null
                            && _firstCutter != null)
                        {
                            Tool tool = _firstCutter.Tools.FirstOrDefault(x => !x.IsDeleted);
                        }
                    };
                }
                return _palletTypesSearchListViewModel;
            }
            set
            {
                _palletTypesSearchListViewModel = value;
                NotifyPropertyChanged("PalletTypesSearchListViewModel");
            }
        }

        private ProductCategoriesSearchListViewModel _productCategoriesSearchListViewModel;
        public ProductCategoriesSearchListViewModel ProductCategoriesSearchListViewModel
        {
            get
            {
                if (_productCategoriesSearchListViewModel == null)
                {
                    // Model.Entity.BomDetail is dereferenced without a null check, so the detail
                    // must be loaded before the view reads this list.
                    _productCategoriesSearchListViewModel = new ProductCategoriesSearchListViewModel(
                        Model.Entity.BomDetail.ProductCategoryId ?? 0,
                        Window);

                    int finishedGoodProductTypeId = ProductGroupProductTypes.FinishedGood;
                    // Categories linked to non-deleted product groups whose material is of the
                    // finished-good product type. The ids are materialized into a list so the
                    // Contains filter below can be turned into a query condition.
                    List<int> finishedGoodProductCategoriesIds = DbContext.ProductGroupsProductCategories.Where(
                        x => x.ProductGroup.Material.ProductTypeId == finishedGoodProductTypeId && !x.IsDeleted)
                        .Select(x => x.ProductCategoryId).ToList();

                    // With no linked categories no filter is added, so every category stays
                    // selectable rather than none.
                    if (finishedGoodProductCategoriesIds.Any())
                    {
                        _productCategoriesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(
                        x => finishedGoodProductCategoriesIds.Contains(x.Id));
                    }
                }

                return _productCategoriesSearchListViewModel;
            }
        }

        private Dictionary<string, string> _standardLabelTypesComboItems;
        public Dictionary<string, string> StandardLabelTypesComboItems
        {
            get
            {
                if (_standardLabelTypesComboItems == null)
                {
                    // Built once per view model from the items of the StandardLabelTypes combo
                    // box. The item name is both key and shown text, so names must be unique
                    // within that box, because ToDictionary throws on a repeated key.
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        _standardLabelTypesComboItems = comboBoxItemModel.GetEntities(
                            x => !x.IsDeleted && x.ComboBox.Description == "StandardLabelTypes").Select(x => new { Key = x.Name, Value = x.Name })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _standardLabelTypesComboItems;
            }
        }

        private Dictionary<string, string> _customLabelTypesComboItems;
        public Dictionary<string, string> CustomLabelTypesComboItems
        {
            get
            {
                if (_customLabelTypesComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Same pattern as StandardLabelTypesComboItems, for the CustomLabelTypes
                        // combo box.
                        _customLabelTypesComboItems = comboBoxItemModel.GetEntities(
                            x => !x.IsDeleted && x.ComboBox.Description == "CustomLabelTypes").Select(x => new { Key = x.Name, Value = x.Name })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _customLabelTypesComboItems;
            }
        }

        private Dictionary<int, string> _userComboItems;
        public Dictionary<int, string> UserComboItems
        {
            get
            {
                if (_userComboItems == null)
                {
                    using (UserModel userModel = new UserModel())
                    {
                        // Non-deleted users keyed by id, with the Role relation included; a null
                        // username is shown as an empty string.
                        _userComboItems = userModel.GetEntities(
                            x => !x.isDeleted, new List<string>{"Role"}).Select(
                                x => new { x.Id, Name = x.Username ?? "" }).ToDictionary(
                                    x => x.Id,
                                    x => x.Name);
                    }
                }

                return _userComboItems;
            }
        }

        private Dictionary<int, string> _wrappingTypesComboItems;
        public Dictionary<int, string> WrappingTypesComboItems
        {
            get
            {
                if (_wrappingTypesComboItems == null)
                {
                    using (WrappingTypeModel wrappingTypeModel = new WrappingTypeModel())
                    {
                        // The shown text is code, " - ", description. Example: code W1 and
                        // description Film give "W1 - Film".
                        _wrappingTypesComboItems = wrappingTypeModel.GetEntities(x => !x.IsDeleted).ToDictionary(
                            x => x.Id,
                            x => x.Code + " - " + x.Description);
                    }
                }

                return _wrappingTypesComboItems;
            }
        }

        private Dictionary<int, string> _strappingTypesComboItems;
        public Dictionary<int, string> StrappingTypesComboItems
        {
            get
            {
                if (_strappingTypesComboItems == null)
                {
                    using (StrappingTypeModel strappingTypeModel = new StrappingTypeModel())
                    {
                        // Same pattern as WrappingTypesComboItems. Each dictionary is filled once
                        // and cached in its field, so rows added while the window is open appear
                        // only in a new view model.
                        _strappingTypesComboItems = strappingTypeModel.GetEntities(x => !x.IsDeleted).ToDictionary(
                            x => x.Id,
                            x => x.Code + " - " + x.Description);
                    }
                }

                return _strappingTypesComboItems;
            }
        }

        private Dictionary<int, string> _productStatusComboItems;
        public Dictionary<int, string> ProductStatusComboItems
        {
            get
            {
                if (_productStatusComboItems == null)
                {
                    using (ProductStatusModel productStatusModel = new ProductStatusModel())
                    {
                        // Projects id and the code-and-description text before building the
                        // dictionary, with the same caching as the other lookup lists.
                        _productStatusComboItems = productStatusModel.GetEntities(x => !x.IsDeleted).Select(
                                x => new { x.Id, Code = x.Code + " - " + x.Description }).ToDictionary(
                                    x => x.Id,
                                    x => x.Code);
                    }
                }

                return _productStatusComboItems;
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
                        // VAT codes follow the same code-and-description pattern as the status
                        // lists.
                        _vatComboItems = vatModel.GetEntities(x => !x.IsDeleted).Select(
                                x => new { x.Id, Code = x.Code + " - " + x.Description }).ToDictionary(
                                    x => x.Id,
                                    x => x.Code);
                    }
                }

                return _vatComboItems;
            }
        }

        private Dictionary<int, string> _bomStatusComboItems;
        public Dictionary<int, string> BomStatusComboItems
        {
            get
            {
                if (_bomStatusComboItems == null)
                {
                    using (BomStatusModel bomStatusModel = new BomStatusModel())
                    {
                        // Lists every non-deleted status. Whether a status may open estimates is
                        // decided separately by BomStatusModel.CanOpenEstimate.
                        _bomStatusComboItems = bomStatusModel.GetEntities(x => !x.IsDeleted).Select(
                            x => new { x.Id, Code = x.Code + " - " + x.Description }).ToDictionary(
                                x => x.Id,
                                x => x.Code);
                    }
                }

                return _bomStatusComboItems;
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
                        _certificationComboItems = certificationModel.GetEntities(x => !x.IsDeleted).Select(
                            x => new { x.Id, Code = x.Code + " - " + x.Description }).ToDictionary(
                                x => x.Id,
                                x => x.Code);
                    }
                }

                return _certificationComboItems;
            }
        }

        private Dictionary<int, string> _declarationsComboItems;
        public Dictionary<int, string> DeclarationComboItems
        {
            get
            {
                if (_declarationsComboItems == null)
                {
                    using (DeclarationModel declarationModel = new DeclarationModel())
                    {
                        _declarationsComboItems = declarationModel.GetEntities(x => !x.IsDeleted).Select(
                            x => new { x.Id, Code = x.Code + " - " + x.Description }).ToDictionary(
                                x => x.Id,
                                x => x.Code);
                    }
                }

                return _declarationsComboItems;
            }
        }

        private Dictionary<int, string> _recyclingCodesComboItems;
        public Dictionary<int, string> RecyclingCodesComboItems
        {
            get
            {
                if (_recyclingCodesComboItems == null)
                {
                    using (RecyclingCodeModel recyclingCodeModel = new RecyclingCodeModel())
                    {
                        _recyclingCodesComboItems = recyclingCodeModel.GetEntities(x => !x.IsDeleted).Select(
                            x => new { x.Id, Code = x.Code + " - " + x.Description }).ToDictionary(
                                x => x.Id,
                                x => x.Code);
                    }
                }

                return _recyclingCodesComboItems;
            }
        }

        private Dictionary<int, string> _conaiCodificationComboItems;
        public Dictionary<int, string> ConaiCodificationComboItems
        {
            get
            {
                if (_conaiCodificationComboItems == null)
                {
                    using (ConaiCodificationModel conaiCodification = new ConaiCodificationModel())
                    {
                        _conaiCodificationComboItems = conaiCodification.GetEntities(x => !x.IsDeleted).Select(
                            x => new { x.Id, Code = x.Code + " - " + x.Description }).ToDictionary(
                                x => x.Id,
                                x => x.Code);
                    }
                }

                return _conaiCodificationComboItems;
            }
        }

        private Dictionary<int, string> _sheetAvailabilityComboItems;
        public Dictionary<int, string> SheetAvailabilityComboItems
        {
            get
            {
                if (_sheetAvailabilityComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Items of the SheetAvailabilityTypes combo box except the one named
                        // NotManaged, keyed by id. The ComboBox relation is included for the
                        // filter, and the shown text is the localized resource for each item's
                        // NameResourceKey.
                        _sheetAvailabilityComboItems =
                            comboBoxItemModel.GetEntities(
                                x =>
                                !x.IsDeleted && x.ComboBox.Description == "SheetAvailabilityTypes" &&
                                x.Name != "NotManaged", new List<string> { "ComboBox" })
                                .Select(x => new {Id = x.Id, Name = App.Resources.GetByKey(x.NameResourceKey)})
                                .ToDictionary(x => x.Id, x => x.Name);
                    }
                }

                return _sheetAvailabilityComboItems;
            }
        }

        private Dictionary<int, string> _boxSizePrintingComboItems;
        public Dictionary<int, string> BoxSizePrintingComboItems
        {
            get
            {
                if (_boxSizePrintingComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Same localized pattern as SheetAvailabilityComboItems, with no item
                        // excluded.
                        _boxSizePrintingComboItems =
                            comboBoxItemModel.GetEntities(
                                x =>
                                    !x.IsDeleted && x.ComboBox.Description == "BoxSizePrintingModes",
                                new List<string> { "ComboBox" })
                                .Select(x => new { x.Id, Name = App.Resources.GetByKey(x.NameResourceKey) })
                                .ToDictionary(x => x.Id, x => x.Name);
                    }
                }

                return _boxSizePrintingComboItems;
            }
        }

        private Dictionary<int, string> _finishingComboItems;
        public Dictionary<int, string> FinishingComboItems
        {
            get
            {
                if (_finishingComboItems == null)
                {
                    using (FinishingModel finishingCodificationModel = new FinishingModel())
                    {
                        _finishingComboItems = finishingCodificationModel.GetEntities(x => !x.IsDeleted).Select(
                            x => new { x.Id, Code = x.Code + " - " + x.Description }).ToDictionary(
                                x => x.Id,
                                x => x.Code);
                    }
                }

                return _finishingComboItems;
            }
        }

        private Dictionary<int, string> _businessUnitsComboItems;
        public Dictionary<int, string> BusinessUnitsComboItems
        {
            get
            {
                if (_businessUnitsComboItems == null)
                {
                    using (BusinessUnitModel finishingCodificationModel = new BusinessUnitModel())
                    {
                        // Uses the same code-and-description text as the other code lists.
                        _businessUnitsComboItems =
                            finishingCodificationModel.GetEntities(x => !x.IsDeleted)
                                .Select(x => new { x.Id, Code = x.Code + " - " + x.Description })
                                .ToDictionary(x => x.Id, x => x.Code);
                    }
                }

                return _businessUnitsComboItems;
            }
        }

        /// <summary>
        ///     Returns true if configuration is enabled to show Bom Alternative Cycles.
        /// </summary>
        public bool ShowBomAlternativeCycles
        {
            // Read from settings on every get, not cached.
            get { return AppSettings.GetValue<bool>("Boms.EnableAlternativeCycles"); }
        }

        /// <summary>
        ///     Gets or sets the model instance for BagBoms's <see cref="BomAlternativeCycle" />'s..
        ///     <value>An instance of <see cref="BomAlternativeCycleInnerEditableListViewModel" />.</value>
        /// </summary>
        private BomAlternativeCycleInnerEditableListViewModel _bomAlternativeCycleInnerEditableListViewModel;
        public BomAlternativeCycleInnerEditableListViewModel BomAlternativeCycleInnerEditableListViewModel
        {
            get
            {
                if (_bomAlternativeCycleInnerEditableListViewModel == null)
                {
                    // Wraps this bom's own alternative-cycle collection together with the shared
                    // DbContext and Model, so edits land in the entity collection of this bom.
                    _bomAlternativeCycleInnerEditableListViewModel =
                        new BomAlternativeCycleInnerEditableListViewModel(
                            Model.Entity.BomAlternativeCycles,
                            DbContext,
                            Model);
                }

                return _bomAlternativeCycleInnerEditableListViewModel;
            }
        }

        private BomRoutingEditViewModel _selectedBomRoutingEditViewModel;
        public BomRoutingEditViewModel SelectedBomRoutingEditViewModel
        {
            get
            {
                // With nothing selected, the first read picks the last routing component and
                // assigns it through the setter. The pallet-type list and the notifications are
                // then updated as for a user selection. With no components the property stays
                // null.
                if (_selectedBomRoutingEditViewModel == null && BomComponentsInnerViewModel.BomComponents.Any())
                {
                    SelectedBomRoutingEditViewModel = BomComponentsInnerViewModel.BomComponents.LastOrDefault();
                }

                return _selectedBomRoutingEditViewModel;
            }
            set
            {
                // The field is stored first, because building the pallet-type list reads
                // SelectedBomRoutingEditViewModel to get its initial selection.
                _selectedBomRoutingEditViewModel = value;
                if (_selectedBomRoutingEditViewModel != null)
                {
                    PalletTypesSearchListViewModel.SetSelectedModel(
                        _selectedBomRoutingEditViewModel?.Model?.Entity?.BomRouting?.PalletTypeId ??
                        0);
                }

                // The import command, the prototype warning and IsLastBomRoutingSelected all
                // depend on the selected routing, so they are refreshed with it.
                ImportPrototypePalletizingDataCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged("SelectedBomRoutingEditViewModel");
                NotifyPropertyChanged("ShouldShowWarningForPrototypePallettization");
                NotifyPropertyChanged("IsLastBomRoutingSelected");
            }
        }

        public bool IsForcedFirstProduction
        {
            get
            {
                return Model.Entity.BomDetail.IsForcedFirstProduction;
            }
            set
            {
                // Setting true also sets IsFirstProduction; setting false leaves IsFirstProduction
                // as it was.
                Model.Entity.BomDetail.IsForcedFirstProduction = value;
                if (Model.Entity.BomDetail.IsForcedFirstProduction)
                {
                    Model.Entity.BomDetail.IsFirstProduction = true;
                }
                NotifyPropertyChanged("IsForcedFirstProduction");
            }
        }

        private bool _canSeeCalculateFefcoBoxDimensionsButton;
        public bool CanSeeCalculateFefcoBoxDimensionsButton
        {
            // Written by CanCalculateFefcoBoxDimensions each time command availability is queried.
            get { return _canSeeCalculateFefcoBoxDimensionsButton; }
            set
            {
                _canSeeCalculateFefcoBoxDimensionsButton = value;
                NotifyPropertyChanged("CanSeeCalculateFefcoBoxDimensionsButton");
            }
        }

        private string _calculateFefcoBoxDimensionsButtonTooltip;
        public string CalculateFefcoBoxDimensionsButtonTooltip
        {
            get { return _calculateFefcoBoxDimensionsButtonTooltip; }
            set
            {
                _calculateFefcoBoxDimensionsButtonTooltip = App.Resources.GetByKey(
                    "Entities.BomDetail.Properties.Calculate.Label",
                    "");
                NotifyPropertyChanged("CalculateFefcoBoxDimensionsButtonTooltip");
            }
        }

        public bool ShouldSwitchWidthLengthKeys
        {
            get { return BomModel.ShouldSwitchWidthLengthKeys; }
        }

        public bool IsBagsFactory
        {
            get { return InstallationUtils.IsBagsFactory(); }
        }

        private bool _customersDestinationsSearchIsEnabled;
        public bool CustomersDestinationsSearchIsEnabled
        {
            get { return _customersDestinationsSearchIsEnabled; }
            set
            {
                _customersDestinationsSearchIsEnabled = value;
                NotifyPropertyChanged("CustomersDestinationsSearchIsEnabled");
            }
        }

        public int CustomerId
        {
            // Passes through to Model.CustomerId; only this property's notification is raised
            // here.
            get { return Model.CustomerId; }
            set
            {
                Model.CustomerId = value;
                NotifyPropertyChanged("CustomerId");
            }
        }

        public bool IsGeneric
        {
            get { return Model.IsGeneric; }
            set
            {
                // The customer-reference check runs after the flag is stored, so the warning
                // reflects the new value.
                Model.IsGeneric = value;
                CheckProductCustomerReferences();
                NotifyPropertyChanged("IsGeneric");
            }
        }

        /// <summary>
        /// Set to true by the parameterless constructor.
        /// </summary>
        public bool IsFromCmd { get; set; }

        /// <summary>
        /// Controlla se tra i bomRouting component presenti nel viewmodel ha un materiale di taglio
        /// </summary>
        public bool HasCuttingMaterial
        {
            get
            {
                // True as soon as any routing component reports cutting material; false when there
                // are no components.
                foreach (BomRoutingEditViewModel bomRouting in BomComponentsInnerViewModel.BomComponents)
                {
                    if (bomRouting.HasCuttingMaterial)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Ritorna l'id del taglio alla prima lavorazione che incontra con un materiale relativo di taglio
        /// </summary>
        public int? CutterProductId
        {
            get
            {
                // Returns the cutter product of the first component, in list order, that has
                // cutting material; null when none has.
                if (HasCuttingMaterial)
                {
                    foreach (BomRoutingEditViewModel bomRouting in BomComponentsInnerViewModel.BomComponents)
                    {
                        if (bomRouting.HasCuttingMaterial)
                        {
                            return bomRouting.CutterProductId;
                        }
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// Created on first read. BomComponentsInnerViewModel receives this same instance, and the
        /// validation tick re-evaluates its field locks from the current cutter product.
        /// </summary>
        private BomViewModelFieldsManagement _bomViewModelFieldsManagement;

        public BomViewModelFieldsManagement BomViewModelFieldsManagement
        {
            get
            {
                if (_bomViewModelFieldsManagement == null)
                {
                    _bomViewModelFieldsManagement = new BomViewModelFieldsManagement();
                }
                return _bomViewModelFieldsManagement;
            }
            set
            {
                _bomViewModelFieldsManagement = value;
                NotifyPropertyChanged("BomViewModelFieldsManagement");
            }
        }

        private BomComponentsInnerViewModel _bomComponentsInnerViewModel;
        public BomComponentsInnerViewModel BomComponentsInnerViewModel
        {
            get
            {
                if (_bomComponentsInnerViewModel == null)
                {
                    // The second argument is passed as null. OnBomComponentsChanged is hooked so
                    // any change to the components resets the cached roll heights.
                    _bomComponentsInnerViewModel = new BomComponentsInnerViewModel(
                        Model,
                        null,
                        DbContext,
                        BomViewModelFieldsManagement);
                    _bomComponentsInnerViewModel.OnBomComponentsChanged = OnBomComponentsChanged;
                }

                return _bomComponentsInnerViewModel;
            }
            set
            {
                _bomComponentsInnerViewModel = value;
                NotifyPropertyChanged("BomComponentsInnerViewModel");
            }
        }

        private List<int> _availableRollHeights;
        public List<int> AvailableRollHeights
        {
            get
            {
                // Takes the heights of the first routing, in component order, whose machine has
                // non-deleted heights, sorted ascending. Later routings are ignored once one
                // matches. Example: machine A with none, then machine B with 300 and 250, gives
                // [250, 300]. With no match an empty list is cached, so the query is not repeated
                // until OnBomComponentsChanged sets the value back to null.
                if (_availableRollHeights == null)
                {
                    foreach (var bomRouting in BomComponentsInnerViewModel.BomComponents.Where(x => x.Model.Entity.BomRouting != null).Select(x => x.Model.Entity.BomRouting))
                    {
                        List<int> heights = DbContext.BagsMachineHeights.Where(x => x.MachineId == bomRouting.MachineId && !x.IsDeleted).OrderBy(x => x.Height).Select(x => x.Height).ToList();
                        if (heights.Any())
                        {
                            _availableRollHeights = heights;
                            break;
                        }
                    }

                    if (_availableRollHeights == null)
                    {
                        _availableRollHeights = new List<int>();
                    }
                }

                return _availableRollHeights;
            }
            set
            {
                _availableRollHeights = value;
                NotifyPropertyChanged("AvailableRollHeights");
            }
        }

        private Prototype _protoType;
        public Prototype Prototype
        {
            get
            {
                // Looks up the original bom, when it is of Prototype type, and loads its
                // non-deleted Prototype row. A null result is not cached, so the lookup runs again
                // on the next read.
                if (_protoType == null)
                {
                    if (Model.Entity.OriginalBomId.HasValue)
                    {
                        int? protoBomId = DbContext.Boms.Where(x => !x.IsDeleted && x.Id == Model.Entity.OriginalBomId && x.Type == (int)BomType.Prototype)
                                                                 .Select(x => x.Id).FirstOrDefault();
                        if (protoBomId.HasValue)
                        {
                            _protoType = DbContext.Prototypes.Where(x => !x.IsDeleted && x.BomId == protoBomId.Value).FirstOrDefault();
                        }
                    }
                }
                return _protoType;
            }
        }

        private bool? _hasPrototypepallettization;
        public bool HasPrototypePallettization
        {
            get
            {
                // Cached in a nullable field on first read. True when the prototype row has any
                // pallet field set: pallet type, an overall dimension, strapping or wrapping type,
                // a quantity or layer count, or a non-empty pallet schema. The strapped and
                // wrapped flags are not part of this test.
                if (!_hasPrototypepallettization.HasValue)
                {
                    int? protoBomId = DbContext.Boms.Where(x => !x.IsDeleted && x.Id == Model.Entity.OriginalBomId && x.Type == (int)BomType.Prototype)
                                                                 .Select(x => x.Id).FirstOrDefault();
                    if (protoBomId.HasValue)
                    {
                        _hasPrototypepallettization = DbContext.Prototypes.Any(x => !x.IsDeleted && x.BomId == protoBomId.Value 
                                                                                    && (x.PalletTypeId != null || x.PalletOverallWidth != null
                                                                                        || x.PalletOverallLength != null || x.PalletOverallHeight != null
                                                                                        || x.StrappingTypeId != null || x.WrappingTypeId != null || x.QuantityPerBundle != null
                                                                                        || x.QuantityPerPallet != null || x.BundlesPerLayer != null || x.LayersPerPallet != null 
                                                                                        || (x.PalletSchema != "" && x.PalletSchema != null)));
                    }
                    else
                    {
                        _hasPrototypepallettization = false;
                    }
                }
                return _hasPrototypepallettization.Value;
            }
        }

        public bool ShouldShowWarningForPrototypePallettization
        {
            get
            {
                // True only when prototype pallet data exists, the selected routing is on the last
                // machine, and some prototype value differs from that routing. Nullable prototype
                // values count only when set, while the strapped and wrapped flags are always
                // compared. Example: prototype QuantityPerPallet 40 against routing 36 gives true,
                // but a null prototype value against 36 does not count.
                if (HasPrototypePallettization 
                    && SelectedBomRoutingEditViewModel != null 
                    && SelectedBomRoutingEditViewModel.IsLastMachine
                    && Prototype != null 
                    && ((Prototype.PalletTypeId.HasValue && Prototype.PalletTypeId != SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.PalletTypeId) 
                    || (Prototype.PalletOverallWidth.HasValue && Prototype.PalletOverallWidth != SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.PalletOverallWidth) 
                    || (Prototype.PalletOverallLength.HasValue && Prototype.PalletOverallLength != SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.PalletOverallLength) 
                    || (Prototype.PalletOverallHeight.HasValue && Prototype.PalletOverallHeight != SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.PalletOverallHeight) 
                    || Prototype.IsPalletStrapped != SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.IsPalletStrapped 
                    || (Prototype.StrappingTypeId.HasValue && Prototype.StrappingTypeId != SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.StrappingTypeId) 
                    || Prototype.IsPalletWrapped != SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.IsPalletWrapped 
                    || (Prototype.WrappingTypeId.HasValue && Prototype.WrappingTypeId != SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.WrappingTypeId) 
                    || (Prototype.QuantityPerBundle.HasValue && Prototype.QuantityPerBundle != SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.QuantityPerBundle) 
                    || (Prototype.QuantityPerPallet.HasValue && Prototype.QuantityPerPallet != SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.QuantityPerPallet) 
                    || (Prototype.BundlesPerLayer.HasValue && Prototype.BundlesPerLayer != SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.BundlesPerLayer) 
                    || (Prototype.LayersPerPallet.HasValue && Prototype.LayersPerPallet != SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.LayersPerPallet)
                    || (Prototype.PalletSchema != null && Prototype.PalletSchema != "" && Prototype.PalletSchema != SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.PalletSchema)))
                {
                    return true;
                }

                return false;
            }
        }

        public BagBomEditViewModel(
            Interfaces.ViewModels.Lists.IEditableListViewModel<BomModel, Bom>
                editableListViewModel,
            int bomId)
            : base(editableListViewModel, bomId)
        {
            // Model is created in this view model's DbContext with the default edit includes
            // before InitializeViewModel runs, because that method reads Model.Entity and
            // Model.Table. GetRollHeights lets the model read this view model's cached heights.
            Model = new BomModel(bomId, DbContext, BomModel.DefaultEditIncludes);
            Model.GetRollHeights = GetRollHeights;
            IsExportEnabled = false;

            InitializeViewModel();
        }

        public BagBomEditViewModel()
            : base(new BomModel())
        {
            // Builds on an empty BomModel and does not call InitializeViewModel; only IsFromCmd is
            // set.
            IsFromCmd = true;
        }

        #region Base implementation

        public override async Task CancelAsync()
        {
            // Closes through the application dispatcher so the call works from any thread; Invoke
            // waits until the dialog has closed.
            Application.Current.Dispatcher.Invoke(() => { CloseDialog(); });
        }

        public override async Task<bool> SaveAsync()
        {
            // On success the source list, if any, is refreshed to show the saved values and the
            // saved message is queued. On failure the error message is queued and false is
            // returned.
            bool saveResult = await _save();
            if (saveResult)
            {
                if (SourceEditableListViewModel != null)
                {
                    SourceEditableListViewModel.Filter();
                }

                Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                return true;
            }

            Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar"));
            return false;
        }

        private async Task<bool> _save()
        {
            // The stored sheet size is read with AsNoTracking because the tracked BomDetail
            // already holds the edited values; only an untracked query returns the previous ones
            // for comparison.
            BomDetail untrackedBomDetail =
                DbContext.BomDetails.AsNoTracking().FirstOrDefault(x => x.BomId == Model.Entity.Id);
            int oldSheetWidth = untrackedBomDetail.SheetWidth;
            int oldSheetLength = untrackedBomDetail.SheetLength;

            // Model.Save returns null on failure, which skips requirement regeneration and the
            // color reset.
            if (Model.Save(DbContext) != null)
            {
                // Raw requirements are regenerated only when width or length actually changed.
                // Example: 1600 by 1100 saved as 1600 by 1200 triggers it.
                if (oldSheetWidth != Model.Entity.BomDetail.SheetWidth ||
                    oldSheetLength != Model.Entity.BomDetail.SheetLength)
                {
                    var loader = await MahApps.Metro.Controls.Dialogs.DialogManager.ShowProgressAsync(Window, string.Empty, Core.Properties.Resources.ComboBoxes_AlarmStocksReportFilter_CreateRequirements_Label);
                    loader.SetIndeterminate();

                    // Runs on a pool thread with the same DbContext while an indeterminate
                    // progress dialog is shown; the dialog closes after it finishes.
                    await Task.Run(
                        () =>
                        {
                            BomModel.RegenerateRawRequirements(DbContext, Model);
                        });

                    await loader.CloseAsync();
                }

                foreach (BomRoutingEditViewModel bomComponentVM in BomComponentsInnerViewModel.BomComponents)
                {
                    // A printing id equal to 2 resets the combined colors-and-paints list; any
                    // other id resets the separate color and paint lists.
                    if (bomComponentVM.BomRoutingMaterialsInnerViewModel
                        .MachinePrintingId == 2)
                    {
                        bomComponentVM.BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsColorsPaintsInnerEditableListViewModel
                            .ResetColorsAndPaints();
                    }
                    else
                    {
                        bomComponentVM.BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsColorsInnerEditableListViewModel
                            .ResetColors();
                        bomComponentVM.BomRoutingMaterialsInnerViewModel.BomRoutingMaterialsPaintsInnerEditableListViewModel
                            .ResetPaints();
                    }
                }

                return true;
            }

            return false;
        }

        public override void Delete()
        {
            // Deletes through the model in this DbContext, then refreshes the source list when
            // there is one.
            Model.Delete(DbContext);

            if (SourceEditableListViewModel != null)
            {
                SourceEditableListViewModel.Filter();
            }
        }

        public override Task OnValidationTickElapsed()
        {
            // Called on each validation tick. It re-queries can-execute for commands that depend
            // on edited data and re-evaluates field locks from the current cutter product, or 0
            // when there is none. It also refreshes the prototype pallet warning and the BCT
            // warning text. _checkMissingBctCalcValues contains no await, so it completes before
            // the base call.
            CalculateFefcoBoxDimensionsCommand.RaiseCanExecuteChanged();
            ImportPrototypePalletizingDataCommand.RaiseCanExecuteChanged();

            CreateOrderCommand.RaiseCanExecuteChanged();
            OpenEstimatesBuilderCommand.RaiseCanExecuteChanged();
            PopulatePalletInformationsFromCutterCommand.RaiseCanExecuteChanged();

            BomViewModelFieldsManagement.EvaluateFieldsFromCutter(CutterProductId ?? 0);
            NotifyPropertyChanged("ShouldShowWarningForPrototypePallettization");

            _checkMissingBctCalcValues();
            return base.OnValidationTickElapsed();
        }

        #endregion

        private void OnBomComponentsChanged()
        {
            // Setting null makes the next read of AvailableRollHeights query again for the new
            // routings; the setter also notifies the view.
            AvailableRollHeights = null;
        }

        private List<int> GetRollHeights()
        {
            // Handed to the model as its GetRollHeights delegate in the constructor.
            return AvailableRollHeights;
        }

        private bool CanOpenEstimatesBuilder(BomModel bomModel)
        {
            // Requires a bom whose status BomStatusModel.CanOpenEstimate allows; the bom detail
            // must be loaded.
            return bomModel != null && BomStatusModel.CanOpenEstimate(bomModel.Entity.BomDetail.BomStatusId);
        }

        private void OpenEstimatesBuilder(BomModel bomModel)
        {
            // Opens a separate maximized window titled with the estimate label and the bom code.
            EstimatesBuilderWindow estimatesBuilderWindow = new EstimatesBuilderWindow(new EstimatesBuilder(bomModel));
            estimatesBuilderWindow.WindowState = WindowState.Maximized;
            estimatesBuilderWindow.SizeToContent = SizeToContent.Manual;
            WindowsManager.OpenWindow(estimatesBuilderWindow, Core.Properties.Resources.Entities_Estimate_Properties_Title_Label + " " + bomModel.Entity.Code);
        }

        /// <summary>
        /// Controlla se il bomrouting selezionato è l'ultima lavorazione
        /// </summary>
        public bool IsLastBomRoutingSelected
        {
            get
            {
                // Compares machine ids, so any routing on the same machine as the model's last
                // routing counts as last; false when nothing is selected.
                return SelectedBomRoutingEditViewModel != null ? SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.MachineId == Model.LastBomRoutingModel.Entity.MachineId : false;
            }
        }

        public bool HasBlockedDimensions
        {
            get
            {
                // A null edit flag counts as false. Unless both piece and sheet dimensions are
                // editable, the dimensions count as blocked; otherwise the field-management locks
                // decide.
                if (Model.CanEditPieceDimensions.GetValueOrDefault() && Model.CanEditSheetDimensions.GetValueOrDefault())
                {
                    return BomViewModelFieldsManagement.HasAnyBlocks;
                }
                return true;
            }
        }

        public bool CanCalculateFefcoBoxDimensions()
        {
            //eff 2799 blocco tastino calcola se dimensioni scatola sono bloccati (problemi con validazioni)
            if (HasBlockedDimensions)
            {
                // Besides returning availability, this method writes
                // CanSeeCalculateFefcoBoxDimensionsButton, which drives the button's visibility.
                // Blocked dimensions hide the button at once.
                CanSeeCalculateFefcoBoxDimensionsButton = false;
                return CanSeeCalculateFefcoBoxDimensionsButton;
            }

            if (Model.Entity.BomDetail == null)
            {
                // A missing detail is loaded from App.DatabaseContext. When none is found it
                // returns false without changing the visibility flag.
                Model.Entity.BomDetail = App.DatabaseContext.BomDetails.FirstOrDefault(x => x.BomId == Model.Entity.Id);
                if (Model.Entity.BomDetail == null)
                {
                    return false;
                }
            }

            // Visible only when a non-zero box type is set and at least one expression row exists
            // for it.
            CanSeeCalculateFefcoBoxDimensionsButton = Model.Entity.BomDetail.FefcoBoxId != null && Model.Entity.BomDetail.FefcoBoxId != 0 &&
                                           App.DatabaseContext.FefcoBoxExpressions.Any(x => x.FefcoBoxId == Model.Entity.BomDetail.FefcoBoxId);
            if (CanSeeCalculateFefcoBoxDimensionsButton)
            {
                // A short-lived context reads the rows without a formula, in Sequence order, with
                // the combo item included so its resource key is still readable after the context
                // is disposed.
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    CalculateFefcoBoxDimensionsButtonTooltip = "";
                    var fefcoBoxExpression =
                        dbContext.FefcoBoxExpressions
                            .Include("FieldPathIdComboBoxItem")
                            .Where(x => x.FefcoBoxId == Model.Entity.BomDetail.FefcoBoxId && (x.Expression == null || x.Expression == "")).OrderBy(x => x.Sequence).ToList();
                    foreach (FefcoBoxExpression fefcoBoxExpr in fefcoBoxExpression)
                    {
                        CalculateFefcoBoxDimensionsButtonTooltip += string.Format(App.Resources.GetByKey("Entities.BomDetail.Properties.Calculate.Label", ""), App.Resources.GetByKey(fefcoBoxExpr.FieldPathIdComboBoxItem.NameResourceKey, "")) + "\n";
                    }
                }
            }

            return CanSeeCalculateFefcoBoxDimensionsButton;
        }
        public void CalculateFefcoBoxDimensions()
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Marks that the detail is being filled from the box type. It is set back to false
                // once formulas, scores and routing are done.
                Model.BomDetailModel.IsCalculatingAfterFefcoBox = true;
                // All non-deleted rows of the box type are read once and split into two passes,
                // both in Sequence order. Rows without a formula name fields that must already
                // hold a value. Rows with a formula are evaluated only when all those fields are
                // filled.
                var fefcoBoxExpression =
                    dbContext.FefcoBoxExpressions
                        .Include("FieldPathIdComboBoxItem")
                        .Where(x => x.FefcoBoxId == Model.Entity.BomDetail.FefcoBoxId && !x.IsDeleted).OrderBy(x => x.Sequence).ToList();
                
                bool goToNext = true;
                // Once goToNext turns false the remaining rows are skipped, so only the first
                // empty field is shown in the snackbar. Example: width and length both required,
                // with width empty, reports width only.
                foreach (var expression in fefcoBoxExpression.Where(x => x.Expression == null || x.Expression.Length == 0).OrderBy(x => x.Sequence).ToList()) //currently only this is needed, the formulas holding dimensions. Could be anything
                {
                    if (goToNext)
                    {
                        goToNext = FefcoBoxExpressionValueControl(expression, dbContext);
                        if (!goToNext)
                        {
                            MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey(expression.FieldPathIdComboBoxItem.NameResourceKey, ""));
                        }
                    }
                }

                // Setting ids: two identify the target fields for horizontal and vertical scores,
                // and two give the orientation values for new score rows.
                int horizontalScoreId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.FefcoBoxExpressionsProperties:HorizontalBomsScoreType");
                int verticalScoreId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.FefcoBoxExpressionsProperties:VerticalBomsScoreType");
                int horizontalId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ScoreOrientation:Horizontal");
                int verticalId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ScoreOrientation:Vertical");
                if (goToNext)
                {
                    // If any row targets a score field, all existing scores of both orientations
                    // are deleted first, so the formulas rebuild the lists instead of appending.
                    // ToList takes a snapshot because DeleteLogic changes the collection being
                    // iterated.
                    if (fefcoBoxExpression.Any(x => x.Expression != null && (x.FieldPathId == horizontalScoreId || x.FieldPathId == verticalScoreId)))
                    {                        
                        foreach (var score in BomScoreTypesInnerViewModel.VerticalBomScoreTypesInnerEditableListViewModel.VerticalScores.ToList())
                        {
                            BomScoreTypesInnerViewModel.VerticalBomScoreTypesInnerEditableListViewModel.DeleteLogic(score);
                        }
                        foreach (var score in BomScoreTypesInnerViewModel.HorizontalBomScoreTypesInnerEditableListViewModel.HorizontalScores.ToList())
                        {
                            BomScoreTypesInnerViewModel.HorizontalBomScoreTypesInnerEditableListViewModel.DeleteLogic(score);
                        }  
                    }

                    foreach (var expression in fefcoBoxExpression.Where(x => x.Expression != null && x.Expression.Length != 0).OrderBy(x => x.Sequence).ToList()) //currently only this is needed, the formulas holding dimensions. Could be anything
                    {
                        // Rows for a score field add one score each through
                        // SetFefcoBoxScoresExpressionValue; every other row writes a single
                        // property.
                        if (expression.FieldPathId != horizontalScoreId && expression.FieldPathId != verticalScoreId)
                        {
                            SetFefcoBoxExpressionValue(expression, dbContext);
                        }
                        else
                        {
                            SetFefcoBoxScoresExpressionValue(expression, horizontalScoreId, horizontalId, verticalId, dbContext);
                        }   
                    }
                }
                
                // Visual score values are recalculated whether or not the formulas ran.
                BomScoreTypesInnerViewModel.HorizontalBomScoreTypesInnerEditableListViewModel.CalculateScoresVisualValue();
                BomScoreTypesInnerViewModel.VerticalBomScoreTypesInnerEditableListViewModel.CalculateScoresVisualValue();
                // The box type's routing, or 0 when unset, is added only if the components view
                // model accepts it.
                if (BomComponentsInnerViewModel.CanAddRouting(Model.FefcoBox.RoutingId.GetValueOrDefault()))
                {
                    BomComponentsInnerViewModel.AddRouting(Model.FefcoBox.RoutingId.GetValueOrDefault());
                }         
                Model.BomDetailModel.IsCalculatingAfterFefcoBox = false;

                Model.IsFefcoBoxForcingRecalc = false;

                // Dimension-derived values on the model are announced so bound fields re-read them
                // after the batch of changes.
                Model.NotifyPropertyChanged("M2Unit");
                Model.NotifyPropertyChanged("SheetLength");
                Model.NotifyPropertyChanged("SheetWidth");
                Model.NotifyPropertyChanged("M2Sheet");
                Model.NotifyPropertyChanged("MaxDimension");
            }
        }
        public bool FefcoBoxExpressionValueControl(FefcoBoxExpression fefcoBoxExpression, ErpDatabaseContainer dbContext)
        {
            // The combo item's Name is a property path on this view model. A field counts as
            // filled when its value is non-null, so 0 passes. First throws when the row points to
            // a combo item that does not exist.
            ComboBoxItem entityComboBoxDbModel = dbContext.ComboBoxItems.First(x => x.Id == fefcoBoxExpression.FieldPathId);
            var outPut = DependencyObjectHelper.GetDataContextPropertyValueFromPath(this, entityComboBoxDbModel.Name);
            return outPut != null;
        }
        public void SetFefcoBoxExpressionValue(FefcoBoxExpression fefcoBoxExpression, ErpDatabaseContainer dbContext)
        {
            // Evaluates a formula row and writes the result to the property named by its combo
            // item. Each {name} placeholder takes the value of the matching
            // FefcoBoxExpressionsProperties item path. Example: "{W}*2+{L}" with W 300 and L 400
            // becomes "300*2+400", and DataTable.Compute gives 1000.
            ComboBoxItem entityComboBoxDbModel = dbContext.ComboBoxItems.First(x => x.Id == fefcoBoxExpression.FieldPathId);
            ComboBoxItemModel entityComboBoxModel = new ComboBoxItemModel(entityComboBoxDbModel);

            string expression = fefcoBoxExpression?.Expression ?? "";
            var path = entityComboBoxDbModel.Name;
            var pathList = path.Split('.');
            
            while (expression.Contains("{"))
            {
                // Each pass reads the first brace pair and replaces every occurrence of that exact
                // placeholder, so the loop ends once no opening brace remains. The name is matched
                // with Contains, so the first item whose name contains it is used.
                int startIndex = expression.IndexOf("{", StringComparison.Ordinal) + "{".Length;
                int endIndex = expression.IndexOf("}", StringComparison.Ordinal);
                string property = expression.Substring(startIndex, endIndex - startIndex);
                ComboBoxItem propertyComboBoxDbModel = dbContext.ComboBoxItems.FirstOrDefault(x => x.Name.Contains(property) && x.ComboBox.Description == "FefcoBoxExpressionsProperties");
                // An unknown property queues an error naming the target field and still
                // substitutes "0"; a resolved null value also becomes 0.
                string value = "0";
                if (propertyComboBoxDbModel == null)
                {
                    string errorMessage = App.Resources.GetByKey("BomDetails.Tooltip.WrongExpression.Text");
                    Window.Enqueue(string.Format(errorMessage, entityComboBoxModel.Translated));
                }
                else
                {
                    if (DependencyObjectHelper.TryGetDataContextPropertyValueFromPath(this, propertyComboBoxDbModel.Name, out object fefcoBoxExpres))
                    {
                        if (fefcoBoxExpres == null)
                        {
                            fefcoBoxExpres = 0;
                        }
                        value = fefcoBoxExpres.ToString();
                    }
                }
                expression = expression.Replace("{" + property + "}", value);
            }
            // Values written with a comma as decimal separator are switched to a dot for
            // DataTable.Compute. Example: "12,5*2" becomes "12.5*2".
            expression = expression.Replace(',', '.');
            using (System.Data.DataTable table = new System.Data.DataTable())
            {
                try
                {
                    var result = table.Compute(expression, "");

                    // The last segment is the target property and the rest names the object that
                    // owns it. Example: A.B.C gives A.B; a one-segment path is used as is.
                    if (pathList.Length > 1)
                        path = string.Join(".", pathList.Take(pathList.Length - 1));
                    object obj = null;
                    if (DependencyObjectHelper.TryGetDataContextPropertyValueFromPath(this, path, out object propertyPath))
                    {
                        obj = propertyPath;
                    }

                    if (obj != null)
                    {
                        // The property is resolved against the BomEditViewModel type, and the
                        // result is converted to match it. Int targets get Decimal.ToInt32, which
                        // drops the fraction, so 812.7 becomes 812. Decimal targets get the parsed
                        // decimal, and other types receive the Compute result unchanged.
                        var dataContextProp = DependencyObjectHelper.GetDataContextPropertyFromPath(typeof(BomEditViewModel), entityComboBoxDbModel.Name);
                        if (dataContextProp.PropertyType == typeof(int) || dataContextProp.PropertyType == typeof(int?))
                        {
                            result = Decimal.ToInt32(Decimal.Parse(result.ToString()));
                        }
                        else if (dataContextProp.PropertyType == typeof(decimal) || dataContextProp.PropertyType == typeof(decimal?))
                        {
                            result = Decimal.Parse(result.ToString());
                        }
                        DependencyObjectHelper.GetDataContextPropertyFromPath(typeof(BomEditViewModel), entityComboBoxDbModel.Name).SetValue(obj, result);
                        // Entities and models get an explicit notification for the written
                        // property so bound fields and dependent values update.
                        if (obj is BaseEntity)
                        {
                            (obj as BaseEntity).NotifyPropertyChanged(dataContextProp.Name);
                        }

                        //eff 2799 move altrimenti non calcolava bomdetail
                        if (obj is BomModel)
                        {
                            (obj as BomModel).NotifyPropertyChanged(dataContextProp.Name);
                        }
                    }
                }
                catch (System.Data.SyntaxErrorException)
                {
                    // Only syntax errors in the expression are caught here and reported with the
                    // translated target field name; other exceptions propagate to the caller.
                    string errorMessage = App.Resources.GetByKey("BomDetails.Tooltip.WrongExpression.Text");
                    Window.Enqueue(string.Format(errorMessage, entityComboBoxModel.Translated));
                }
            }
        }
        public void SetFefcoBoxScoresExpressionValue(FefcoBoxExpression fefcoBoxExpression, int horizontalScoreId, int horizontalId, int verticalId, ErpDatabaseContainer dbContext)
        {
            // Uses the same placeholder substitution as SetFefcoBoxExpressionValue, but the result
            // becomes a new score row. The row gets the default non-deleted score type and
            // horizontal orientation when the row targets the horizontal score field, vertical
            // otherwise. The value is truncated to an integer and stored as text. Example: 152.6
            // gives the score "152".
            ComboBoxItem entityComboBoxDbModel = dbContext.ComboBoxItems.First(x => x.Id == fefcoBoxExpression.FieldPathId);
            ComboBoxItemModel entityComboBoxModel = new ComboBoxItemModel(entityComboBoxDbModel);

            string expression = fefcoBoxExpression.Expression;
            var path = entityComboBoxDbModel.Name;
            var pathList = path.Split('.');

            while (expression.Contains("{"))
            {
                int startIndex = expression.IndexOf("{", StringComparison.Ordinal) + "{".Length;
                int endIndex = expression.IndexOf("}", StringComparison.Ordinal);
                string property = expression.Substring(startIndex, endIndex - startIndex);
                ComboBoxItem propertyComboBoxDbModel = dbContext.ComboBoxItems.FirstOrDefault(x => x.Name.Contains(property) && x.ComboBox.Description == "FefcoBoxExpressionsProperties");
                string value = "0";
                if (propertyComboBoxDbModel == null)
                {
                    string errorMessage = App.Resources.GetByKey("BomDetails.Tooltip.WrongScoreExpression.Text");
                    // The message names the field and the position the score would take, one past
                    // the current count. Example: with two vertical scores it reports 3.
                    Window.Enqueue(string.Format(errorMessage, entityComboBoxModel.Translated, 
                        entityComboBoxDbModel.Id == horizontalScoreId ? BomScoreTypesInnerViewModel.HorizontalBomScoreTypesInnerEditableListViewModel.HorizontalScores.Count() + 1 
                                                       : BomScoreTypesInnerViewModel.VerticalBomScoreTypesInnerEditableListViewModel.VerticalScores.Count() + 1));
                }
                else
                {
                    if (DependencyObjectHelper.TryGetDataContextPropertyValueFromPath(this, propertyComboBoxDbModel.Name, out object fefcoBoxExpres))
                    {
                        if (fefcoBoxExpres == null)
                        {
                            fefcoBoxExpres = 0;
                        }
                        value = fefcoBoxExpres.ToString();
                    }
                }
                expression = expression.Replace("{" + property + "}", value);
            }
            expression = expression.Replace(',', '.');
            BomScoreType newScore = new BomScoreType();
            newScore.BomId = Model.Entity.Id;
            // ScoreTypeId stays null when no default score type exists.
            newScore.ScoreTypeId = dbContext.ScoreTypes.FirstOrDefault(x => x.IsDefault && !x.IsDeleted)?.Id;
            newScore.OrientationId = entityComboBoxDbModel.Id == horizontalScoreId ? horizontalId : verticalId;
            try
            {
                BomScoreTypeModel scoreTypeModelToAdd = new BomScoreTypeModel(newScore);
                using (System.Data.DataTable table = new System.Data.DataTable())
                {
                    var result = table.Compute(expression, "");
                    scoreTypeModelToAdd.StringValue = Decimal.ToInt32(Decimal.Parse(result.ToString())).ToString();
                }
                if (entityComboBoxDbModel.Id == horizontalScoreId)
                {
                    BomScoreTypesInnerViewModel.HorizontalBomScoreTypesInnerEditableListViewModel.AddLogic(scoreTypeModelToAdd);
                }
                else
                {
                    BomScoreTypesInnerViewModel.VerticalBomScoreTypesInnerEditableListViewModel.AddLogic(scoreTypeModelToAdd);
                }
            }
            catch (System.Data.SyntaxErrorException)
            {
                string errorMessage = App.Resources.GetByKey("BomDetails.Tooltip.WrongScoreExpression.Text");
                Window.Enqueue(string.Format(errorMessage, entityComboBoxModel.Translated, entityComboBoxDbModel.Id == horizontalScoreId ? Model.HorizontalScores.Count() + 1 : Model.VerticalScores.Count() + 1));
            }
        }

        private bool CanPopulatePalletInformationsFromCutter(BomRoutingModel param)
        {
            // Collects, across non-deleted components, the non-deleted routing materials whose
            // type is the Processing item and whose material type is the Other item from settings.
            // For each in order, a fresh context checks whether the product is a cutter; the first
            // hit is cached in _firstCutter and true is returned. With candidates but no hit,
            // _firstCutter ends as null; with no candidates it keeps its previous value.
            int cutterProductTypeId = ProductGroupProductTypes.Cutter;
            int bomRoutingMaterialTypeProcessingId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing");
            int bomRoutingMaterialMaterialTypeOtherId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:Other");

            List<BomRoutingMaterial> processingBomRoutingMaterials = Model.Entity.BomComponents.Where(
                    x => !x.IsDeleted && x.BomRouting != null)
                .Select(x => x.BomRouting)
                .Where(x => x.BomRoutingMaterials.Any(y => !y.IsDeleted))
                .SelectMany(x => x.BomRoutingMaterials)
                .Where(
                    x =>
                    !x.IsDeleted && x.TypeId == bomRoutingMaterialTypeProcessingId
                    && x.MaterialTypeId == bomRoutingMaterialMaterialTypeOtherId).ToList();

            using (ErpDatabaseContainer dbContext =
                new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                foreach (BomRoutingMaterial bomRoutingMaterial in processingBomRoutingMaterials)
                {
                    // Tools and the group chain are included eagerly because the context is
                    // disposed before PopulatePalletInformationsFromCutter reads _firstCutter.
                    _firstCutter = dbContext.Products.Where(
                            x => x.Id == bomRoutingMaterial.ProductId && x.ProductGroup.Material.ProductTypeId == cutterProductTypeId)
                        .Include("Tools")
                        .Include("ProductGroup")
                        .Include("ProductGroup.Material")
                        .FirstOrDefault();

                    if (_firstCutter != null)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private void PopulatePalletInformationsFromCutter(BomRoutingModel param)
        {
            // Copies pallet data from the first non-deleted tool of _firstCutter into the selected
            // routing. Counts go through the routing view model's setters, with null becoming 0.
            // Overall dimensions are written to the entity as they are, nulls included. The pallet
            // type is set through the search list, using id 0 when the tool has none.
            if (SelectedBomRoutingEditViewModel != null
                            && SelectedBomRoutingEditViewModel.Model != null
                            && SelectedBomRoutingEditViewModel.Model.Entity != null
                            && SelectedBomRoutingEditViewModel.Model.Entity.BomRouting != null
                            && _firstCutter != null)
            {
                Tool tool = _firstCutter.Tools.FirstOrDefault(x => !x.IsDeleted);
                if (tool != null)
                {
                    PalletTypesSearchListViewModel.SetSelectedModel(tool.PalletTypeId ?? 0);
                    SelectedBomRoutingEditViewModel.QuantityPerPallet = tool.QuantityPerPallet ?? 0;
                    SelectedBomRoutingEditViewModel.LayersPerPallet = tool.LayersPerPallet ?? 0;
                    SelectedBomRoutingEditViewModel.BundlesPerLayer = tool.BundlesPerLayer ?? 0;
                    SelectedBomRoutingEditViewModel.QuantityPerBundle = tool.QuantityPerBundle ?? 0;
                    SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.PalletOverallWidth = tool.PalletOverallWidth;
                    SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.PalletOverallLength = tool.PalletOverallLength;
                    SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.PalletOverallHeight = tool.PalletOverallHeight;
                }
            }
        }

        public bool CanRecalculateConaiWeight()
        {
            return true;
        }
        public async Task RecalculateConaiWeight()
        {
            // Weight is area times the production quality's total grammage, rounded to the
            // configured number of decimals. M2Conai is used when it is non-zero, otherwise
            // M2Unit. Example: M2Unit 0.85 and grammage 420 give 357, while M2Conai 0.5 gives 210.
            // The user is asked only when the result differs from the stored weight.
            decimal newConaiWeight = Model.ConaiWeight;
            //if line is for scatole accoppiate, take real grammage, not the starting grammage on the bom
            if (!MathExtensions.IsNullOrZero(Model.M2Conai))
            {
                newConaiWeight = Math.Round(Model.M2Conai * Model.ProductionQualityTotalGrammage, AppSettings.GetValue<int>("ManufacturingInformations.ConaiWeightDecimalsNumber"));
            }
            else
            {
                newConaiWeight = Math.Round(Model.M2Unit * Model.ProductionQualityTotalGrammage, AppSettings.GetValue<int>("ManufacturingInformations.ConaiWeightDecimalsNumber"));
            }

            if (Model.ConaiWeight != newConaiWeight)
            {
                MahApps.Metro.Controls.Dialogs.MetroDialogSettings queryDialogSettings = new MahApps.Metro.Controls.Dialogs.MetroDialogSettings()
                {
                    AffirmativeButtonText = Core.Properties.Resources.Default_Actions_Yes_Button_Text,
                    NegativeButtonText = Core.Properties.Resources.Default_Actions_No_Button_Text
                };

                // The new value is shown with format ####.0000, so four decimals and no leading
                // zero below 1; for example 0.5 shows as .5000.
                var result = await
               MahApps.Metro.Controls.Dialogs.DialogManager.ShowMessageAsync(
                Window, String.Format(Core.Properties.Resources.BomDetails_RecalculateConaiWeight_ConfirmDialog_Text, Model.ConaiWeight, newConaiWeight.ToString("####.0000")), string.Empty, MahApps.Metro.Controls.Dialogs.MessageDialogStyle.AffirmativeAndNegative,
                queryDialogSettings);

                if (result == MahApps.Metro.Controls.Dialogs.MessageDialogResult.Affirmative)
                {
                    // The weight changes only on an affirmative answer, and HighLightInfoWeight is
                    // raised so its binding re-reads.
                    Model.ConaiWeight = newConaiWeight;
                    Model.NotifyPropertyChanged("HighLightInfoWeight");
                }
            }
        }

        public override bool CanExport()
        {
            // Only boms already saved and currently valid can be exported.
            return !Model.Entity.IsNew && IsValid;
        }

        public override async Task Export()
        {
            await BomEditViewModel.Export(Window, Model, DbContext);
        }

        public override bool CanDuplicate()
        {
            return true;
        }

        public override async void DuplicateCommandAction(BomModel model)
        {
            // With version creation enabled in settings the user picks an action. Abort returns
            // without changes, Duplicate copies and closes this window, and Version asks for
            // confirmation before creating the new version. With the setting off the base
            // duplicate behavior runs. The method is async void, so its dialogs run after the
            // command returns.
            if (CanCreateNewVersion())
            {
                var result = await DialogsManager.PromptDuplicateOrVersionDialog(Window);
                if (result == Dialogs.VersionResultType.Abort)
                {
                    return;
                }

                if (result == Dialogs.VersionResultType.Duplicate)
                {
                    Duplicate(model);
                    Window.Close();
                }

                if (result == Dialogs.VersionResultType.Version)
                {
                    bool shouldProceed = await DialogsManager.PromptYesNoDialog(
                        Window,
                        Core.Properties.Resources.BomEdit_ConfirmCreateNewVersion_Label,
                        "");

                    if (shouldProceed)
                    {
                        await CreateNewVersion();
                        Window.Close();
                    }
                }

                return;
            }
            base.DuplicateCommandAction(model);
        }
        public override void Duplicate(BomModel model)
        {
            // The copy is linked to this bom through OriginalBomId. Descriptions 1 to 3 are copied
            // only where each setting allows.
            var newBomModel = new BomModel(Model.Duplicate(DbContext));
            newBomModel.AfterDuplicate();

            newBomModel.Entity.OriginalBomId = Model.Entity.Id;

            bool canDuplicateFatherBomDescription = AppSettings.GetValue<bool>("ManufacturingInformations.CanDuplicateFatherBomDescription");
            if (canDuplicateFatherBomDescription)
            {
                newBomModel.Description1 = Model.Description1;
            }

            bool canDuplicateFatherBomDescription2 = AppSettings.GetValue<bool>("ManufacturingInformations.CanDuplicateFatherBomDescription2");
            if (canDuplicateFatherBomDescription2)
            {
                newBomModel.Description2 = Model.Description2;
            }

            bool canDuplicateFatherBomDescription3 = AppSettings.GetValue<bool>("ManufacturingInformations.CanDuplicateFatherBomDescription3");
            if (canDuplicateFatherBomDescription3)
            {
                newBomModel.Description3 = Model.Description3;
            }

            //add bom status choice for duplicates
            string bomStatusCodeDuplicateBom = AppSettings.GetValue("ManufacturingInformations.BomStatusCodeDuplicateBom");
            // An empty setting keeps the copied status and an unknown code is ignored. The change
            // is recorded for the current session's user, or user 0 without a session.
            if (!string.IsNullOrEmpty(bomStatusCodeDuplicateBom))
            {
                BomStatus bomStatusDuplicateBom = DbContext.BomStatus.Where(x => x.Code == bomStatusCodeDuplicateBom).FirstOrDefault();
                if (bomStatusDuplicateBom != null)
                {
                    newBomModel.Entity.BomDetail.ChangeStatus(bomStatusDuplicateBom.Id, SessionHandler.CurrentSession?.UserId ?? 0);
                }
            }

            //rimozione key primi 2 campi clichès e bomRouting se riferiti a stampe/colori eredità bom originale
            #region
            bool canDuplicateFatherBomClichesAndColors = AppSettings.GetValue<bool>("ManufacturingInformations.CanDuplicateFatherBomClichesAndColors");
            // Unless the setting allows it, materials whose type is the item named Clichè or
            // Colore are removed from every routing of the copy. The ids come from FirstOrDefault,
            // so a missing item gives 0.
            if (!canDuplicateFatherBomClichesAndColors)
            {
                int cliceMaterialTypeId = DbContext.ComboBoxItems.Where(x => x.Name == "Clichè" && x.ComboBox.Description == "BomRoutingMaterialMaterialTypes").Select(x => x.Id).FirstOrDefault();
                int colorMaterialTypeId = DbContext.ComboBoxItems.Where(x => x.Name == "Colore" && x.ComboBox.Description == "BomRoutingMaterialMaterialTypes").Select(x => x.Id).FirstOrDefault();
                foreach (BomComponent component in newBomModel.Entity.BomComponents.Where(x => x.BomRouting != null)) 
                {
                    List<BomRoutingMaterial> materialsToDelete = new List<BomRoutingMaterial>();
                    // ToList snapshots the matches so Remove can change the routing's collection
                    // while this loop runs.
                    materialsToDelete = component.BomRouting.BomRoutingMaterials.Where(x => x.MaterialTypeId == cliceMaterialTypeId || x.MaterialTypeId == colorMaterialTypeId).ToList();

                    foreach (BomRoutingMaterial material in materialsToDelete)
                    {
                        component.BomRouting.BomRoutingMaterials.Remove(material);
                    }
                }
            }
            #endregion

            AddWindow addWindow = new AddWindow(new Core.UserControls.BagBoms.BagBomAdd(SourceEditableListViewModel as BomsEditableListViewModel, newBomModel, false), false)
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            };
            
            // Notes are added through the add window's own context, so they belong to the same
            // context as the new bom shown there. Each copy gets TableRecordId -1 and keeps usage
            // and text.
            ErpDatabaseContainer localDb = (addWindow.DataContext as BagBomAddViewModel).DbContext;

            foreach (Note note in Model.Notes)
            {
                Note newNote = new Note();
                newNote.TableRecordId = -1;
                newNote.UsageId = note.UsageId;
                newNote.Text = note.Text;
                newBomModel.AddNote(localDb, newNote);
            }
            WindowsManager.OpenWindow(addWindow, "Boms.BomNotesSummary.Bom");

            Window.Close();
        }

        public bool CanCreateNewVersion()
        {
            return AppSettings.GetValue<bool>("Boms.CanCreateVersion");
        }

        public async Task CreateNewVersion()
        {
            // Asks the model for a new version, then asks whether the old bom should go out of
            // production, and passes that answer to the add window. Notes are copied as in
            // Duplicate. Where the IsWELVIVIO customized-code check holds, notes with the
            // pallet-label usage are left out. This window then closes.
            var newBomModel = Model.CreateNewVersion(DbContext);
            bool setOldBomOutOfProduction = await DialogsManager.PromptYesNoDialog(Window, "", App.Resources.GetByKey("Bom.CreateVersion.ShouldSetOldBomOutOfProduction.Label"));

            // BagBomAdd page is shown
            AddWindow addWindow = new AddWindow(
                new Core.UserControls.BagBoms.BagBomAdd(
                    SourceEditableListViewModel as BomsEditableListViewModel,
                    newBomModel,
                    setOldBomOutOfProduction), false)
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            };

            ErpDatabaseContainer localDb = (addWindow.DataContext as BagBomAddViewModel).DbContext;

            // The bom note usage flagged ShowOnPalletLabel; 0 when none exists.
            int bomNoteUsageId = DbContext.NoteUsages.Where(x => x.EntityName == Model.Table.EntityName && !x.IsDeleted && x.ShowOnPalletLabel == true).Select(x => x.Id).FirstOrDefault();
            
            foreach (Note note in Model.Notes)
            {
                if(!ERP.Core.Components.CustomizedCode.IsWELVIVIO() || (ERP.Core.Components.CustomizedCode.IsWELVIVIO() && note.UsageId != bomNoteUsageId))
                {
                Note newNote = new Note();
                newNote.TableRecordId = -1;
                newNote.UsageId = note.UsageId;
                newNote.Text = note.Text;
                newBomModel.AddNote(localDb, newNote);
            }
            }
            WindowsManager.OpenWindow(addWindow, "Boms.BomNotesSummary.Bom");

            Window.Close();
        }

        public bool CanOpenBomVersionsHistory()
        {
            // A bom that is itself a copy always has history; otherwise at least one non-deleted
            // bom must name it as original.
            if (!Model.Entity.OriginalBomId.HasValue)
            {
                bool hasDuplicatedBoms = DbContext.Boms.Any(x => !x.IsDeleted && x.OriginalBomId == Model.Entity.Id);
                return hasDuplicatedBoms;
            }
            return true;
        }

        public async Task OpenBomVersionsHistory()
        {
            Child window = new Child(new Core.UserControls.Boms.BomVersionsHistory(Model.Entity.Id))
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                WindowState = WindowState.Normal
            };

            WindowsManager.OpenWindow(window, "BomEdit.BomVersionsHistory.Label");
        }

        public void ViewBomAttachments(BomModel bomModel)
        {
            // Shows the given bom's material attachments in a fixed 1000 by 500 modal window owned
            // by this window.
            var control = new Core.UserControls.Boms.BomMaterialsAttachments()
            {
                DataContext = new ViewModels.Boms.BomMaterialsAttachmentsViewModel(bomModel)
            };

            const int width = 1000;
            const int height = 500;
            Child window = new Child(control);
            window.SetStaticDimensions(width, height);
            window.ShowMaxRestoreButton = false;
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            window.WindowState = WindowState.Normal;
            WindowsManager.OpenWindowDialog(window, Window, Core.Properties.Resources.Entities_ProductionOrderRow_Properties_BomAttachments_Label ?? "");
        }

        private bool _isCreateOrderAvailable;

        public bool IsCreateOrderAvailable
        {
            get { return _isCreateOrderAvailable; }
            set
            {
                _isCreateOrderAvailable = value;
                NotifyPropertyChanged("IsCreateOrderAvailable");
            }
        }

        private bool? _hasOrderPermission;

        public bool CanCreateOrder(BomModel bomModel)
        {
            // Combines the model's own rule, current validity and the user's add permission on
            // order rows. The permission is read once from a fresh context and cached for this
            // view model; a missing menu item means no restriction. The result is also stored in
            // IsCreateOrderAvailable.
            IsCreateOrderAvailable = BomModel.CanCreateOrder(bomModel) && IsValid;
            if (!_hasOrderPermission.HasValue)
            {
                using (var dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    SensibleUserMenuItem sensibleUserMenuItem
                        = OrderRowsViewListViewModel.GetSensibleUserMenuItem(dbContext);
                    if (sensibleUserMenuItem == null || sensibleUserMenuItem.CanAdd)
                    {
                        _hasOrderPermission = true;
                    }
                    else
                    {
                        _hasOrderPermission = false;
                    }
                }
            }
            IsCreateOrderAvailable = IsCreateOrderAvailable && _hasOrderPermission.Value;

            return IsCreateOrderAvailable;
        }

        private bool _isCreatingOrder;

        public async void CreateOrder(BomModel bomModel)
        {
            // async void returns to the caller at its first await, so the flag drops repeated
            // clicks while validation, save or window setup is still running. The order is built
            // only after the bom validates and saves, and each early exit clears the flag.
            if (_isCreatingOrder)
            {
                return;
            }
            _isCreatingOrder = true;

            bool isValid = await Validate();
            if (!isValid)
            {
                _isCreatingOrder = false;
                return;
            }
            bool isSaved = await SaveAsync();
            if (!isSaved)
            {
                _isCreatingOrder = false;
                return;
            }

            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(
                Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The new order is built in a separate short-lived context and opened in a
                // maximized add window.
                OrderModel newOrderModel = BomModel.CreateOrder(bomModel, dbContext);

                AddWindow addWindow = new AddWindow(new Core.UserControls.CasesOrders.CasesOrderAdd(null, newOrderModel), false)
                {
                    WindowState = WindowState.Maximized,
                    SizeToContent = SizeToContent.Manual
                };
                WindowsManager.OpenWindow(addWindow, "Orders.OrderAdd.Title.Label");
            }
            _isCreatingOrder = false;
        }

        public void OpenProductCustomerReferences()
        {
            // Opens the bulk-add window modally with the shared DbContext and Model. When it
            // closes, references are checked again and CustomerReference is re-announced.
            DynaWindow productCustomerReferencesWindow = new Child(new Core.UserControls.ProductCustomerReferences.ProductCustomerReferencesBulkAdd(DbContext, Model));
            productCustomerReferencesWindow.MinHeight = 500;
            productCustomerReferencesWindow.MinWidth = 550;
            WindowsManager.OpenWindowDialog(productCustomerReferencesWindow, Window, "Views.MainWindow.Menu.Items.ProductCustomerReferences.Text", () =>
            {
                CheckProductCustomerReferences();
                Model.NotifyPropertyChanged("CustomerReference");
            });
        }

        public void CheckProductCustomerReferences()
        {
            bool thereAreAtLeast2ActiveViewModels = false;
            bool isGenericFlagIsFalseAndNoProductCustomerReferenceDeletedHasMatchingCustomerWithABom = false;

            // Only non-generic boms with references are checked. A warning is sent when more than
            // one reference is active, or when an active one belongs to another customer. Example:
            // one active reference for customer 7 on a bom for customer 7 gives no warning, but
            // for customer 9 it does.
            if (Model.ProductCustomerReferenceComponents.Any() && !Model.Entity.IsGeneric)
            {
                thereAreAtLeast2ActiveViewModels =
                    Model.ProductCustomerReferenceComponents.Where(x => !x.IsDeleted).ToList().Count() > 1;

                isGenericFlagIsFalseAndNoProductCustomerReferenceDeletedHasMatchingCustomerWithABom =
                    Model.ProductCustomerReferenceComponents.Any(x => !x.IsDeleted && !(x.CustomerId == Model.CustomerId));
            }

            if (thereAreAtLeast2ActiveViewModels || isGenericFlagIsFalseAndNoProductCustomerReferenceDeletedHasMatchingCustomerWithABom)
            {
                Domain.Components.NotificationAlert.NotificationAlertManager.Send(
                    Core.Properties.Resources.Views_MainWindow_Menu_Items_ProductCustomerReferences_Text ?? "",
                    Core.Properties.Resources.Boms_WarningValidators_MultiProductCustomerReference_Label ?? "",
                    Notification.Wpf.NotificationType.Error);
            }
        }

        private void OpenBomNotesSummary()
        {
            // Opens the notes summary at 800 by 800 with the shared DbContext, as a non-modal
            // child window.
            Core.UserControls.Boms.BomNotesSummary bomNotesSummaryControl = new Core.UserControls.Boms.BomNotesSummary(Model.Entity, DbContext)
            {
                Width = 800,
                Height = 800,
            };

            var bomNotesSummaryControlChildWindow = new Child(bomNotesSummaryControl);
            WindowsManager.OpenWindow(bomNotesSummaryControlChildWindow, "Entities.Bom.Properties.NotesSummary.Label");
        }

        public string BctParamWarningString { get; set; }
        private async Task _checkMissingBctCalcValues()
        {
            // Builds the BCT warning text from content weight, stacks per pallet (0 when unset)
            // and whether any active BCT value row exists. It then announces the property, whose
            // auto setter raises nothing by itself.
            BctParamWarningString = BomDetailBctValueModel.CheckMissingBctCalcValues(Model.Entity.BomDetail.ContentWeightKg,
                Model.Entity.BomDetail.BctStacksPerPallet.GetValueOrDefault(0),
                Model.Entity.BomDetailBctValues.Any(x => !x.IsDeleted));
            NotifyPropertyChanged("BctParamWarningString");
        }

        public bool CanOpenBomDetailBctValues()
        {
            // The BCT window is offered only when at least one non-deleted calculation parameter
            // exists.
            if (!DbContext.BctCalculationParams.Any(x => !x.IsDeleted))
                return false;

            return true;
        }

        public async Task OpenBomDetailBctValues()
        {
            // Passes the shared DbContext and Model, so values edited in the 650 by 500 window
            // land on this bom's entities.
            Child window = new Child(new Core.UserControls.Boms.BomDetailBctValues(Model, true, null, DbContext))
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen
                
            };
            window.SetStaticDimensions(650, 500);
            WindowsManager.OpenWindow(window, "Views.MainWindow.Menu.Items.BctCalculationParams.Text");
        }

        public bool CanImportPrototypePalletizingData()
        {
            // Needs an original bom, a selected routing on the last machine, prototype pallet data
            // and at least one difference, so the command turns off once the values match.
            return Model.Entity.OriginalBomId != null && SelectedBomRoutingEditViewModel != null && (SelectedBomRoutingEditViewModel.IsLastMachine
                && HasPrototypePallettization && ShouldShowWarningForPrototypePallettization);
        }
        public async Task ImportPrototypePalletizingData()
        {
            // Copies every pallet field of the original bom's prototype row into the selected
            // routing, nulls included, and sets the pallet type through the search list. The
            // command and warning are then re-evaluated.
            Prototype proto = DbContext.Prototypes.Where(x => !x.IsDeleted && x.BomId == Model.Entity.OriginalBomId.Value).FirstOrDefault();
            if (proto != null)
            {
                PalletTypesSearchListViewModel.SetSelectedModel(proto.PalletTypeId ?? 0);
                SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.PalletOverallWidth = proto.PalletOverallWidth;
                SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.PalletOverallLength = proto.PalletOverallLength;
                SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.PalletOverallHeight = proto.PalletOverallHeight;
                SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.BundlesPerLayer = proto.BundlesPerLayer;
                SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.LayersPerPallet = proto.LayersPerPallet;
                SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.QuantityPerPallet = proto.QuantityPerPallet;
                SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.QuantityPerBundle = proto.QuantityPerBundle;
                SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.PalletSchema = proto.PalletSchema;
                SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.IsPalletStrapped = proto.IsPalletStrapped;
                SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.StrappingTypeId = proto.StrappingTypeId;
                SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.IsPalletWrapped = proto.IsPalletWrapped;
                SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.WrappingTypeId = proto.WrappingTypeId;

                ImportPrototypePalletizingDataCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged("SelectedBomRoutingEditViewModel");
                NotifyPropertyChanged("ShouldShowWarningForPrototypePallettization");
            }
        }

        #region OpenBomStatusesHistory

        public async Task OpenBomStatusesHistory()
        {
            // Opens a modal history list 600 wide, sized to its content and centered on screen.
            var control = new Core.UserControls.Boms.BomStatusesHistoryViewList(this.Model.Entity.Id);
            Child child = new Child(control);
            child.SizeToContent = SizeToContent.WidthAndHeight;
            child.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            child.ShowMaxRestoreButton = false;
            child.WindowState = WindowState.Normal;
            child.Width = 600;

            WindowsManager.OpenWindowDialog(child, Window, "Default.Tooltips.History.Text");
        }

        #endregion

        public override void InitializeViewModel()
        {
            // Runs base initialization. Only where the IsQualeTro customized-code check holds, it
            // then loads this bom's additional fields with their definitions and ensures one
            // exists for each definition index of the bom table.
            base.InitializeViewModel();
            
            if(ERP.Core.Components.CustomizedCode.IsQualeTro())
            {
                DbContext.AdditionalFields.Where(x => x.RecordId == Model.Entity.Id && !x.IsDeleted).Include("AdditionalFieldDefinition").Load();
                for (int j = 0; j < DbContext.AdditionalFieldDefinitions.Where(x => x.TableId == Model.Table.Id && !x.IsDeleted).Count(); j++)
                {
                    AdditionalFieldsViewModel<Bom, BomModel>.GetOrCreateAdditionalField(DbContext.AdditionalFields, DbContext.AdditionalFieldDefinitions, j, Model);
                }
            }
        }

        /// <summary>
        /// Prendo tutte le lastre con la grammatura e canno identiche raggruppandole al flute in modo da 
        /// avere la complanarità anche per le scatole semplci e doppie (oltre alle triple che è ovvia) ordinand ole poi per grammatura
        /// </summary>
        /// <param name="quality">Qualità della lastra di riferimento</param>
        private Expression<Func<Quality, bool>> _getHasEqualFirstPaperWhereExpression(Quality quality)
        {
            // Layers are checked from the outside in: outerliner, flute 1, innerliner 1, flute 2,
            // innerliner 2, flute 3, innerliner 3. The first present layer decides which candidate
            // layer must have the same color; with none, every quality passes. Example: no
            // outerliner but a flute 1 filters on Flute1.ColorId.
            if (!MathExtensions.IsNullOrZero(quality.OuterlinerId))
            {
                return x => x.Outerliner.ColorId == quality.Outerliner.ColorId;
            }

            if (!MathExtensions.IsNullOrZero(quality.Flute1Id))
            {
                return x => x.Flute1.ColorId == quality.Flute1.ColorId;
            }

            if (!MathExtensions.IsNullOrZero(quality.Innerliner1Id))
            {
                return x => x.Innerliner1.ColorId == quality.Innerliner1.ColorId;
            }

            if (!MathExtensions.IsNullOrZero(quality.Flute2Id))
            {
                return x => x.Flute2.ColorId == quality.Flute2.ColorId;
            }

            if (!MathExtensions.IsNullOrZero(quality.Innerliner2Id))
            {
                return x => x.Innerliner2.ColorId == quality.Innerliner2.ColorId;
            }

            if (!MathExtensions.IsNullOrZero(quality.Flute3Id))
            {
                return x => x.Flute3.ColorId == quality.Flute3.ColorId;
            }

            if (!MathExtensions.IsNullOrZero(quality.Innerliner3Id))
            {
                return x => x.Innerliner3.ColorId == quality.Innerliner3.ColorId;
            }

            return x => true;
        }

        /// <summary>
        /// Prendo tutte le lastre con la grammatura  il colore prima faccia identiche e con delta ECT e spessore inferiori ad una determinata soglia
        /// </summary>
        /// <param name="quality">Qualità della lastra di riferimento</param>
        private Expression<Func<PurchaseQuality, bool>> _getFirstPaperEqualProductionQualityWhereExpression(Quality quality)
        {
            // Without a selected request quality every purchase quality is rejected. ECT must fall
            // within ten times the ECT difference of the two qualities, thickness within ten times
            // the flute thickness difference, and grammage between their difference and their sum.
            // Example: ECT 5.2 and 5.0 give a delta of 2, and grammages 400 and 350 allow 50 to
            // 750.
            if (RequestQualitiesSearchListViewModel.SelectedModel != null)
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    Quality requestQuality = dbContext.Qualities.Include("FluteDefinition").Include("Innerliner1").Include("Innerliner2").Include("Innerliner3").Where(x => x.Id == RequestQualitiesSearchListViewModel.SelectedModel.Entity.Id && !x.IsDeleted).FirstOrDefault();

                    decimal deltaEct = Math.Abs((QualityModel.GetEtc(requestQuality.Id) ?? 0) - (QualityModel.GetEtc(quality.Id) ?? 0)) * 10;
                    decimal deltaThickness = 0;
                    if (requestQuality.FluteDefinition != null && quality.FluteDefinition != null)
                    {
                        deltaThickness = Math.Abs(requestQuality.FluteDefinition.Thickness - quality.FluteDefinition.Thickness) * 10;
                    }
                    decimal maxGrammage = Math.Abs(QualityModel.GetGrammage(requestQuality.Id, null) + QualityModel.GetGrammage(quality.Id, null));
                    decimal minGrammage = Math.Abs(QualityModel.GetGrammage(requestQuality.Id, null) - QualityModel.GetGrammage(quality.Id, null));

                    // The innermost liner present, checked from innerliner 3 down to 1, is paired
                    // with the outerliner. Both must exist; otherwise the final predicate rejects
                    // all.
                    if (!MathExtensions.IsNullOrZero(quality.Innerliner3Id) && !MathExtensions.IsNullOrZero(quality.OuterlinerId))
                    {
                        return x => x.InnerlinerColorId == quality.Innerliner3.ColorId
                    && x.OuterlinerColorId == quality.Outerliner.ColorId && x.Grammage >= minGrammage && x.Grammage <= maxGrammage
                    && x.Ect >= (quality.Ect - deltaEct) && x.Ect <= (quality.Ect + deltaEct)
                    && x.Thickness >= (quality.FluteDefinition.Thickness - deltaThickness) && x.Thickness <= (quality.FluteDefinition.Thickness + deltaThickness);
                    }

                    if (!MathExtensions.IsNullOrZero(quality.Innerliner2Id) && !MathExtensions.IsNullOrZero(quality.OuterlinerId))
                    {
                        return x => x.InnerlinerColorId == quality.Innerliner2.ColorId
                    && x.OuterlinerColorId == quality.Outerliner.ColorId && x.Grammage >= minGrammage && x.Grammage <= maxGrammage
                    && x.Ect >= (quality.Ect - deltaEct) && x.Ect <= (quality.Ect + deltaEct)
                    && x.Thickness >= (quality.FluteDefinition.Thickness - deltaThickness) && x.Thickness <= (quality.FluteDefinition.Thickness + deltaThickness);
                    }

                    if (!MathExtensions.IsNullOrZero(quality.Innerliner1Id) && !MathExtensions.IsNullOrZero(quality.OuterlinerId))
                    {
                        return x => x.InnerlinerColorId == quality.Innerliner1.ColorId
                    && x.OuterlinerColorId == quality.Outerliner.ColorId && x.Grammage >= minGrammage && x.Grammage <= maxGrammage
                    && x.Ect >= (quality.Ect - deltaEct) && x.Ect <= (quality.Ect + deltaEct)
                    && x.Thickness >= (quality.FluteDefinition.Thickness - deltaThickness) && x.Thickness <= (quality.FluteDefinition.Thickness + deltaThickness);
                    }
                }
            }
            return x => false;
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes only the children that were created, reading the fields rather than the
            // lazy properties so nothing is built during disposal, and nulls them. The _disposed
            // flag turns repeated calls, including the base call, into no-ops.
            if (!this._disposed)
            {
                if (disposing)
                {
                    _customersSearchListViewModel?.Dispose();
                    _customersSearchListViewModel = null;
                    _customersDestinationsSearchListViewModel?.Dispose();
                    _customersDestinationsSearchListViewModel = null;
                    _productCategoriesSearchListViewModel?.Dispose();
                    _productCategoriesSearchListViewModel = null;
                    _purchaseSuppliersSearchListViewModel?.Dispose();
                    _purchaseSuppliersSearchListViewModel = null;
                    _purchaseSuppliersSearchListViewModelFinishedGood?.Dispose();
                    _purchaseSuppliersSearchListViewModelFinishedGood = null;
                    _productionQualitiesSearchListViewModel?.Dispose();
                    _productionQualitiesSearchListViewModel = null;
                    _requestQualitiesSearchListViewModel?.Dispose();
                    _requestQualitiesSearchListViewModel = null;
                    _bomScoreTypesInnerViewModel?.Dispose();
                    _bomScoreTypesInnerViewModel = null;
                    _fefcoBoxesSearchListViewModel?.Dispose();
                    _fefcoBoxesSearchListViewModel = null;
                    _palletTypesSearchListViewModel?.Dispose();
                    _palletTypesSearchListViewModel = null;
                    _bomViewModelFieldsManagement?.Dispose();
                    _bomViewModelFieldsManagement = null;
                    _bomComponentsInnerViewModel?.Dispose();
                    _bomComponentsInnerViewModel = null;
                    _protoType = null;
                    _bomAlternativeCycleInnerEditableListViewModel?.Dispose();
                    _bomAlternativeCycleInnerEditableListViewModel = null;
                }
                this._disposed = true;

                base.Dispose(disposing);
            }
        }
    }
}
