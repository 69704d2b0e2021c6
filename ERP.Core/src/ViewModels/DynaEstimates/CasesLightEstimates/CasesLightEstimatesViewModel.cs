/*
 * Runs a quick case-estimate screen: the user fills a BOM model through lazily built search lists
 * and combo lookups, picks a FEFCO box and a routing, and enters palletization counts. Picking a
 * box can set the routing and product category, and setting the routing rewrites the BOM code and
 * rebuilds the machine output list. BuildEstimate is enabled only while the validators pass; it
 * pushes cycle, outputs and palletization into the BomModel and creates an
 * EstimatesBuilderViewModel. Save, Export and ManageQuotes then forward to that builder. A
 * validation tick re-queries command availability, and EditParams drops the builder so the inputs
 * can be edited again.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Boms.BomDetails.BomScores;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.BomScoreTypes;
using ERP.Core.ViewModels.SuppliersView;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using static ERP.Core.Properties.Resources;
using ERP.Domain.ComboBoxItems;

namespace ERP.Core.ViewModels.DynaEstimates.CasesLightEstimates
{
    public class CasesLightEstimatesViewModel : BaseViewModel
    {
        #region Fields

        private DelegateCommand _manageQuotesCommand;

        private DelegateCommand _exportCommand;

        private DelegateCommand _saveCommand;

        private DelegateCommand _calculateFefcoExpressionsCommand;

        private DelegateCommand _openScoresCommand;

        private DelegateCommand _buildEstimateCommand;

        private DelegateCommand _editParamsCommand;

        private DelegateCommand _clearCommand;

        private CustomersSearchListViewModel _customersSearchListViewModel;

        private ProductCategoriesSearchListViewModel _productCategoriesSearchListViewModel;

        private SuppliersDynaSearchListViewModel _purchaseSuppliersSearchListViewModel;

        private QualitiesSearchListViewModel _productionQualitiesSearchListViewModel;

        private QualitiesSearchListViewModel _requestQualitiesSearchListViewModel;

        private PalletTypesSearchListViewModel _palletTypesSearchListViewModel;

        private FefcoBoxesSearchListViewModel _fefcoBoxesSearchListViewModel;

        /// <summary>
        /// Combo caches are filled once, on first read, and never refreshed, so rows added or
        /// deleted later stay unseen until a new view model is created.
        /// </summary>
        private Dictionary<int, string> _routingsComboItems;

        private Dictionary<int, string> _certificationComboItems;

        private Dictionary<int, string> _declarationsComboItems;

        private BomModel _bomModel;

        /// <summary>
        /// Kept on the view model, not on BomModel; it only reaches the BOM when BuildEstimate
        /// passes it to SetCycleFromRoutingId.
        /// </summary>
        private int _routingId;

        private int? _palletTypeId;

        private int? _quantityPerBundle;

        private int? _bundlesPerLayer;

        private int? _layersPerPallet;

        /// <summary>
        /// Derived from the three counts above whenever one of them is set, but it can also be set
        /// directly until the next count changes.
        /// </summary>
        private int? _quantityPerPallet;

        /// <summary>
        /// One instance for the view model's lifetime; _buildOutputList clears and refills it so
        /// bindings to the collection stay attached.
        /// </summary>
        private ObservableCollection<MachineOutput> _machineOutputs;

        private IEnumerable _errors;

        private IEnumerable _warnings;

        /// <summary>
        /// Null until BuildEstimate runs and again after EditParams; the forwarding commands depend
        /// on it being set.
        /// </summary>
        private EstimatesBuilderViewModel _estimatesBuilderViewModel;

        private BomScoreTypesInnerViewModel _bomScoreTypesInnerViewModel;

        #endregion

        #region Properties

        #region Commands

        /// <summary>
        /// Commands are built on first read and then reused, so RaiseCanExecuteChanged in
        /// OnValidationTickElapsed targets the same instances the view binds to.
        /// </summary>
        public DelegateCommand ManageQuotesCommand
        {
            get
            {
                if (_manageQuotesCommand == null)
                {
                    _manageQuotesCommand = new DelegateCommand(ManageQuotes, CanManageQuotes);
                }
                return _manageQuotesCommand;
            }
        }

        public DelegateCommand ExportCommand
        {
            get
            {
                if (_exportCommand == null)
                {
                    _exportCommand = new DelegateCommand(Export, CanExport);
                }
                return _exportCommand;
            }
        }

        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                {
                    _saveCommand = new DelegateCommand(Save, CanSave);
                }
                return _saveCommand;
            }
        }

        public DelegateCommand CalculateFefcoExpressionsCommand
        {
            get
            {
                if (_calculateFefcoExpressionsCommand == null)
                {
                    // The command parameter is ignored. Its can-execute check is constant true, so
                    // it is not among the commands refreshed on the validation tick.
                    _calculateFefcoExpressionsCommand = new DelegateCommand(o => CalculateFefcoExpressions(), o => CanCalculateFefcoExpressions());
                }
                return _calculateFefcoExpressionsCommand;
            }
        }

        public DelegateCommand OpenScoresCommand
        {
            get
            {
                if (_openScoresCommand == null)
                {
                    _openScoresCommand = new DelegateCommand(OpenScores, CanOpenScores);
                }
                return _openScoresCommand;
            }
        }

        public DelegateCommand BuildEstimateCommand
        {
            get
            {
                if (_buildEstimateCommand == null)
                {
                    _buildEstimateCommand = new DelegateCommand(o => BuildEstimate(), o => CanBuildEstimate());
                }
                return _buildEstimateCommand;
            }
        }

        public DelegateCommand EditParamsCommand
        {
            get
            {
                if (_editParamsCommand == null)
                {
                    _editParamsCommand = new DelegateCommand(o => EditParams(), o => CanEditParams());
                }
                return _editParamsCommand;
            }
        }

        public DelegateCommand ClearCommand
        {
            get
            {
                if (_clearCommand == null)
                {
                    // Created without a can-execute delegate, so Clear can run whether or not an
                    // estimate has been built.
                    _clearCommand = new DelegateCommand(o => Clear());
                }
                return _clearCommand;
            }
        }

        #endregion

        #region Search List View Models

        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    // Window may still be unset when the view first reads this, which is why
                    // OnAfterWindowLoaded assigns Window to it again.
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Window);
                    _customersSearchListViewModel.BuildOrdersCustomPopup();
                }
                return _customersSearchListViewModel;
            }
        }

        public ProductCategoriesSearchListViewModel ProductCategoriesSearchListViewModel
        {
            get
            {
                if (_productCategoriesSearchListViewModel == null)
                {
                    _productCategoriesSearchListViewModel = new ProductCategoriesSearchListViewModel(Window);

                    int finishedGood = ProductGroupProductTypes.FinishedGood;
                    // Runs once, on first access: collects the categories linked to non-deleted
                    // product groups whose material is of the finished-good type.
                    List<int> FinishedGoodProductCategoriesIds = DbContext.ProductGroupsProductCategories.Where(x => x.ProductGroup.Material.ProductTypeId == finishedGood && x.IsDeleted == false).Select(x => x.ProductCategoryId).ToList();
                    // With no matching categories, no filter is added and the search shows every
                    // category instead of none.
                    if (FinishedGoodProductCategoriesIds.Any())
                    {
                        // EF translates Contains over the captured local list into an IN condition
                        // on the category id.
                        _productCategoriesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => FinishedGoodProductCategoriesIds.Contains(x.Id));
                    }
                }
                return _productCategoriesSearchListViewModel;
            }
        }

        public SuppliersDynaSearchListViewModel PurchaseSuppliersSearchListViewModel
        {
            get
            {
                if (_purchaseSuppliersSearchListViewModel == null)
                {
                    // Seeded with the BOM's current purchase supplier, or 0 when none is set; the
                    // setter sends no change notification.
                    _purchaseSuppliersSearchListViewModel = new SuppliersDynaSearchListViewModel(BomModel.PurchaseSupplierId ?? 0, Window);
                }
                return _purchaseSuppliersSearchListViewModel;
            }
            set
            {
                _purchaseSuppliersSearchListViewModel = value;
            }
        }

        public QualitiesSearchListViewModel ProductionQualitiesSearchListViewModel
        {
            get
            {
                if (_productionQualitiesSearchListViewModel == null)
                {
                    _productionQualitiesSearchListViewModel = new QualitiesSearchListViewModel(Window);
                    // Together with the next line, the production list starts limited to
                    // production qualities whose type is not Suggested.
                    _productionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.IsProductionQuality);
                    _productionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.Type != QualityType.Suggested);
                }
                return _productionQualitiesSearchListViewModel;
            }
        }

        public QualitiesSearchListViewModel RequestQualitiesSearchListViewModel
        {
            get
            {
                if (_requestQualitiesSearchListViewModel == null)
                {
                    _requestQualitiesSearchListViewModel = new QualitiesSearchListViewModel(Window);
                    _requestQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.IsRequestedQuality);
                    _requestQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.Type != QualityType.Suggested);
                    // Selecting a requested quality re-filters the production list. A
                    // non-Recommended selection narrows it to the same flute and the same color on
                    // the selection's first present paper layer; a null or Recommended selection
                    // restores the base filters.
                    _requestQualitiesSearchListViewModel.OnSelectedModelChanged = qualityModel =>
                    {
                        if (qualityModel != null && qualityModel.Entity.Type != QualityType.Recommended)
                        {
                            ProductionQualitiesSearchListViewModel.CompareQualityModel = qualityModel;
                            // The filter list is cleared and rebuilt on each selection rather than
                            // appended to, so conditions from earlier selections do not stack.
                            ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
                            ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => !x.IsDeleted);
                            ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.IsProductionQuality);
                            ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.Type != QualityType.Suggested);
                            ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.FluteId == qualityModel.Entity.FluteId);
                            // Compares against the same layer position in each candidate, picked
                            // by _getHasEqualFirstPaperWhereExpression.
                            ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(_getHasEqualFirstPaperWhereExpression(qualityModel.Entity));
                        }
                        else
                        {
                            ProductionQualitiesSearchListViewModel.CompareQualityModel = null;
                            ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
                            ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => !x.IsDeleted);
                            ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.IsProductionQuality);
                            ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.Type != QualityType.Suggested);
                        }
                    };
                }
                return _requestQualitiesSearchListViewModel;
            }
        }

        /// <summary>
        /// Returns a predicate for qualities whose paper at the first populated layer of the given
        /// quality has the same color. Layers are checked in order outerliner, flute 1, innerliner
        /// 1, flute 2, innerliner 2, flute 3, innerliner 3, and the first with a non-null, non-zero
        /// id wins. Example: OuterlinerId null and Flute1Id 5 gives x.Flute1.ColorId ==
        /// quality.Flute1.ColorId. The chosen navigation property on the passed quality is read
        /// when the query runs, so it must be loaded by then.
        /// </summary>
        private Expression<System.Func<Quality, bool>> _getHasEqualFirstPaperWhereExpression(Quality quality)
        {
            if (!quality.OuterlinerId.IsNullOrZero())
            {
                return x => x.Outerliner.ColorId == quality.Outerliner.ColorId;
            }
            if (!quality.Flute1Id.IsNullOrZero())
            {
                return x => x.Flute1.ColorId == quality.Flute1.ColorId;
            }
            if (!quality.Innerliner1Id.IsNullOrZero())
            {
                return x => x.Innerliner1.ColorId == quality.Innerliner1.ColorId;
            }
            if (!quality.Flute2Id.IsNullOrZero())
            {
                return x => x.Flute2.ColorId == quality.Flute2.ColorId;
            }
            if (!quality.Innerliner2Id.IsNullOrZero())
            {
                return x => x.Innerliner2.ColorId == quality.Innerliner2.ColorId;
            }
            if (!quality.Flute3Id.IsNullOrZero())
            {
                return x => x.Flute3.ColorId == quality.Flute3.ColorId;
            }
            if (!quality.Innerliner3Id.IsNullOrZero())
            {
                return x => x.Innerliner3.ColorId == quality.Innerliner3.ColorId;
            }

            // With no layer set at all, no color restriction applies.
            return x => true;
        }

        public PalletTypesSearchListViewModel PalletTypesSearchListViewModel
        {
            get
            {
                if (_palletTypesSearchListViewModel == null)
                {
                    _palletTypesSearchListViewModel = new PalletTypesSearchListViewModel(Window);
                }
                return _palletTypesSearchListViewModel;
            }
        }

        public FefcoBoxesSearchListViewModel FefcoBoxesSearchListViewModel
        {
            get
            {
                if (_fefcoBoxesSearchListViewModel == null)
                {
                    _fefcoBoxesSearchListViewModel = new FefcoBoxesSearchListViewModel(Window);
                }
                return _fefcoBoxesSearchListViewModel;
            }
        }

        #endregion

        #region Combo Items

        public Dictionary<int, string> RoutingsComboItems
        {
            get
            {
                if (_routingsComboItems == null)
                {
                    // The model is disposed once the dictionary is materialized, because
                    // ToDictionary forces the query to run inside the using block.
                    using (var model = new RoutingModel())
                    {
                        // Each value reads "code - description", keyed by id; only non-deleted
                        // routings are listed.
                        _routingsComboItems = model.GetEntities(x => !x.IsDeleted).Select(x => new
                        {
                            Key = x.Id,
                            Value = x.Code + " - " + x.Description
                        }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _routingsComboItems;
            }
        }

        public Dictionary<int, string> CertificationComboItems
        {
            get
            {
                if (_certificationComboItems == null)
                {
                    using (var model = new CertificationModel())
                    {
                        _certificationComboItems = model.GetEntities(x => !x.IsDeleted).Select(x => new
                        {
                            Key = x.Id,
                            Value = x.Code + " - " + x.Description
                        }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _certificationComboItems;
            }
        }

        public Dictionary<int, string> DeclarationsComboItems
        {
            get
            {
                if (_declarationsComboItems == null)
                {
                    using (var model = new DeclarationModel())
                    {
                        _declarationsComboItems = model.GetEntities(x => !x.IsDeleted).Select(x => new
                        {
                            Key = x.Id,
                            Value = x.Code + " - " + x.Description
                        }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _declarationsComboItems;
            }
        }

        #endregion

        #region Models

        public BomModel BomModel
        {
            get
            {
                // A fresh Bom is created on first read and again after Clear sets this to null;
                // its user id comes from the current session, or 0 when there is none.
                if (_bomModel == null)
                {
                    _bomModel = new BomModel(new Bom());
                    _bomModel.Entity.UserId = SessionHandler.CurrentSession?.UserId ?? 0;
                }
                return _bomModel;
            }
            set
            {
                _bomModel = value;
                NotifyPropertyChanged("BomModel");
            }
        }

        /// <summary>
        /// Stored on the BOM detail rather than on the view model, so replacing BomModel also
        /// changes what this property returns.
        /// </summary>
        public int? FefcoBoxId
        {
            get => BomModel.Entity.BomDetail.FefcoBoxId;
            set
            {
                BomModel.Entity.BomDetail.FefcoBoxId = value;

                // A null or zero id only stores the value. A real id loads the box, and First
                // throws if no box has that id.
                if (BomModel.Entity.BomDetail.FefcoBoxId.IsNullOrZero() == false)
                {
                    FefcoBox fefcoBox = DbContext.FefcoBoxes.Where(x => x.Id == BomModel.Entity.BomDetail.FefcoBoxId).First();
                    if (fefcoBox.RoutingId.IsNullOrZero() == false)
                    {
                        // Goes through the RoutingId setter, so the BOM code and machine outputs
                        // are rebuilt too. A box without a routing leaves the current routing in
                        // place.
                        RoutingId = fefcoBox.RoutingId.GetValueOrDefault();
                    }
                    if (fefcoBox.ProductCategoryId.IsNullOrZero() == false)
                    {
                        // The category is overwritten only when the box defines one; otherwise the
                        // user's choice is kept.
                        BomModel.Entity.BomDetail.ProductCategoryId = fefcoBox.ProductCategoryId.GetValueOrDefault();
                    }
                }
                NotifyPropertyChanged("FefcoBoxId");
            }
        }

        /// <summary>
        /// Setting a routing drives the BOM code and the machine output list, so any change here
        /// discards outputs the user may have edited.
        /// </summary>
        public int RoutingId
        {
            get => _routingId;
            set
            {
                _routingId = value;

                if (_routingId.IsNullOrZero() == false)
                {
                    // First throws when the id matches no routing.
                    Routing routing = DbContext.Routings.Where(x => x.Id == _routingId).First();
                    if (string.IsNullOrEmpty(routing.BomsPrefix) == false)
                    {
                        // The code becomes the routing prefix followed by four '#' characters. A
                        // routing without a prefix clears the code instead of keeping the previous
                        // one.
                        BomModel.Entity.Code = routing.BomsPrefix + "####";
                    }
                    else
                    {
                        BomModel.Entity.Code = string.Empty;
                    }
                }

                // Runs for zero as well, so clearing the routing also rebuilds the output list
                // from whatever the id-0 query returns.
                _buildOutputList();
                NotifyPropertyChanged("RoutingId");
            }
        }

        public int? PalletTypeId
        {
            get => _palletTypeId;
            set
            {
                _palletTypeId = value;
                NotifyPropertyChanged("PalletTypeId");
            }
        }

        public int? QuantityPerBundle
        {
            get => _quantityPerBundle;
            set
            {
                _quantityPerBundle = value;
                // Pallet quantity is the product of the three counts, with null treated as 0.
                // Example: 10 per bundle, 4 bundles per layer and 5 layers gives 200; leaving any
                // count empty gives 0.
                QuantityPerPallet = _quantityPerBundle.GetValueOrDefault() * _bundlesPerLayer.GetValueOrDefault() * _layersPerPallet.GetValueOrDefault();
                NotifyPropertyChanged("QuantityPerBundle");
            }
        }

        public int? BundlesPerLayer
        {
            get => _bundlesPerLayer;
            set
            {
                _bundlesPerLayer = value;
                // Same formula as in QuantityPerBundle, so a change to any one of the three
                // factors overwrites a directly entered pallet quantity.
                QuantityPerPallet = _quantityPerBundle.GetValueOrDefault() * _bundlesPerLayer.GetValueOrDefault() * _layersPerPallet.GetValueOrDefault();
                NotifyPropertyChanged("BundlesPerLayer");
            }
        }

        public int? LayersPerPallet
        {
            get => _layersPerPallet;
            set
            {
                _layersPerPallet = value;
                QuantityPerPallet = _quantityPerBundle.GetValueOrDefault() * _bundlesPerLayer.GetValueOrDefault() * _layersPerPallet.GetValueOrDefault();
                NotifyPropertyChanged("LayersPerPallet");
            }
        }

        public int? QuantityPerPallet
        {
            get => _quantityPerPallet;
            set
            {
                _quantityPerPallet = value;
                NotifyPropertyChanged("QuantityPerPallet");
            }
        }

        public ObservableCollection<MachineOutput> MachineOutputs
        {
            get
            {
                if (_machineOutputs == null)
                {
                    _machineOutputs = new ObservableCollection<MachineOutput>();
                }
                return _machineOutputs;
            }
        }
        #endregion

        #region Validation

        /// <summary>
        /// Created lazily by Validate; a caller may assign another validator beforehand.
        /// </summary>
        public AbstractValidator<CasesLightEstimatesViewModel> Validator { get; set; }

        public AbstractValidator<CasesLightEstimatesViewModel> WarningValidator { get; set; }

        public IEnumerable Errors
        {
            get => _errors;
            set
            {
                _errors = value;
                NotifyPropertyChanged("Errors");
                // HasErrors is computed from Errors, so it must be announced whenever Errors is
                // replaced.
                NotifyPropertyChanged("HasErrors");
            }
        }

        /// <summary>
        /// True when the collection yields at least one element; a null collection counts as no
        /// errors.
        /// </summary>
        public bool HasErrors => _errors != null && _errors.GetEnumerator().MoveNext();

        public IEnumerable Warnings
        {
            get => _warnings;
            set
            {
                _warnings = value;
                NotifyPropertyChanged("Warnings");
                NotifyPropertyChanged("HasWarnings");
            }
        }

        /// <summary>
        /// Same test as HasErrors: warnings exist only when the collection is non-null and yields
        /// an element.
        /// </summary>
        public bool HasWarnings => _warnings != null && _warnings.GetEnumerator().MoveNext();

        #endregion

        /// <summary>
        /// Owns the builder it holds: replacing it, including with null, disposes the previous
        /// instance first.
        /// </summary>
        public EstimatesBuilderViewModel EstimatesBuilderViewModel
        {
            get => _estimatesBuilderViewModel;
            set
            {
                if (_estimatesBuilderViewModel != null)
                {
                    _estimatesBuilderViewModel.Dispose();
                    _estimatesBuilderViewModel = null;
                }
                _estimatesBuilderViewModel = value;
                if (_estimatesBuilderViewModel != null)
                {
                    // The new builder is given this window, presumably as the owner for any
                    // dialogs it opens.
                    _estimatesBuilderViewModel.Window = Window;
                }
                NotifyPropertyChanged("EstimatesBuilderViewModel");
            }
        }

        #region Scores

        /// <summary>
        /// Built on first read around the current BomModel and DbContext. Clear disposes and nulls
        /// it so the next read binds to the new BomModel.
        /// </summary>
        public BomScoreTypesInnerViewModel BomScoreTypesInnerViewModel
        {
            get
            {
                if (_bomScoreTypesInnerViewModel == null)
                {
                    _bomScoreTypesInnerViewModel = new BomScoreTypesInnerViewModel(BomModel, DbContext);
                }
                return _bomScoreTypesInnerViewModel;
            }
            set
            {
                _bomScoreTypesInnerViewModel = value;
                NotifyPropertyChanged("BomScoreTypesInnerViewModel");
            }
        }

        #endregion

        #endregion

        #region Constructors

        public CasesLightEstimatesViewModel() : base(true)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Re-assigns Window to the customers search list, which may have been created before the
        /// window existed.
        /// </summary>
        public override async void OnAfterWindowLoaded()
        {
            CustomersSearchListViewModel.Window = Window;

            base.OnAfterWindowLoaded();
        }

        /// <summary>
        /// On each validation tick, the listed commands re-query CanExecute. BuildEstimate's check
        /// calls Validate, so each tick also re-runs both validators and republishes Errors and
        /// Warnings.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            SaveCommand.RaiseCanExecuteChanged();
            ExportCommand.RaiseCanExecuteChanged();
            ManageQuotesCommand.RaiseCanExecuteChanged();
            OpenScoresCommand.RaiseCanExecuteChanged();
            EditParamsCommand.RaiseCanExecuteChanged();
            BuildEstimateCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }

        /// <summary>
        /// Save, Export and ManageQuotes are available only once an estimate has been built, and
        /// then only when the builder's own command allows it.
        /// </summary>
        private bool CanSave(object param)
        {
            return EstimatesBuilderViewModel != null && EstimatesBuilderViewModel.SaveCommand.CanExecute(param);
        }

        private void Save(object param)
        {
            // Forwards the parameter unchanged; CanSave has already confirmed that the builder
            // exists.
            EstimatesBuilderViewModel.SaveCommand.Execute(param);
        }

        private bool CanExport(object param)
        {
            return EstimatesBuilderViewModel != null && EstimatesBuilderViewModel.ExportCommand.CanExecute(param);
        }

        private void Export(object param)
        {
            EstimatesBuilderViewModel.ExportCommand.Execute(param);
        }

        private bool CanManageQuotes(object param)
        {
            return EstimatesBuilderViewModel != null && EstimatesBuilderViewModel.ManageQuotesCommand.CanExecute(param);
        }

        private void ManageQuotes(object param)
        {
            EstimatesBuilderViewModel.ManageQuotesCommand.Execute(param);
        }

        private bool CanOpenScores(object param)
        {
            return true;
        }

        /// <summary>
        /// Opens the score editor as a fixed 800x600 dialog, centered on screen, bound to the
        /// shared scores view model.
        /// </summary>
        private void OpenScores(object param)
        {
            Child childWindow = new Child(new BomScores(){DataContext = BomScoreTypesInnerViewModel});
            childWindow.SetStaticDimensions(800, 600);
            childWindow.ShowMaxRestoreButton = false;
            childWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            childWindow.WindowState = WindowState.Normal;

            // The callback given to the dialog raises change notifications for the score strings
            // on the scores view model's father model, so displays bound to them show the edited
            // scores.
            WindowsManager.OpenWindowDialog(childWindow, Window, Boms_TabControls_Paper_Scores_Label, () => {
                BomScoreTypesInnerViewModel.FatherModel.NotifyPropertyChanged("VerticalScoresString");
                BomScoreTypesInnerViewModel.FatherModel.NotifyPropertyChanged("HorizontalScoresString");
            });
        }


        private bool CanCalculateFefcoExpressions()
        {
            return true;
        }

        /// <summary>
        /// Borrows a temporary BomAddViewModel over the same BomModel to compute box dimensions,
        /// then disposes it. The BOM is changed in place, so only the score strings need a change
        /// notification.
        /// </summary>
        public void CalculateFefcoExpressions()
        {
            using (var bomAddViewModel = new BomAddViewModel(null, BomModel, false))
            {
                if (bomAddViewModel.CanCalculateFefcoBoxDimensions(false))
                {
                    bomAddViewModel.CalculateFefcoBoxDimensions(false);
                    BomModel.NotifyPropertyChanged("VerticalScoresString");
                    BomModel.NotifyPropertyChanged("HorizontalScoresString");
                }
                else
                {
                    // When the calculation is not possible, the add view model's tooltip text is
                    // shown as the reason in a warning notification.
                    NotificationAlertManager.Send("CANNOT DO IT", bomAddViewModel.CalculateFefcoBoxDimensionsButtonTooltip, Notification.Wpf.NotificationType.Warning);
                }
            }
        }

        /// <summary>
        /// Calling this has side effects: it validates and replaces Errors and Warnings, not just
        /// returns a flag.
        /// </summary>
        public bool CanBuildEstimate()
        {
            return Validate();
        }

        public void BuildEstimate()
        {
            // ToDictionary throws if two outputs share a Sequence. _buildOutputList adds one entry
            // per step, even when a step has several cutter materials, so keys stay unique.
            var machineOutputs = MachineOutputs.ToDictionary(x => x.Sequence, x => x.Output);
            // Passes the current Output value of each cutter step, keyed by sequence, together
            // with the routing selected on this screen.
            BomModel.SetCycleFromRoutingId(BomModel, RoutingId, machineOutputs);

            // Palletization is copied after the cycle so the builder created next sees a fully
            // populated BOM.
            BomModel.PopulatePalletizationInfosFrom(BomModel, PalletTypeId, QuantityPerBundle, BundlesPerLayer, LayersPerPallet, QuantityPerPallet);

            // Assigning through the property disposes any builder from an earlier build.
            EstimatesBuilderViewModel = new EstimatesBuilderViewModel(BomModel);
        }

        private bool CanEditParams()
        {
            return EstimatesBuilderViewModel != null;
        }

        /// <summary>
        /// Disposing the builder disables Save, Export and ManageQuotes from the next validation
        /// tick, and turns this command off again.
        /// </summary>
        private void EditParams()
        {
            EstimatesBuilderViewModel = null;
        }

        private void Clear()
        {
            // Runs first so the following setters act on a fresh BOM created lazily by the
            // BomModel getter; FefcoBoxId = null writes to that new BOM's detail.
            BomModel = null;
            // Zero skips the routing lookup and leaves the new BOM's code alone, but still
            // rebuilds the output list.
            RoutingId = 0;
            FefcoBoxId = null;
            // The getter may create a scores view model just to dispose it; setting null
            // afterwards forces a rebuild over the new BOM on next access.
            BomScoreTypesInnerViewModel.Dispose();
            BomScoreTypesInnerViewModel = null;
            PalletTypeId = null;
            // Set before the three counts, so each following null recomputes it: after Clear it
            // ends at 0, not null.
            QuantityPerPallet = null;
            LayersPerPallet = null;
            BundlesPerLayer = null;
            QuantityPerBundle = null;
        }

        /// <summary>
        /// Fills MachineOutputs with one entry per non-deleted routing step, in sequence order,
        /// that uses at least one non-deleted cutter-type material. Machines and material chains
        /// are eagerly loaded for the type check. Example: step 10 with two cutter materials and
        /// step 20 with none yield a single entry for sequence 10.
        /// </summary>
        private void _buildOutputList()
        {
            MachineOutputs.Clear();
            var routingDetails = DbContext.Routings.Where(x => x.Id == RoutingId).SelectMany(x => x.RoutingDetails).Where(y => y.IsDeleted == false).OrderBy(y => y.Sequence).Include("Machine").Include("RoutingDetailMaterials.Product.ProductGroup.Material").ToList();
            foreach (var routingDetail in routingDetails)
            {
                foreach (var routingDetailMaterial in routingDetail.RoutingDetailMaterials.Where(x => x.IsDeleted == false))
                {
                    if (routingDetailMaterial.Product.ProductGroup.Material.ProductTypeId == ProductGroupProductTypes.Cutter)
                    {
                        // Each entry starts from the step's NumberOut, which is the value
                        // BuildEstimate later reads unless it is changed in between.
                        MachineOutputs.Add(new MachineOutput{Sequence = routingDetail.Sequence, Machine = routingDetail.Machine, Output = routingDetail.NumberOut});
                        // Stops after the first cutter material, so a step never gets more than
                        // one entry.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Runs both validators against the whole view model and publishes their results. Only the
        /// error validator decides the return value, so warnings are shown but never block building
        /// an estimate.
        /// </summary>
        public bool Validate()
        {
            if (Validator == null)
            {
                Validator = new CasesLightEstimatesValidator();
            }
            if (WarningValidator == null)
            {
                WarningValidator = new CasesLightEstimatesWarningValidator();
            }

            var validationResult = Validator.Validate(this);
            var warningValidationResult = WarningValidator.Validate(this);
            // Assigning through the properties notifies the view of both the lists and the
            // computed HasErrors and HasWarnings.
            Errors = validationResult.Errors;
            Warnings = warningValidationResult.Errors;
            return validationResult.IsValid;
        }

        #endregion
    }
}
