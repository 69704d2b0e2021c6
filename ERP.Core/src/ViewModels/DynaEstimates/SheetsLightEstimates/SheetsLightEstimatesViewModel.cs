/*
 * Drives a light sheet-estimate screen: the user picks a customer, a requested and a production
 * quality, sheet size, machine, certification, declaration and palletization, and the view model
 * turns those inputs into a BOM wrapped in an EstimatesBuilderViewModel. Several property setters
 * trigger side effects, such as refreshing the machine list, pushing sizes into the shared
 * score-types model, or recomputing pallet figures through _managePalletNumBundle. BuildEstimate
 * either reuses a matching BOM from the database or builds a new one, then replaces the current
 * EstimatesBuilderViewModel, disposing the old one. Save, Export and ManageQuotes only forward to
 * that builder's own commands. A periodic validation tick re-queries every command's CanExecute,
 * and BuildEstimate's CanExecute runs the FluentValidation validators, so Errors and Warnings
 * refresh on each tick.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.BomScoreTypes;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.PalletTypes;
using Infralution.Localization.Wpf;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ERP.Database;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Domain.Components;
using System.Data.Entity;
using System.Windows.Input;
using FluentValidation;
using MaterialDesignThemes.Wpf;
using ERP.Core.UserControls.SheetsOrders.Sections.RowDetails;

namespace ERP.Core.ViewModels.DynaEstimates.SheetsLightEstimates
{
    /// <summary>
    /// Holds the estimate parameters, which stay editable until an estimate is built. After that,
    /// EstimatesBuilderViewModel is non-null and the save, export and quote commands become
    /// available. EditParams drops the builder again.
    /// </summary>
    public class SheetsLightEstimatesViewModel : BaseViewModel
    {
        #region Commands

        /// <summary>
        /// Generic command to manage Quotes
        /// </summary>
        private DelegateCommand _manageQuotesCommand;
        /// <summary>
        /// Each command is created lazily on first access and cached, so the view and
        /// OnValidationTickElapsed always work with the same instance.
        /// </summary>
        public DelegateCommand ManageQuotesCommand
        {
            get
            {
                if (_manageQuotesCommand == null)
                    _manageQuotesCommand = new DelegateCommand(
                        param => ManageQuotes(param),
                        param => CanManageQuotes(param)
                        );
                return _manageQuotesCommand;
            }
        }

        /// <summary>
        /// Generic command to export an EstimatesBuilder
        /// </summary>
        private DelegateCommand _exportCommand;
        public DelegateCommand ExportCommand
        {
            get
            {
                if (_exportCommand == null)
                    _exportCommand = new DelegateCommand(
                        param => Export(param),
                        param => CanExport(param)
                        );
                return _exportCommand;
            }
        }

        /// <summary>
        /// Command to execute when user clicks on save button
        /// </summary>
        private DelegateCommand _saveCommand;
        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                    _saveCommand = new DelegateCommand(
                        param => Save(param),
                        param => CanSave(param)
                        );
                return _saveCommand;
            }
        }

        /// <summary>
        /// Command to execute when user clicks on scores button
        /// </summary>
        private DelegateCommand _openScoresCommand;
        public DelegateCommand OpenScoresCommand
        {
            get
            {
                if (_openScoresCommand == null)
                    _openScoresCommand = new DelegateCommand(
                        param => OpenScores(param),
                        param => CanOpenScores(param)
                        );
                return _openScoresCommand;
            }
        }

        /// <summary>
        /// Command to execute when user clicks on build estimate button
        /// </summary>
        private DelegateCommand _buildEstimateCommand;
        /// <summary>
        /// Its CanExecute calls Validate, so every CanExecute query also rewrites Errors and
        /// Warnings.
        /// </summary>
        public DelegateCommand BuildEstimateCommand
        {
            get
            {
                if (_buildEstimateCommand == null)
                    _buildEstimateCommand = new DelegateCommand(
                        param => BuildEstimate(),
                        param => CanBuildEstimate()
                        );
                return _buildEstimateCommand;
            }
        }

        /// <summary>
        /// Command to execute when user clicks on edit button
        /// </summary>
        private DelegateCommand _editParamsCommand;
        public DelegateCommand EditParamsCommand
        {
            get
            {
                if (_editParamsCommand == null)
                    _editParamsCommand = new DelegateCommand(
                        param => EditParams(),
                        param => CanEditParams()
                        );
                return _editParamsCommand;
            }
        }

        /// <summary>
        /// Command to execute when user clicks on clear button
        /// </summary>
        private DelegateCommand _clearCommand;
        /// <summary>
        /// Built without a CanExecute delegate, unlike the other commands here.
        /// </summary>
        public DelegateCommand ClearCommand
        {
            get
            {
                if (_clearCommand == null)
                    _clearCommand = new DelegateCommand(
                        param => Clear()
                        );
                return _clearCommand;
            }
        }

        #endregion Commands
        #region Search Lists

        private CustomersSearchListViewModel _customersSearchListViewModel;

        /// <summary>
        /// SearchList ViewModel for Customer selection
        /// </summary>
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    // Takes whatever CustomerId and Window hold when this getter first runs.
                    // OnAfterWindowLoaded assigns Window again once the window exists.
                    _customersSearchListViewModel = new CustomersSearchListViewModel(CustomerId, Window);
                    _customersSearchListViewModel.BuildOrdersCustomPopup();
                }

                return _customersSearchListViewModel;
            }
        }

        private QualitiesSearchListViewModel _productionQualitiesSearchListViewModel;

        /// <summary>
        /// SearchList ViewModel for Qualities selection
        /// </summary>
        public QualitiesSearchListViewModel ProductionQualitiesSearchListViewModel
        {
            get
            {
                if (_productionQualitiesSearchListViewModel == null)
                {
                    // A null ProductionQualityId is passed as 0. The two default filters limit the
                    // list to production qualities that are not of the bag-application type.
                    _productionQualitiesSearchListViewModel = new QualitiesSearchListViewModel(ProductionQualityId ?? 0, Window);
                    _productionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.IsProductionQuality);
                    _productionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.Type != QualityType.ForBagApplication);
                }
                return _productionQualitiesSearchListViewModel;
            }
        }

        private QualitiesSearchListViewModel _requestQualitiesSearchListViewModel;

        /// <summary>
        /// SearchList ViewModel for Qualities selection
        /// </summary>
        public QualitiesSearchListViewModel RequestQualitiesSearchListViewModel
        {
            get
            {
                if (_requestQualitiesSearchListViewModel == null)
                {
                    // Gets the same treatment as the production list, but filters on
                    // IsRequestedQuality instead.
                    _requestQualitiesSearchListViewModel = new QualitiesSearchListViewModel(RequestQualityId ?? 0, Window);
                    _requestQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.IsRequestedQuality);
                    _requestQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.Type != QualityType.ForBagApplication);
                    // Picking a requested quality rebuilds the production list's default filters.
                    // It does not touch ProductionQualityId itself.
                    _requestQualitiesSearchListViewModel.OnSelectedModelChanged = (QualityModel qualityModel) =>
                    {
                        // For a non-null requested quality of any type other than
                        // RecycledPlainSuperior, production candidates are narrowed to the same
                        // flute and to the same colour on the first paper layer present.
                        // CompareQualityModel is also set. Otherwise only the base filters are
                        // restored and the comparison model is cleared.
                        if (qualityModel != null && qualityModel.Entity.Type != QualityType.RecycledPlainSuperior)
                        {
                            ProductionQualitiesSearchListViewModel.CompareQualityModel = qualityModel;
                            ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
                            ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.IsDeleted == false);
                            ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.IsProductionQuality);
                            ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.Type != QualityType.ForBagApplication);
                            ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.FluteId == qualityModel.Entity.FluteId);
                            ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(_getHasEqualFirstPaperWhereExpression(qualityModel.Entity));
                        }
                        else
                        {
                            ProductionQualitiesSearchListViewModel.CompareQualityModel = null;
                            ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
                            ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.IsDeleted == false);
                            ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.IsProductionQuality);
                            ProductionQualitiesSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.Type != QualityType.ForBagApplication);
                        }
                    };
                }
                return _requestQualitiesSearchListViewModel;
            }
        }

        /// <summary>
        /// Finds the first layer that has an id, checking in this order: outerliner, flute 1,
        /// innerliner 1, flute 2, innerliner 2, flute 3, innerliner 3. It returns a filter
        /// requiring the same layer's ColorId on each candidate. Example: OuterlinerId is null and
        /// Flute1Id is 7, so candidates must have Flute1.ColorId equal to this quality's
        /// Flute1.ColorId.
        /// </summary>
        private System.Linq.Expressions.Expression<Func<Quality, bool>> _getHasEqualFirstPaperWhereExpression(Quality quality)
        {
            // Reads the colour through the navigation property, so that layer's paper must be
            // reachable from the passed entity when the query is evaluated.
            if (!quality.OuterlinerId.IsNullOrZero())
                return x => x.Outerliner.ColorId == quality.Outerliner.ColorId;
            if (!quality.Flute1Id.IsNullOrZero())
                return x => x.Flute1.ColorId == quality.Flute1.ColorId;
            if (!quality.Innerliner1Id.IsNullOrZero())
                return x => x.Innerliner1.ColorId == quality.Innerliner1.ColorId;
            if (!quality.Flute2Id.IsNullOrZero())
                return x => x.Flute2.ColorId == quality.Flute2.ColorId;
            if (!quality.Innerliner2Id.IsNullOrZero())
                return x => x.Innerliner2.ColorId == quality.Innerliner2.ColorId;
            if (!quality.Flute3Id.IsNullOrZero())
                return x => x.Flute3.ColorId == quality.Flute3.ColorId;
            if (!quality.Innerliner3Id.IsNullOrZero())
                return x => x.Innerliner3.ColorId == quality.Innerliner3.ColorId;
            // When no layer id is set, the filter accepts every quality, so the colour check adds
            // no restriction.
            return x => true;
        }

        private PalletTypesSearchListViewModel _palletTypesSearchListViewModel;

        /// <summary>
        /// SearchList ViewModel for PalletTypes selection
        /// </summary>
        public PalletTypesSearchListViewModel PalletTypesSearchListViewModel
        {
            get
            {
                if (_palletTypesSearchListViewModel == null)
                    _palletTypesSearchListViewModel = new PalletTypesSearchListViewModel(Window);
                return _palletTypesSearchListViewModel;
            }
        }

        /// <summary>
        /// Combobox items for certifications
        /// </summary>
        private Dictionary<int, string> _certificationComboItems;

        /// <summary>
        /// Loaded once on first access and cached for the lifetime of the view model. Entries
        /// flagged IsDeleted are excluded. Each entry maps Id to "Code - Description".
        /// </summary>
        public Dictionary<int, string> CertificationComboItems
        {
            get
            {
                // The model is disposed right after the query, and ToDictionary materializes the
                // results first.
                if (_certificationComboItems == null)
                    using (CertificationModel certificationModel = new CertificationModel())
                        _certificationComboItems = certificationModel
                            .GetEntities(x => true == !x.IsDeleted)
                            .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Key, x => x.Value);
                return _certificationComboItems;
            }
        }

        /// <summary>
        /// Combobox items for declarations
        /// </summary>
        private Dictionary<int, string> _declarationsComboItems;

        public Dictionary<int, string> DeclarationsComboItems
        {
            get
            {
                if (_declarationsComboItems == null)
                    using (DeclarationModel declarationModel = new DeclarationModel())
                        _declarationsComboItems = declarationModel
                            .GetEntities(x => true == !x.IsDeleted)
                            .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Key, x => x.Value);
                return _declarationsComboItems;
            }
        }

        /// <summary>
        /// Combobox items for machines
        /// </summary>
        private Dictionary<int, string> _machinesComboItems;

        /// <summary>
        /// The cache is cleared by the ProductionQualityId setter, so the list is rebuilt for each
        /// new production quality when the binding re-reads it.
        /// </summary>
        public Dictionary<int, string> MachinesComboItems
        {
            get
            {
                if (_machinesComboItems == null)
                {
                    using (MachineModel machineModel = new MachineModel())
                        _machinesComboItems = machineModel
                            .GetEntities(_buildMachinesExpression())
                            .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Key, x => x.Value);

                    // Building the list also preselects its first machine. With an empty list,
                    // MachineId keeps whatever value _buildMachinesExpression left.
                    if (_machinesComboItems.Any())
                        MachineId = _machinesComboItems.First().Key;
                }

                return _machinesComboItems;
            }
        }

        /// <summary>
        /// Builds the machine filter from the production quality's flute. If any machine has a
        /// non-deleted available-flute entry for that flute, only those non-deleted machines are
        /// offered. Otherwise the filter falls back to machines in the three configured corrugator
        /// groups that have no non-deleted available flutes at all.
        /// </summary>
        private System.Linq.Expressions.Expression<Func<Machine, bool>> _buildMachinesExpression()
        {
            // With no production quality chosen, the selection is reset to 0 and a filter matching
            // nothing is returned, so the combo ends up empty.
            if (ProductionQualityId.IsNullOrZero())
            {
                MachineId = 0;
                return x => false;
            }
            else
            {
                // Requires the quality to exist and to have a FluteId. First throws on no row, and
                // Value throws on a null flute.
                var fluteId = DbContext.Qualities.Where(x => x.Id == ProductionQualityId).AsNoTracking().Select(x => x.FluteId.Value).First();
                var machineIds = DbContext.MachinesAvailableFlutes.Where(x => !x.IsDeleted && x.FluteDefinitionId == fluteId).Select(x => x.MachineId).Distinct().ToList();
                // Distinct keeps machineIds free of repeats. The list is captured by the returned
                // expression and translated into an IN-style condition when the query runs.
                if (machineIds.Any())
                {
                    return x => machineIds.Contains(x.Id) && !x.IsDeleted;
                }
                else
                {
                    // The three machine-group ids come from application settings, not from the
                    // database.
                    var corrugatorMachineGroup = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Corrugator");
                    var bagsCorrugatorMachineGroup = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:BagsCorrugator");
                    var singleCorrugatorMachineGroup = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:SingleCorrugator");

                    var machineGroups = new List<int>
                    {
                        corrugatorMachineGroup,
                        bagsCorrugatorMachineGroup,
                        singleCorrugatorMachineGroup
                    };
                    // Only machines with no active flute restrictions qualify here, since any
                    // non-deleted available-flute row excludes the machine.
                    return x => machineGroups.Contains(x.MachineGroupId) && !x.AvailableFlutes.Any(y => y.IsDeleted == false);
                }
            }
        }

        /// <summary>
        /// Each read opens its own container and queries again. Nothing is cached, and the result
        /// is null when no machine has the current MachineId.
        /// </summary>
        public Machine Machine
        {
            get
            {
                using (ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    return erpDatabaseContainer.Machines.Where(x => x.Id == MachineId).FirstOrDefault();
            }
        }

        /// <summary>
        /// Returns the first non-deleted measure for the current MachineId, using a fresh container
        /// per read, or null if none exists.
        /// </summary>
        public MachineMeasure MachineMeasure
        {
            get
            {
                using (ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    return erpDatabaseContainer.MachineMeasures.Where(x => x.MachineId == MachineId && !x.IsDeleted).FirstOrDefault();
            }
        }

        /// <summary>
        /// Use the salesRollSize and ignore the width for the estimate flag
        /// </summary>
        public static bool ShouldUseSalesRollSize => DynaSheetsOrderRowModel.ShouldUseSalesRollSize;

        #endregion Search Lists

        private int _customerId;
        public int CustomerId
        {
            get
            {
                return _customerId;
            }
            set
            {
                _customerId = value;
                // Customer, production quality, sheet width, sheet length and pallet type all feed
                // the palletization lookup, so each of these setters re-runs it.
                _managePalletNumBundle();
                NotifyPropertyChanged("CustomerId");
            }
        }

        private int? _productionQualityId;
        public int? ProductionQualityId
        {
            get
            {
                return _productionQualityId;
            }
            set
            {
                // A null assignment is stored as 0, so after any set this property is never null.
                // It is null only before its first assignment.
                _productionQualityId = value ?? 0;
                // Discarding the cached machine list and notifying makes the binding call the
                // getter again, which rebuilds the list and reselects the first machine.
                _machinesComboItems = null; NotifyPropertyChanged("MachinesComboItems");
                _managePalletNumBundle();
                NotifyPropertyChanged("ProductionQualityId");
            }
        }

        private int? _requestQualityId;
        public int? RequestQualityId
        {
            get
            {
                return _requestQualityId;
            }
            set
            {
                _requestQualityId = value ?? 0;
                NotifyPropertyChanged("RequestQualityId");
            }
        }

        private int _sheetWidth;
        public int SheetWidth
        {
            get
            {
                return _sheetWidth;
            }
            set
            {
                _sheetWidth = value;
                // Keeps the score-types model's sheet size in step with this screen. The getter
                // creates that model on demand, so it is never null here.
                BomScoreTypesInnerViewModel.FatherModel.SheetWidth = value;
                _managePalletNumBundle();
                NotifyPropertyChanged("SheetWidth");
            }
        }

        private int _sheetLength;
        public int SheetLength
        {
            get
            {
                return _sheetLength;
            }
            set
            {
                _sheetLength = value;
                BomScoreTypesInnerViewModel.FatherModel.SheetLength = value;
                _managePalletNumBundle();
                NotifyPropertyChanged("SheetLength");
            }
        }

        private int? _salesRollSize;
        public int? SalesRollSize
        {
            get
            {
                return _salesRollSize;
            }
            set
            {
                _salesRollSize = value;
                NotifyPropertyChanged("SalesRollSize");
            }
        }

        private int _machineId;
        public int MachineId
        {
            get
            {
                return _machineId;
            }
            set
            {
                _machineId = value;
                NotifyPropertyChanged("MachineId");
            }
        }

        private int? _certificationId;
        public int? CertificationId
        {
            get
            {
                return _certificationId;
            }
            set
            {
                _certificationId = value;
                NotifyPropertyChanged("CertificationId");
            }
        }

        private int? _declarationId;
        public int? DeclarationId
        {
            get
            {
                return _declarationId;
            }
            set
            {
                _declarationId = value;
                NotifyPropertyChanged("DeclarationId");
            }
        }

        private int? _palletTypeId;
        public int? PalletTypeId
        {
            get
            {
                return _palletTypeId;
            }
            set
            {
                _palletTypeId = value;
                _managePalletNumBundle();
                NotifyPropertyChanged("PalletTypeId");
            }
        }

        private int? _sheetsPerStack;
        public int? SheetsPerStack
        {
            get
            {
                return _sheetsPerStack;
            }
            set
            {
                _sheetsPerStack = value;
                // The pallet quantity is the product of the two stack figures, with null treated
                // as 0. Example: 50 sheets per stack and 4 stacks give 200, while 50 sheets with
                // no stacks give 0. Setting either factor overwrites any manually entered
                // QuantityPerPallet.
                QuantityPerPallet = (SheetsPerStack ?? 0) * (StacksPerPallet ?? 0);
                NotifyPropertyChanged("SheetsPerStack");
            }
        }

        private int? _stacksPerPallet;
        public int? StacksPerPallet
        {
            get
            {
                return _stacksPerPallet;
            }
            set
            {
                _stacksPerPallet = value;
                QuantityPerPallet = (StacksPerPallet ?? 0) * (SheetsPerStack ?? 0);
                NotifyPropertyChanged("StacksPerPallet");
            }
        }

        private int? _quantityPerPallet;
        public int? QuantityPerPallet
        {
            get
            {
                return _quantityPerPallet;
            }
            set
            {
                _quantityPerPallet = value;
                NotifyPropertyChanged("QuantityPerPallet");
            }
        }

        private bool _noTrimRequired;
        public bool NoTrimRequired
        {
            get
            {
                return _noTrimRequired;
            }
            set
            {
                _noTrimRequired = value;
                NotifyPropertyChanged("NoTrimRequired");
            }
        }

        private int? _palletNumBundleLength;
        public int? PalletNumBundleLength
        {
            get
            {
                return _palletNumBundleLength;
            }
            set
            {
                _palletNumBundleLength = value;
                NotifyPropertyChanged("PalletNumBundleLength");
            }
        }

        private int? _standardLabelQuantity;
        public int? StandardLabelQuantity
        {
            get
            {
                return _standardLabelQuantity;
            }
            set
            {
                _standardLabelQuantity = value;
                NotifyPropertyChanged("StandardLabelQuantity");
            }
        }

        private string _standardLabelType;
        public string StandardLabelType
        {
            get
            {
                return _standardLabelType;
            }
            set
            {
                _standardLabelType = value;
                NotifyPropertyChanged("StandardLabelType");
            }
        }

        private int? _customLabelQuantity;
        public int? CustomLabelQuantity
        {
            get
            {
                return _customLabelQuantity;
            }
            set
            {
                _customLabelQuantity = value;
                NotifyPropertyChanged("CustomLabelQuantity");
            }
        }

        private string _customLabelType;
        public string CustomLabelType
        {
            get
            {
                return _customLabelType;
            }
            set
            {
                _customLabelType = value;
                NotifyPropertyChanged("CustomLabelType");
            }
        }

        public AbstractValidator<SheetsLightEstimatesViewModel> Validator { get; set; }
        public AbstractValidator<SheetsLightEstimatesViewModel> WarningValidator { get; set; }

        private IEnumerable _errors;
        public IEnumerable Errors
        {
            get { return _errors; }
            set { _errors = value; NotifyPropertyChanged("Errors"); NotifyPropertyChanged("HasErrors"); }
        }

        /// <summary>
        /// True when the collection yields at least one item. Only the first element is requested,
        /// not the whole collection.
        /// </summary>
        public bool HasErrors => _errors != null && _errors.GetEnumerator().MoveNext();

        private IEnumerable _warnings;
        public IEnumerable Warnings
        {
            get { return _warnings; }
            set { _warnings = value; NotifyPropertyChanged("Warnings"); NotifyPropertyChanged("HasWarnings"); }
        }

        public bool HasWarnings => _warnings != null && _warnings.GetEnumerator().MoveNext();

        private EstimatesBuilderViewModel _estimatesBuilderViewModel;
        public EstimatesBuilderViewModel EstimatesBuilderViewModel
        {
            get
            {
                return _estimatesBuilderViewModel;
            }
            set
            {
                // Replacing the builder always disposes the previous one first, including when
                // null is assigned. The same instance must therefore not be reassigned, since it
                // would be disposed and then kept.
                if (_estimatesBuilderViewModel != null)
                {
                    _estimatesBuilderViewModel.Dispose();
                    _estimatesBuilderViewModel = null;
                }
                _estimatesBuilderViewModel = value;
                // The new builder shares this screen's window, so any dialogs it opens have the
                // correct owner.
                if (_estimatesBuilderViewModel != null)
                    _estimatesBuilderViewModel.Window = Window;
                NotifyPropertyChanged("EstimatesBuilderViewModel");
            }
        }

        private BomScoreTypesInnerViewModel _bomScoreTypesInnerViewModel;
        public BomScoreTypesInnerViewModel BomScoreTypesInnerViewModel
        {
            get
            {
                // Created on demand around a new, empty BOM and this view model's DbContext. Clear
                // disposes it and sets it to null, and the next read creates a fresh one.
                if (_bomScoreTypesInnerViewModel == null)
                    _bomScoreTypesInnerViewModel = new BomScoreTypesInnerViewModel(new BomModel(new Bom()), DbContext);
                return _bomScoreTypesInnerViewModel;
            }
            set
            {
                _bomScoreTypesInnerViewModel = value;
                NotifyPropertyChanged("BomScoreTypesInnerViewModel");
            }
        }

        #region Constructor

        public SheetsLightEstimatesViewModel()
            : base(true)
        {
        }

        /// <summary>
        /// Propagates the loaded window to the customer search list before the base handling runs.
        /// </summary>
        public override async void OnAfterWindowLoaded()
        {
            CustomersSearchListViewModel.Window = Window;
            base.OnAfterWindowLoaded();
        }

        /// <summary>
        /// Called on each validation tick. Raising CanExecuteChanged makes WPF re-query every
        /// command, which also re-runs Validate through the build command's CanExecute.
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

        #endregion Constructor

        #region Command Handlers

        #region Save Sheets Estimate

        /// <summary>
        /// Save, export and quote management are available only once an estimate is built, and then
        /// only when the builder's own command allows it.
        /// </summary>
        private bool CanSave(object param)
        {
            return EstimatesBuilderViewModel != null && EstimatesBuilderViewModel.SaveCommand.CanExecute(param);
        }

        private void Save(object param)
        {
            EstimatesBuilderViewModel.SaveCommand.Execute(param);
        }

        #endregion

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

        private void OpenScores(object param)
        {
            // The dialog is bound to the same score-types instance that BuildEstimate copies
            // scores from, so edits made in it apply directly to the next build.
            var viewModel = new Scores { DataContext = BomScoreTypesInnerViewModel };
            var childWindow = new Child(viewModel);
            childWindow.SetStaticDimensions(800, 600);
            childWindow.ShowMaxRestoreButton = false;
            childWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            childWindow.WindowState = WindowState.Normal;
            // When the dialog closes, the callback notifies VerticalScoresString so views bound to
            // the score summary refresh.
            WindowsManager.OpenWindowDialog(childWindow, Window, Core.Properties.Resources.Boms_TabControls_Paper_Scores_Label, () =>
            {
                BomScoreTypesInnerViewModel.FatherModel.NotifyPropertyChanged(nameof(BomScoreTypesInnerViewModel.FatherModel.VerticalScoresString));
            });
        }

        /// <summary>
        /// Building is allowed only when the error validator passes. Warnings never block it.
        /// </summary>
        private bool CanBuildEstimate()
        {
            return Validate();
        }

        /// <summary>
        /// Derives the product groups and category from the production quality and the chosen
        /// machine's materials, then computes routings for the machine and palletization. It reuses
        /// an existing BOM that matches all parameters, or builds a new one. Relies on
        /// ProductionQualityId and RequestQualityId having values.
        /// </summary>
        private void BuildEstimate()
        {
            BomModel bomModel = null;
            var productionQuality = _getProductionQuality(ProductionQualityId.Value);
            var machineMaterials = _getMachineMaterials(MachineId);
            var productGroupInId = ProductGroupModel.GetSheetsProductGroupInId(machineMaterials);
            var productGroupOutId = ProductGroupModel.GetSheetsProductGroupOutId(DbContext, productionQuality, machineMaterials);
            var productCategoryId = ProductCategoryModel.GetSheetsProductCategoryId(DbContext, productionQuality, productGroupOutId);
            var bomRoutings = DynaSheetsOrderRowModel.GetSheetsOrdersCycleFromMachineId(MachineId, SheetLength, productGroupInId, productGroupOutId, DbContext, PalletTypeId, SheetsPerStack, StacksPerPallet, QuantityPerPallet, PalletNumBundleLength, null);
            // The produced length is the sheet length times the last routing step's NumberOut.
            // Example: SheetLength 1200 and NumberOut 3 give 3600. Last throws if no routing steps
            // are returned.
            var numberProduced = SheetLength * bomRoutings.Last().NumberOut;

            // Looks for an existing BOM with the same qualities, produced length, width, trim
            // flag, certification, declaration, roll size, routings and current score types.
            if (!DynaSheetsOrderRowModel.TryGetExistentSheetsBom(RequestQualityId.Value,
                ProductionQualityId.Value,
                numberProduced, SheetWidth, NoTrimRequired, CertificationId, DeclarationId, SalesRollSize, bomRoutings,
                BomScoreTypesInnerViewModel.FatherModel.Entity.BomScoreTypes.ToList(),
                null, null, null, null, out Bom bom))
            {
                bom = BomModel.BuildSheetsBomFrom(RequestQualityId.Value, ProductionQualityId.Value, SheetWidth, SheetLength, SalesRollSize, CertificationId, DeclarationId, NoTrimRequired, bomRoutings, productCategoryId, DbContext);
                bom.BomScoreTypes = BomScoreTypesInnerViewModel.FatherModel.Entity.BomScoreTypes;
                bomModel = new BomModel(bom);
            }
            else
            {
                // An existing BOM is reloaded by id with the default includes, so the builder
                // works on the stored entity instead of a detached one.
                bomModel = new BomModel(bom.Id, DbContext, BomModel.DefaultIncludes);
            }
            // Assigning replaces and disposes any earlier builder. The builder starts with a null
            // second argument and a zero amount, and then receives the selected customer.
            EstimatesBuilderViewModel = new EstimatesBuilderViewModel(bomModel, null, 0M);
            EstimatesBuilderViewModel.CustomerId = CustomerId;
        }

        private static List<MachineMaterial> _getMachineMaterials(int machineId)
        {
            using (var machineMaterialModel = new MachineMaterialModel())
                return machineMaterialModel.GetEntities(x => x.MachineId == machineId && !x.IsDeleted, new List<string> { nameof(MachineMaterial.Material) + "." + nameof(Material.ProductGroups) }).ToList();
        }

        private static Quality _getProductionQuality(int productionQualityId)
        {
            using (var qualityModel = new QualityModel())
                return qualityModel.GetEntity(productionQualityId, new List<string> { nameof(Quality.FluteDefinition) });
        }

        /// <summary>
        /// Editing parameters is only possible while a built estimate is shown.
        /// </summary>
        private bool CanEditParams()
        {
            return EstimatesBuilderViewModel != null;
        }

        /// <summary>
        /// Setting null disposes the current builder and returns the screen to parameter entry. The
        /// entered parameters are kept.
        /// </summary>
        private void EditParams()
        {
            EstimatesBuilderViewModel = null;
        }

        /// <summary>
        /// Each reset goes through its property setter, so the notifications and side effects fire.
        /// Setting ProductionQualityId to default stores 0, as its setter maps null to 0, and
        /// clears the machine list.
        /// </summary>
        private void Clear()
        {
            CustomerId = default;
            RequestQualityId = default;
            ProductionQualityId = default;
            SheetWidth = default;
            SheetLength = default;
            // SheetWidth and SheetLength have already been written into the old score model by
            // this point. Disposing and nulling it makes the next read build a new, empty one.
            BomScoreTypesInnerViewModel.Dispose();
            BomScoreTypesInnerViewModel = null;
            CertificationId = default;
            DeclarationId = default;
            NoTrimRequired = default;
            MachineId = default;
            PalletTypeId = default;
            StacksPerPallet = default;
            SheetsPerStack = default;
            QuantityPerPallet = default;
        }

        /// <summary>
        /// Looks up stacks per pallet and bundle length for the pallet type, size, customer and
        /// production quality, then looks up sheets per stack for the quality's flute. Values are
        /// assigned only when both lookups succeed. Otherwise the current figures are left
        /// unchanged.
        /// </summary>
        private void _managePalletNumBundle()
        {
            // Null pallet type and production quality are passed as 0 to the lookup.
            if (PalletTypePalletizationRuleModel.TryGetSheetsPalletNumBundle(PalletTypeId ?? 0, SheetWidth, SheetLength, CustomerId, ProductionQualityId ?? default, true, out int stacksPerPallet, out int palletNumBundleLength))
            {
                using (var context = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    // A missing quality or a null FluteId yields 0 as the flute definition id.
                    int fluteDefinitionId = context.Qualities.Where(x => x.Id == ProductionQualityId).Select(x => x.FluteId).FirstOrDefault() ?? default;

                    // The default argument passed here is 0.
                    if (FluteDefinitionPalletizationRuleModel.TryGetSheetsSheetsPerStack(fluteDefinitionId, SheetWidth, SheetLength, default, true, out int sheetsPerStack))
                    {
                        // StacksPerPallet is set before SheetsPerStack, and each setter recomputes
                        // QuantityPerPallet. The second recomputation leaves the product of both
                        // new values. Example: 5 stacks and 40 sheets give 200.
                        PalletNumBundleLength = palletNumBundleLength;
                        StacksPerPallet = stacksPerPallet;
                        SheetsPerStack = sheetsPerStack;
                    }
                }
            }
        }
        #endregion Command Handlers

        #region FluentValidation

        /// <summary>
        /// Creates both validators on first use, then validates this view model with each. The
        /// results go into Errors and Warnings, raising their change notifications and those of
        /// HasErrors and HasWarnings.
        /// </summary>
        public bool Validate()
        {
            if (Validator == null)
                Validator = new SheetsLightEstimatesValidator();

            if (WarningValidator == null)
                WarningValidator = new SheetsLightEstimatesWarningValidator();

            // Both validators always run, so Warnings is refreshed even when errors are present.
            var validationResult = Validator.Validate(this);
            var warningValidationResult = WarningValidator.Validate(this);
            Errors = validationResult.Errors;
            Warnings = warningValidationResult.Errors;

            // Only the error validator decides the result. Warning findings are shown but do not
            // make the model invalid.
            return validationResult.IsValid;
        }

        #endregion FluentValidation

    }
}
