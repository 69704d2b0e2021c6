/*
 * Backs the edit window for one BOM project record, on top of BaseEditViewModel, which supplies
 * Model, DbContext, Window and the save/cancel plumbing. The constructor either loads an existing
 * project with its versions or wraps a new entity, builds a versions editor control that shares
 * the same DbContext and Model, and then runs InitializeViewModel. The many combo-box lookups and
 * child search lists are built lazily on first read and then cached for the life of the view
 * model. Setting TypeId swaps the hosted control between a bag layout and a box layout, and Lots
 * keeps the entity's QuoteLotsString in step with an editable list. SaveAsync and CancelAsync
 * report results through the window's snackbar queue, and Dispose releases every child view model
 * that was actually created.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.BomProjects;
using ERP.Core.UserControls.BomProjects.BomTypes;
using ERP.Core.ViewModels.AdditionalFields;
using ERP.Core.ViewModels.BomProjects;
using ERP.Core.ViewModels.BomScoreTypes;
using ERP.Core.ViewModels.CustomersDestinations;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.PalletTypes;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.Enums;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ERP.Core.ViewModels
{
    public class BomProjectEditViewModel : BaseEditViewModel<BomProjectModel, BomProject>
    {
        /// <summary>
        /// Backing field for the lazily created token source; Dispose cancels and clears it.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Dispose compares this token with CancellationToken.None to decide whether the source
        /// must be cancelled and disposed.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;
        /// <summary>
        /// The getter creates a new source whenever the field is null, so a read after Dispose has
        /// cleared it yields a fresh, uncancelled source.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                if (_cancellationTokenSource == null)
                {
                    _cancellationTokenSource = new CancellationTokenSource();
                }

                return _cancellationTokenSource;
            }
            set => _cancellationTokenSource = value;
        }

        private bool _isLoading;
        /// <summary>
        /// Raises a change notification on every assignment, even when the value is unchanged.
        /// </summary>
        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                NotifyPropertyChanged(nameof(IsLoading));
            }
        }

        private Dictionary<int, string> _prototypeTypeComboItems;
        /// <summary>
        /// Non-deleted prototype types, keyed by Id and labelled by Description, are loaded once
        /// and then cached. The using-declaration disposes the model at the end of the if block,
        /// after the dictionary is materialised.
        /// </summary>
        public Dictionary<int, string> PrototypeTypeComboItems
        {
            get
            {
                if (_prototypeTypeComboItems == null)
                {
                    using PrototypeTypeModel prototypeTypeModel = new PrototypeTypeModel();

                    _prototypeTypeComboItems = prototypeTypeModel
                        .GetEntities(x => x.IsDeleted == false)
                        .Select(x => new { x.Id, Label = x.Description })
                        .ToDictionary(x => x.Id, x => x.Label);
                }

                return _prototypeTypeComboItems;
            }
        }

        private Dictionary<int, string> _printingModeComboItems;
        /// <summary>
        /// Has one entry per value returned by GetAllItems, keyed by the enum's integer value and
        /// labelled by the member name from Enum.GetName. The label is not localised.
        /// </summary>
        public Dictionary<int, string> PrintingModeComboItems
        {
            get
            {
                if (_printingModeComboItems == null)
                {
                    _printingModeComboItems = EnumExtensions
                        .GetAllItems<PrintingMode>()
                        .Select(x => new { Id = (int)x, Label = Enum.GetName(typeof(PrintingMode), x) })
                        .ToDictionary(x => x.Id, x => x.Label);
                }

                return _printingModeComboItems;
            }
        }

        private Dictionary<int, string> _palletizationTypeComboItems;
        /// <summary>
        /// Built the same way as PrintingModeComboItems, but over PalletizationType.
        /// </summary>
        public Dictionary<int, string> PalletizationTypeComboItems
        {
            get
            {
                if (_palletizationTypeComboItems == null)
                {
                    _palletizationTypeComboItems = EnumExtensions
                        .GetAllItems<PalletizationType>()
                        .Select(x => new { Id = (int)x, Label = Enum.GetName(typeof(PalletizationType), x) })
                        .ToDictionary(x => x.Id, x => x.Label);
                }

                return _palletizationTypeComboItems;
            }
        }

        private Dictionary<int, string> _carriageTypeComboItems;
        /// <summary>
        /// Labels take the form "Code - Description", so code "C1" with description "Pallet" shows
        /// as "C1 - Pallet".
        /// </summary>
        public Dictionary<int, string> CarriageTypeComboItems
        {
            get
            {
                if (_carriageTypeComboItems == null)
                {
                    using CarriageTypeModel carriageTypeModel = new CarriageTypeModel();

                    _carriageTypeComboItems = carriageTypeModel
                        .GetEntities(x => x.IsDeleted == false)
                        .ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                }

                return _carriageTypeComboItems;
            }
        }

        private Dictionary<int, string> _declarationsComboItems;
        /// <summary>
        /// Non-deleted declarations are loaded once and labelled "Code - Description".
        /// </summary>
        public Dictionary<int, string> DeclarationsComboItems
        {
            get
            {
                if (_declarationsComboItems == null)
                {
                    using DeclarationModel declarationModel = new DeclarationModel();

                    _declarationsComboItems = declarationModel
                        .GetEntities(x => x.IsDeleted == false)
                        .Select(x => new { x.Id, Label = x.Code + " - " + x.Description })
                        .ToDictionary(x => x.Id, x => x.Label);
                }

                return _declarationsComboItems;
            }
        }

        private Dictionary<int, string> _certificationComboItems;
        /// <summary>
        /// Certifications are cached with the same "Code - Description" labels as declarations.
        /// </summary>
        public Dictionary<int, string> CertificationComboItems
        {
            get
            {
                if (_certificationComboItems == null)
                {
                    using CertificationModel certificationModel = new CertificationModel();

                    _certificationComboItems = certificationModel
                        .GetEntities(x => x.IsDeleted == false)
                        .Select(x => new { x.Id, Label = x.Code + " - " + x.Description })
                        .ToDictionary(x => x.Id, x => x.Label);
                }

                return _certificationComboItems;
            }
        }

        private Dictionary<int, string> _palletServiceComboItems;
        /// <summary>
        /// Reads the shared combo-box item table and keeps only the rows whose parent ComboBox has
        /// Description "PalletServices". The "ComboBox" include list loads that parent, and each
        /// label is localised through App.Resources using the row's NameResourceKey.
        /// </summary>
        public Dictionary<int, string> PalletServiceComboItems
        {
            get
            {
                if (_palletServiceComboItems == null)
                {
                    using ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel();
                    _palletServiceComboItems = comboBoxItemModel.GetEntities(
                        x => x.IsDeleted == false && x.ComboBox.Description == "PalletServices",
                        new List<string>() { "ComboBox" })
                        .Select(x => new { x.Id, Label = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Id, x => x.Label);
                }

                return _palletServiceComboItems;
            }
        }

        private Dictionary<int, string> _costTypeComboItems;
        /// <summary>
        /// Uses the same shared-table pattern as PalletServiceComboItems, filtered on the
        /// "CostTypes" combo box.
        /// </summary>
        public Dictionary<int, string> CostTypeComboItems
        {
            get
            {
                if (_costTypeComboItems == null)
                {
                    using ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel();
                    _costTypeComboItems = comboBoxItemModel.GetEntities(
                        x => x.IsDeleted == false && x.ComboBox.Description == "CostTypes",
                        new List<string>() { "ComboBox" })
                        .Select(x => new { x.Id, Label = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Id, x => x.Label);
                }

                return _costTypeComboItems;
            }
        }

        private Dictionary<int, string> _laminationTypeComboItems;
        /// <summary>
        /// Uses the same shared-table pattern, filtered on "LaminationType"; the key is singular,
        /// unlike most of the others.
        /// </summary>
        public Dictionary<int, string> LaminationTypeComboItems
        {
            get
            {
                if (_laminationTypeComboItems == null)
                {
                    using ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel();
                    _laminationTypeComboItems = comboBoxItemModel.GetEntities(
                        x => x.IsDeleted == false && x.ComboBox.Description == "LaminationType",
                        new List<string>() { "ComboBox" })
                        .Select(x => new { x.Id, Label = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Id, x => x.Label);
                }

                return _laminationTypeComboItems;
            }
        }

        private Dictionary<int, string> _sampleStatusComboItems;
        /// <summary>
        /// Uses the same shared-table pattern, filtered on the "SampleStatus" combo box.
        /// </summary>
        public Dictionary<int, string> SampleStatusComboItems
        {
            get
            {
                if (_sampleStatusComboItems == null)
                {
                    using ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel();
                    _sampleStatusComboItems = comboBoxItemModel.GetEntities(
                        x => x.IsDeleted == false && x.ComboBox.Description == "SampleStatus",
                        new List<string>() { "ComboBox" })
                        .Select(x => new { x.Id, Label = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Id, x => x.Label);
                }

                return _sampleStatusComboItems;
            }
        }

        private Dictionary<int, string> _vehicleUnloadTypeComboItems;
        /// <summary>
        /// Uses the same shared-table pattern, filtered on the "VehicleUnloadTypes" combo box.
        /// </summary>
        public Dictionary<int, string> VehicleUnloadTypeComboItems
        {
            get
            {
                if (_vehicleUnloadTypeComboItems == null)
                {
                    using ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel();
                    _vehicleUnloadTypeComboItems = comboBoxItemModel.GetEntities(
                        x => x.IsDeleted == false && x.ComboBox.Description == "VehicleUnloadTypes",
                        new List<string>() { "ComboBox" })
                        .Select(x => new { x.Id, Label = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Id, x => x.Label);
                }

                return _vehicleUnloadTypeComboItems;
            }
        }

        private Dictionary<int, string> _paperTypeColorsComboItems;
        /// <summary>
        /// Uses the same shared-table pattern, filtered on the "PaperTypeColors" combo box.
        /// </summary>
        public Dictionary<int, string> PaperTypeColorsComboItems
        {
            get
            {
                if (_paperTypeColorsComboItems == null)
                {
                    using ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel();
                    _paperTypeColorsComboItems = comboBoxItemModel.GetEntities(
                        x => x.IsDeleted == false && x.ComboBox.Description == "PaperTypeColors",
                        new List<string>() { "ComboBox" })
                        .Select(x => new { x.Id, Label = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Id, x => x.Label);
                }

                return _paperTypeColorsComboItems;
            }
        }

        private Dictionary<int, string> _brandPositionComboItems;
        /// <summary>
        /// Uses the same shared-table pattern, filtered on the "BrandPositions" combo box.
        /// </summary>
        public Dictionary<int, string> BrandPositionComboItems
        {
            get
            {
                if (_brandPositionComboItems == null)
                {
                    using ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel();
                    _brandPositionComboItems = comboBoxItemModel.GetEntities(
                        x => x.IsDeleted == false && x.ComboBox.Description == "BrandPositions",
                        new List<string>() { "ComboBox" })
                        .Select(x => new { x.Id, Label = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Id, x => x.Label);
                }

                return _brandPositionComboItems;
            }
        }

        private Dictionary<int, string> _businessUnitsComboItems;
        /// <summary>
        /// Business units are labelled "Code - Description". Like every lookup here, the list is
        /// never reloaded, so rows added while the window is open appear only in a new view model.
        /// </summary>
        public Dictionary<int, string> BusinessUnitsComboItems
        {
            get
            {
                if (_businessUnitsComboItems == null)
                {
                    using BusinessUnitModel businessUnitModel = new BusinessUnitModel();

                    _businessUnitsComboItems = businessUnitModel
                        .GetEntities(x => x.IsDeleted == false)
                        .Select(x => new { x.Id, Label = x.Code + " - " + x.Description })
                        .ToDictionary(x => x.Id, x => x.Label);
                }

                return _businessUnitsComboItems;
            }
        }

        private Dictionary<int, string> _seriesComboItems;
        /// <summary>
        /// Series are cached with "Code - Description" labels; the view shows them only when
        /// IsSeriesComboItemsVisible is true.
        /// </summary>
        public Dictionary<int, string> SeriesComboItems
        {
            get
            {
                if (_seriesComboItems == null)
                {
                    using SeriesModel seriesModel = new SeriesModel();

                    _seriesComboItems = seriesModel
                        .GetEntities(x => x.IsDeleted == false)
                        .Select(x => new { x.Id, Label = x.Code + " - " + x.Description })
                        .ToDictionary(x => x.Id, x => x.Label);
                }

                return _seriesComboItems;
            }
        }

        private Dictionary<int, string> _vehicleTypesComboItems;
        /// <summary>
        /// Vehicle types are cached with "Code - Description" labels.
        /// </summary>
        public Dictionary<int, string> VehicleTypesComboItems
        {
            get
            {
                if (_vehicleTypesComboItems == null)
                {
                    using VehicleTypeModel vehicleTypeModel = new VehicleTypeModel();

                    _vehicleTypesComboItems = vehicleTypeModel
                        .GetEntities(x => x.IsDeleted == false)
                        .Select(x => new { x.Id, Label = x.Code + " - " + x.Description })
                        .ToDictionary(x => x.Id, x => x.Label);
                }

                return _vehicleTypesComboItems;
            }
        }

        private Dictionary<int, string> _fluteDefinitionsComboItems;
        /// <summary>
        /// Flute definitions are labelled by Code alone, with no description.
        /// </summary>
        public Dictionary<int, string> FluteDefinitionsComboItems
        {
            get
            {
                if (_fluteDefinitionsComboItems == null)
                {
                    using FluteDefinitionModel fluteDefinitionModel = new FluteDefinitionModel();

                    _fluteDefinitionsComboItems = fluteDefinitionModel
                        .GetEntities(x => x.IsDeleted == false)
                        .ToDictionary(x => x.Id, x => x.Code);
                }

                return _fluteDefinitionsComboItems;
            }
        }

        private Dictionary<int, string> _wrappingTypeComboItems;
        /// <summary>
        /// Wrapping types are labelled by Code alone, like flute definitions.
        /// </summary>
        public Dictionary<int, string> WrappingTypeComboItems
        {
            get
            {
                if (_wrappingTypeComboItems == null)
                {
                    using WrappingTypeModel wrappingTypeModel = new WrappingTypeModel();

                    _wrappingTypeComboItems = wrappingTypeModel
                        .GetEntities(x => x.IsDeleted == false)
                        .ToDictionary(x => x.Id, x => x.Code);
                }

                return _wrappingTypeComboItems;
            }
        }

        private Dictionary<int, string> _strappingTypeComboItems;
        /// <summary>
        /// Strapping types are labelled by Code alone.
        /// </summary>
        public Dictionary<int, string> StrappingTypeComboItems
        {
            get
            {
                if (_strappingTypeComboItems == null)
                {
                    using StrappingTypeModel strappingTypeModel = new StrappingTypeModel();

                    _strappingTypeComboItems = strappingTypeModel
                        .GetEntities(x => x.IsDeleted == false)
                        .ToDictionary(x => x.Id, x => x.Code);
                }

                return _strappingTypeComboItems;
            }
        }

        public int BomProjectId { get; set; }

        /// <summary>
        /// Visibility of the series combo follows the global SeriesHelpers.HasSeries flag, not
        /// anything on this project.
        /// </summary>
        public bool IsSeriesComboItemsVisible => SeriesHelpers.HasSeries;

        /// <summary>
        /// Passes through BomModel's setting, which tells the view whether width and length are
        /// shown in swapped order.
        /// </summary>
        public bool ShouldSwitchWidthLengthKeys => BomModel.ShouldSwitchWidthLengthKeys;
        private bool _isSampleNeeded { get; set; }
        /// <summary>
        /// Reads and writes the entity directly, with no local copy, so Model.Entity must be set
        /// before the binding touches it.
        /// </summary>
        public bool IsSampleNeeded
        {
            get => Model.Entity.IsSampleNeeded;
            set
            {
                Model.Entity.IsSampleNeeded = value;
                NotifyPropertyChanged(nameof(IsSampleNeeded));
            }
        }
        /// <summary>
        /// The getter returns -1 when Model or Entity is null. The setter stores the id and then
        /// looks up the matching prototype type in a short-lived context on the selected connection
        /// string.
        /// </summary>
        public int TypeId
        {
            get => Model?.Entity?.TypeId ?? -1;
            set
            {
                Model.Entity.TypeId = value;
                using ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                var prototypeType = context.PrototypeTypes
                    .Where(x => x.Id == Model.Entity.TypeId)
                    .FirstOrDefault();

                // A type whose BomType is Bag gets the bag control. Any other BomType, or an id
                // with no matching row, falls through to the box control. A new control instance
                // is built on every set, even when the kind does not change.
                if (prototypeType?.BomType == (int)BomType.Bag)
                {
                    BomTypeContent = new BagBomBomProject();
                    return;
                }

                BomTypeContent = new BoxBomBomProject();
            }
        }
        /// <summary>
        /// Holds the control shown for the chosen type; it is replaced only by the TypeId setter.
        /// </summary>
        private UserControl _bomTypeContent;
        public UserControl BomTypeContent
        {
            get => _bomTypeContent;
            set
            {
                _bomTypeContent = value;
                NotifyPropertyChanged(nameof(BomTypeContent));
            }
        }

        private ObservableCollection<int> _lots;
        /// <summary>
        /// Built on the first read by parsing QuoteLotsString. For example, "100 - 250 - x" yields
        /// [100, 250], because "x" is skipped.
        /// </summary>
        public ObservableCollection<int> Lots
        {
            get
            {
                if (_lots == null)
                {
                    _lots = new ObservableCollection<int>(ParseLots(Model.Entity.QuoteLotsString ?? string.Empty));
                    // Every add or remove rewrites QuoteLotsString from the whole list. Adding 500
                    // to [100, 250] stores "100 - 250 - 500", so the entity string always mirrors
                    // the list.
                    _lots.CollectionChanged += (s, e) => {
                        Model.Entity.QuoteLotsString = string.Join(" - ", _lots);
                        NotifyPropertyChanged(nameof(Lots));
                    };
                }
                return _lots;
            }
        }

        /// <summary>
        /// Computed from Lots on every read; AddLot raises its change notification.
        /// </summary>
        public string QuoteLotString => string.Join(" - ", Lots.Select(x => x.ToString()));
        /// <summary>
        /// A lazy iterator: it splits on '-', trims each piece, and yields only the pieces that
        /// parse as integers. Null or whitespace input yields nothing.
        /// </summary>
        private static IEnumerable<int> ParseLots(string raw)
        {
            if (string.IsNullOrWhiteSpace(raw)) yield break;
            foreach (var part in raw.Split(new[] { '-' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (int.TryParse(part.Trim(), out int id))
                    yield return id;
            }
        }
        private DelegateCommand _addLotCommand;
        /// <summary>
        /// Created on first use; the command parameter must be a string, typically the text the
        /// user typed.
        /// </summary>
        public DelegateCommand AddLotCommand => _addLotCommand ??= new DelegateCommand(param => AddLot((string)param));

        private string _newLotInput;
        /// <summary>
        /// Holds the text the user types for a new lot; each change is announced to the view.
        /// </summary>
        public string NewLotInput
        {
            get => _newLotInput;
            set { _newLotInput = value; NotifyPropertyChanged(nameof(NewLotInput)); }
        }

        private DelegateCommand _removeLotCommand;
        /// <summary>
        /// The parameter must be a boxed int. Remove drops only the first matching value, and
        /// duplicates can exist because AddLot does not check for them.
        /// </summary>
        public DelegateCommand RemoveLotCommand =>
            _removeLotCommand ??= new DelegateCommand(param => Lots.Remove((int)param));

        /// <summary>
        /// Input that does not parse as an integer leaves Lots unchanged, but QuoteLotString is
        /// still re-announced.
        /// </summary>
        private void AddLot(string input)
        {
            if (int.TryParse(input, out int newLot))
                Lots.Add(newLot);
            NotifyPropertyChanged(nameof(QuoteLotString));
        }
        private BomScoreTypesInnerViewModel _bomScoreTypesInnerViewModel;
        /// <summary>
        /// Set only through this public setter; Dispose releases whatever instance it holds at that
        /// time.
        /// </summary>
        public BomScoreTypesInnerViewModel BomScoreTypesInnerViewModel
        {
            get => _bomScoreTypesInnerViewModel;
            set
            {
                _bomScoreTypesInnerViewModel = value;
                NotifyPropertyChanged(nameof(BomScoreTypesInnerViewModel));
            }
        }

        private GeographicsSearchListViewModel _geographicsSearchListViewModel;
        /// <summary>
        /// Created on the first read. When the entity already has a destination city, the search
        /// list opens with that city preselected.
        /// </summary>
        public GeographicsSearchListViewModel GeographicsSearchListViewModel
        {
            get
            {
                if (_geographicsSearchListViewModel == null)
                {
                    if (Model.Entity.DestinationCityId.HasValue)
                    {
                        _geographicsSearchListViewModel = new GeographicsSearchListViewModel(Model.Entity.DestinationCityId.Value, Window);
                    }
                    else
                    {
                        _geographicsSearchListViewModel = new GeographicsSearchListViewModel(Window);
                    }
                }

                return _geographicsSearchListViewModel;
            }
            set => _geographicsSearchListViewModel = value;
        }

        private CustomersDestinationsDynaSearchListViewModel _prototypeDestinationsSearchListViewModel;
        /// <summary>
        /// On first read, creates the destinations search list and restricts it to the project's
        /// customer.
        /// </summary>
        public CustomersDestinationsDynaSearchListViewModel PrototypeDestinationsSearchListViewModel
        {
            get
            {
                if (_prototypeDestinationsSearchListViewModel == null)
                {
                    _prototypeDestinationsSearchListViewModel = new CustomersDestinationsDynaSearchListViewModel(Window);
                    // The filter reaches CustomerId through Model rather than through a copied
                    // value, so it uses the customer set at the time the query is built.
                    _prototypeDestinationsSearchListViewModel.DefaultWhereExpressions.Add(x => x.CustomerId == Model.Entity.CustomerId);
                }

                return _prototypeDestinationsSearchListViewModel;
            }
            set
            {
                _prototypeDestinationsSearchListViewModel = value;
                NotifyPropertyChanged(nameof(PrototypeDestinationsSearchListViewModel));
            }
        }

        private CustomersDynaSearchListViewModel _customersSearchListViewModel;
        /// <summary>
        /// Created on the first read and bound to the current window.
        /// </summary>
        public CustomersDynaSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    _customersSearchListViewModel = new CustomersDynaSearchListViewModel(Window);
                }

                return _customersSearchListViewModel;
            }
        }

        private PalletTypesDynaSearchListViewModel _palletTypeSearchListViewModel;
        /// <summary>
        /// Created on the first read and bound to the current window, like the customers list.
        /// </summary>
        public PalletTypesDynaSearchListViewModel PalletTypeSearchListViewModel
        {
            get
            {
                if (_palletTypeSearchListViewModel == null)
                {
                    _palletTypeSearchListViewModel = new PalletTypesDynaSearchListViewModel(Window);
                }

                return _palletTypeSearchListViewModel;
            }
        }

        private AdditionalFieldsViewModel<BomProject, BomProjectModel> _additionalFieldsViewModel;
        /// <summary>
        /// The getter creates the instance through the setter, so creation also raises the change
        /// notification. The instance is built over the shared context's definition and value sets
        /// and the current Model.
        /// </summary>
        public AdditionalFieldsViewModel<BomProject, BomProjectModel> AdditionalFieldsViewModel
        {
            get
            {
                if (_additionalFieldsViewModel == null)
                {
                    AdditionalFieldsViewModel = new AdditionalFieldsViewModel<BomProject, BomProjectModel>(DbContext.AdditionalFieldDefinitions, DbContext.AdditionalFields, Model);
                }

                return _additionalFieldsViewModel;
            }
            set
            {
                _additionalFieldsViewModel = value;
                NotifyPropertyChanged(nameof(AdditionalFieldsViewModel));
            }
        }

        private ProductCategoriesSearchListViewModel _productCategoriesSearchListViewModel;
        public ProductCategoriesSearchListViewModel ProductCategoriesSearchListViewModel
        {
            get
            {
                if (_productCategoriesSearchListViewModel == null)
                {
                    // Assigning through the setter applies the finished-good filter to this first
                    // instance as well.
                    ProductCategoriesSearchListViewModel = new ProductCategoriesSearchListViewModel(0, Window);
                }
                
                return _productCategoriesSearchListViewModel;
            }
            set
            {
                // Runs synchronously on the calling thread's dispatcher. It attaches the window,
                // collects the ids of non-deleted categories linked to product groups whose
                // material is a finished good, and restricts the search to those ids.
                Dispatcher.CurrentDispatcher.Invoke(new Action(() =>
                {
                    _productCategoriesSearchListViewModel = value;
                    _productCategoriesSearchListViewModel.Window = Window;
                    int finishedGood = ProductGroupProductTypes.FinishedGood;
                    // ToList materialises the ids, so the later Contains filter tests against an
                    // in-memory list rather than a nested query.
                    var FinishedGoodProductCategoriesIds = DbContext.ProductGroupsProductCategories
                    .Where(x => x.ProductGroup.Material.ProductTypeId == finishedGood && x.IsDeleted == false)
                    .Select(x => x.ProductCategoryId)
                    .ToList();



                    // When no category is linked, no filter is added and the search shows every
                    // category.
                    if (FinishedGoodProductCategoriesIds.Any() == true)
                    {
                        _productCategoriesSearchListViewModel.Paginator.QueryBuilder.
                            DefaultWhereExpressions.Add(x =>  FinishedGoodProductCategoriesIds.Contains(x.Id));
                    }

                    NotifyPropertyChanged(nameof(ProductCategoriesSearchListViewModel));
                }));
            }
        }
        private UserControl _bomProjectVersions;
        public UserControl BomProjectVersions
        {
            get => _bomProjectVersions;
            set
            {
                _bomProjectVersions = value;
                NotifyPropertyChanged(nameof(BomProjectVersions));
            }
        }

        /// <summary>
        /// A non-zero id loads the project together with its BomProjectVersions; otherwise a new
        /// entity is wrapped. Both paths build the versions editor over the same DbContext and
        /// Model, so its edits are saved in the same context. InitializeViewModel runs only after
        /// Model exists.
        /// </summary>
        public BomProjectEditViewModel(int id) : base(id)
        {
            if (id.IsNullOrZero() == false)
            {
                Model = new BomProjectModel(id, DbContext, new List<string>
                {
                    "BomProjectVersions"
                });
                BomProjectVersions = new BomProjectVersionEditView(DbContext, Model, Window);
            }
            else
            {
                Model = new BomProjectModel(new BomProject());
                BomProjectVersions = new BomProjectVersionEditView(DbContext,Model, Window);
            }

            InitializeViewModel();
        }

        /// <summary>
        /// Hands the loaded window to the versions editor's view model before the base class
        /// finishes its own loading steps.
        /// </summary>
        public override void OnAfterWindowLoaded()
        {
            (BomProjectVersions?.DataContext as BomProjectVersionEditViewModel).Window = Window;

            base.OnAfterWindowLoaded();
        }

        /// <summary>
        /// Saves through the shared DbContext. A non-null result shows the saved message and
        /// returns true; null shows the error message and returns false. Messages are queued
        /// through the window's dispatcher, so a caller on another thread can still reach the UI.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            var savedModel = Model.Save(DbContext);
            if (savedModel != null)
            {
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });
                return true;
            }
            Window.Dispatcher.Invoke(() =>
            {
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
            });
            return false;
        }

        /// <summary>
        /// Closes the dialog on the UI dispatcher first. For an existing project it then reloads
        /// the entity from the database, so unsaved edits do not linger in the shared context. A
        /// new entity has no stored row and is left as is.
        /// </summary>
        public override async Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });
            if (Model.Entity.IsNew == false)
            {
                await DbContext.Entry<BomProject>(Model.Entity).ReloadAsync();
            }
        }

        public void Duplicate(ExchangeRate model)
        {
        }

        /// <summary>
        /// Always returns false, so this view model never offers the generic additional-fields
        /// action; its additional fields are served through AdditionalFieldsViewModel instead.
        /// </summary>
        public override bool CanOpenAdditionalFields()
        {
            return false;
        }

        #region Dispose

        private bool disposedValue;
        /// <summary>
        /// The base class is disposed first. The disposedValue flag turns later calls into no-ops,
        /// and children are released only when disposing is true. Lazy children that were never
        /// read are still null and are skipped. Each field is cleared afterwards, so a later read
        /// of a lazy property would build a new instance.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    // The source is cancelled before it is disposed, and the field is cleared so
                    // the property getter can create a new source if it is read again.
                    if (_currentCancellationToken != CancellationToken.None)
                    {
                        CancellationTokenSource.Cancel();
                        CancellationTokenSource.Dispose();
                        _cancellationTokenSource = null;
                    }

                    if (_bomScoreTypesInnerViewModel != null)
                    {
                        _bomScoreTypesInnerViewModel.Dispose();
                        _bomScoreTypesInnerViewModel = null;
                    }

                    if (_geographicsSearchListViewModel != null)
                    {
                        _geographicsSearchListViewModel.Dispose();
                        _geographicsSearchListViewModel = null;
                    }

                    if (_prototypeDestinationsSearchListViewModel != null)
                    {
                        _prototypeDestinationsSearchListViewModel.Dispose();
                        _prototypeDestinationsSearchListViewModel = null;
                    }

                    if (_customersSearchListViewModel != null)
                    {
                        _customersSearchListViewModel.Dispose();
                        _customersSearchListViewModel = null;
                    }

                    if (_palletTypeSearchListViewModel != null)
                    {
                        _palletTypeSearchListViewModel.Dispose();
                        _palletTypeSearchListViewModel = null;
                    }

                    if (_additionalFieldsViewModel != null)
                    {
                        _additionalFieldsViewModel.Dispose();
                        _additionalFieldsViewModel = null;
                    }

                    if (_productCategoriesSearchListViewModel != null)
                    {
                        _productCategoriesSearchListViewModel.Dispose();
                        _productCategoriesSearchListViewModel = null;
                    }
                }
                disposedValue = true;
            }
        }

        #endregion
    }
}
