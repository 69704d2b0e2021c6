/*
 * Supplies the bindable state of BomEditViewModel: cached lookup dictionaries for combo boxes,
 * child list view models built on first read, and flags derived from the routing components and
 * from a linked prototype. Most values are computed on first read and kept in backing fields, so
 * they show the data of that moment until a setter replaces them. BomComponentsInnerViewModel is
 * the hub: the ribbons tab flag, the cutting-material values, the score-types view model and the
 * selected routing all read its BomComponents list. Setters write to Model or Model.Entity and
 * then raise NotifyPropertyChanged, so bound views and dependent commands refresh.
 */
namespace ERP.Core.ViewModels
{
    using ERP.Core.Interfaces;
    using ERP.Core.Models;
    using ERP.Core.ViewModels.BomComponents;
    using ERP.Core.ViewModels.Boms;
    using ERP.Core.ViewModels.Boms.BomAlternativeCycles;
    using ERP.Core.ViewModels.BomScoreTypes;
    using ERP.Core.ViewModels.ProductDepositAlarmStocks;
    using ERP.Database;
    using ERP.Domain;
    using ERP.Domain.Utilities;
    using System;
    using System.Collections.Generic;
    using System.Data.Entity.Migrations;
    using System.Linq;
    using ERP.Core.ViewModels.LinkedProductions;
    using ERP.Domain.Components;
    using System.Text;
    using MathExtensions = ERP.Domain.Utilities.MathExtensions.MathExtensions;
    using System.ComponentModel;

    public partial class BomEditViewModel : BaseEditViewModel<BomModel, Bom>
    {
        #region Properties

        #region Combo items

        /// <summary>
        /// Loads the non-deleted certifications once, keyed by Id, with a "Code - Description"
        /// label (code "C1" and description "Kraft" give "C1 - Kraft"). The dictionary is kept for
        /// the life of this view model, so rows added later are not seen until a new instance is
        /// built.
        /// </summary>
        public Dictionary<int, string> CertificationComboItems
        {
            get
            {
                if (_certificationComboItems == null)
                {
                    using (CertificationModel model = new CertificationModel())
                    {
                        // ToDictionary runs the query inside the using block, so the rows are read
                        // before the model is disposed. ToDictionary throws if two rows share an
                        // Id.
                        _certificationComboItems = model.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _certificationComboItems;
            }
        }

        /// <summary>
        /// Uses the same load-once pattern and "Code - Description" label as
        /// CertificationComboItems, over non-deleted declarations.
        /// </summary>
        public Dictionary<int, string> DeclarationsComboItems
        {
            get
            {
                if (_declarationsComboItems == null)
                {
                    using (DeclarationModel model = new DeclarationModel())
                    {
                        _declarationsComboItems = model.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _declarationsComboItems;
            }
        }

        /// <summary>
        /// Uses the same load-once pattern over non-deleted recycling codes.
        /// </summary>
        public Dictionary<int, string> RecyclingCodesComboItems
        {
            get
            {
                if (_recyclingCodesComboItems == null)
                {
                    using (RecyclingCodeModel model = new RecyclingCodeModel())
                    {
                        _recyclingCodesComboItems = model.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _recyclingCodesComboItems;
            }
        }

        /// <summary>
        /// Uses the same load-once pattern over non-deleted conai codifications.
        /// </summary>
        public Dictionary<int, string> ConaiCodificationComboItems
        {
            get
            {
                if (_conaiCodificationComboItems == null)
                {
                    using (ConaiCodificationModel model = new ConaiCodificationModel())
                    {
                        _conaiCodificationComboItems = model.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _conaiCodificationComboItems;
            }
        }

        /// <summary>
        /// Draws from the generic combo box items. It keeps only items whose parent ComboBox has
        /// Description "SheetAvailabilityTypes" and drops the item named "NotManaged". Each label
        /// is the text App.Resources returns for the item's NameResourceKey.
        /// </summary>
        public Dictionary<int, string> SheetAvailabilityComboItems
        {
            get
            {
                if (_sheetAvailabilityComboItems == null)
                {
                    using (ComboBoxItemModel model = new ComboBoxItemModel())
                    {
                        // The "ComboBox" entry is passed to GetEntities as the include list for
                        // the parent navigation that the filter reads.
                        _sheetAvailabilityComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "SheetAvailabilityTypes" && x.Name != "NotManaged", new List<string>() { "ComboBox" }).Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _sheetAvailabilityComboItems;
            }
        }

        /// <summary>
        /// Uses the same filter as SheetAvailabilityComboItems, but for the "BoxSizePrintingModes"
        /// parent and with no item excluded. Labels are translated through App.Resources.
        /// </summary>
        public Dictionary<int, string> BoxSizePrintingComboItems
        {
            get
            {
                if (_boxSizePrintingComboItems == null)
                {
                    using (ComboBoxItemModel model = new ComboBoxItemModel())
                    {
                        _boxSizePrintingComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "BoxSizePrintingModes", new List<string>() { "ComboBox" }).Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _boxSizePrintingComboItems;
            }
        }

        /// <summary>
        /// Uses the same load-once, "Code - Description" pattern over non-deleted finishings.
        /// </summary>
        public Dictionary<int, string> FinishingComboItems
        {
            get
            {
                if (_finishingComboItems == null)
                {
                    using (FinishingModel model = new FinishingModel())
                    {
                        _finishingComboItems = model.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _finishingComboItems;
            }
        }

        /// <summary>
        /// Unlike the sheet availability and box size printing lists, the value stored here is
        /// NameResourceKey itself, not its translated text. The two bottle lists below work the
        /// same way.
        /// </summary>
        public Dictionary<int, string> ObjectTypesComboItems
        {
            get
            {
                if (_objectTypesComboItems == null)
                {
                    using (ComboBoxItemModel model = new ComboBoxItemModel())
                    {
                        _objectTypesComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "ObjectTypes", new List<string>() { "ComboBox" }).Select(x => new { Key = x.Id, Value = x.NameResourceKey }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _objectTypesComboItems;
            }
        }

        /// <summary>
        /// Holds generic combo items under the "BottleCapacities" parent, keyed by Id, with the raw
        /// resource key as the value.
        /// </summary>
        public Dictionary<int, string> BottleCapacitiesComboItems
        {
            get
            {
                if (_bottleCapacitiesComboItems == null)
                {
                    using (ComboBoxItemModel model = new ComboBoxItemModel())
                    {
                        _bottleCapacitiesComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "BottleCapacities", new List<string>() { "ComboBox" }).Select(x => new { Key = x.Id, Value = x.NameResourceKey }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _bottleCapacitiesComboItems;
            }
        }

        /// <summary>
        /// Holds generic combo items under the "BottlesSchemas" parent, built the same way as the
        /// two lists above.
        /// </summary>
        public Dictionary<int, string> BottlesSchemasComboItems
        {
            get
            {
                if (_bottlesSchemasComboItems == null)
                {
                    using (ComboBoxItemModel model = new ComboBoxItemModel())
                    {
                        _bottlesSchemasComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "BottlesSchemas", new List<string>() { "ComboBox" }).Select(x => new { Key = x.Id, Value = x.NameResourceKey }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _bottlesSchemasComboItems;
            }
        }

        #endregion Combo items

        /// <summary>
        /// Reads the "Boms.EnableAlternativeCycles" setting from AppSettings on every access; the
        /// value is not cached.
        /// </summary>
        public bool ShowBomAlternativeCycles => AppSettings.GetValue<bool>("Boms.EnableAlternativeCycles");

        /// <summary>
        /// Built on first read over Model.Entity.BomAlternativeCycles with this screen's DbContext
        /// and Model, so the child list works on the same entity collection and context as this
        /// screen.
        /// </summary>
        public BomAlternativeCycleInnerEditableListViewModel BomAlternativeCycleInnerEditableListViewModel
        {
            get
            {
                if (_bomAlternativeCycleInnerEditableListViewModel == null)
                {
                    _bomAlternativeCycleInnerEditableListViewModel = new BomAlternativeCycleInnerEditableListViewModel(Model.Entity.BomAlternativeCycles, DbContext, Model);
                }

                return _bomAlternativeCycleInnerEditableListViewModel;
            }
        }

        /// <summary>
        /// Built on first read from the product's alarm stock collection.
        /// Model.Product.ProductGroupId is passed once, at construction, and there is no setter to
        /// rebuild the instance.
        /// </summary>
        public ProductDepositAlarmStocksInnerEditableListViewModel ProductDepositAlarmStocksInnerEditableListViewModel
        {
            get
            {
                if (_productDepositAlarmStocksInnerEditableListViewModel == null)
                {
                    _productDepositAlarmStocksInnerEditableListViewModel = new ProductDepositAlarmStocksInnerEditableListViewModel(Model.Entity.Product.ProductDepositAlarmStocks, DbContext, Model.Product.ProductGroupId);
                }

                return _productDepositAlarmStocksInnerEditableListViewModel;
            }
        }

        /// <summary>
        /// Reads and writes Model.Entity.BomDetail directly. Turning the flag on also sets
        /// IsFirstProduction to true; turning it off leaves IsFirstProduction as it was. Only this
        /// property's change is raised.
        /// </summary>
        public bool IsForcedFirstProduction
        {
            get
            {
                return Model.Entity.BomDetail.IsForcedFirstProduction;
            }

            set
            {
                Model.Entity.BomDetail.IsForcedFirstProduction = value;
                if (Model.Entity.BomDetail.IsForcedFirstProduction)
                {
                    Model.Entity.BomDetail.IsFirstProduction = true;
                }

                NotifyPropertyChanged(nameof(IsForcedFirstProduction));
            }
        }

        /// <summary>
        /// Built on first read over Model.Entity.LinkedProductions with the shared DbContext and
        /// Model. The setter lets a caller swap in another instance and tells the view.
        /// </summary>
        public ERP.Core.ViewModels.LinkedProductions.LinkedProductionsInnerEditableListViewModel LinkedProductionsInnerEditableListViewModel
        {
            get
            {
                if (_linkedProductionsInnerEditableListViewModel == null)
                {
                    _linkedProductionsInnerEditableListViewModel = new ERP.Core.ViewModels.LinkedProductions.LinkedProductionsInnerEditableListViewModel(Model.Entity.LinkedProductions, DbContext, Model);
                }

                return _linkedProductionsInnerEditableListViewModel;
            }

            set
            {
                _linkedProductionsInnerEditableListViewModel = value;
                NotifyPropertyChanged(nameof(LinkedProductionsInnerEditableListViewModel));
            }
        }

        /// <summary>
        /// Receives GetBomRoutingEditViewModel as a delegate rather than its result. This lets the
        /// score types view model ask for the current first-machine routing each time it needs it,
        /// even after components have been added or removed.
        /// </summary>
        public BomScoreTypesInnerViewModel BomScoreTypesInnerViewModel
        {
            get
            {
                if (_bomScoreTypesInnerViewModel == null)
                {
                    _bomScoreTypesInnerViewModel = new BomScoreTypesInnerViewModel(Model, DbContext, GetBomRoutingEditViewModel, Window);
                }

                return _bomScoreTypesInnerViewModel;
            }

            set
            {
                _bomScoreTypesInnerViewModel = value;
                NotifyPropertyChanged(nameof(BomScoreTypesInnerViewModel));
            }
        }

        /// <summary>
        /// Returns the first component that is both the first machine and in the "Ondulatore"
        /// machine group, or null when none matches.
        /// </summary>
        public BomRoutingEditViewModel GetBomRoutingEditViewModel()
        {
            return BomComponentsInnerViewModel.BomComponents.Where(x => x.IsFirstMachine && x.MachineGroupName == "Ondulatore").FirstOrDefault();
        }

        /// <summary>
        /// True only when such a component exists and the
        /// ManufacturingInformations.CanShowRibbonsTab setting is on. Both parts are checked on
        /// every read.
        /// </summary>
        public bool CanShowRibbonsTab
        {
            get
            {
                return BomComponentsInnerViewModel.BomComponents.Any(x => x.IsFirstMachine && x.MachineGroupName == "Ondulatore") && AppSettings.GetValue<bool>("ManufacturingInformations.CanShowRibbonsTab");
            }
        }

        public BomRoutingEditViewModel SelectedBomRoutingEditViewModel
        {
            get
            {
                // When nothing is selected yet and at least one component exists, the getter picks
                // the last component and assigns it through the setter. The pallet type sync and
                // the notifications below therefore also run on this implicit first selection.
                // With no components it returns null and tries again on the next read.
                if (_selectedBomRoutingEditViewModel == null && BomComponentsInnerViewModel.BomComponents.Any())
                {
                    SelectedBomRoutingEditViewModel = BomComponentsInnerViewModel.BomComponents.LastOrDefault();
                }

                return _selectedBomRoutingEditViewModel;
            }

            set
            {
                _selectedBomRoutingEditViewModel = value;
                if (_selectedBomRoutingEditViewModel != null)
                {
                    // Moves the pallet type search list to the routing's PalletTypeId. If the
                    // routing has no model, entity, BomRouting or pallet type, 0 is passed
                    // instead.
                    PalletTypesSearchListViewModel.SetSelectedModel(_selectedBomRoutingEditViewModel?.Model?.Entity?.BomRouting?.PalletTypeId ?? default(int));
                }

                // Raises the change for the selection and for the properties and commands listed
                // after it, so bindings and CanExecute checks run again against the new routing.
                NotifyPropertyChanged(nameof(SelectedBomRoutingEditViewModel));
                NotifyPropertyChanged(nameof(IsLastBomRoutingSelected));
                NotifyPropertyChanged(nameof(HasPrototypePallettization));
                NotifyPropertyChanged(nameof(ShouldShowWarningForPrototypePallettization));
                CalculatePalletDimensionsCommand.RaiseCanExecuteChanged();
                ImportPrototypePalletizingDataCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Handed to BomComponentsInnerViewModel as a callback. The components list uses it to push
        /// a routing selection back into this screen through the setter above, with its
        /// notifications.
        /// </summary>
        public void RefreshLastBomRoutingSelected(BomRoutingEditViewModel bomRoutingEditViewModel)
        {
            SelectedBomRoutingEditViewModel = bomRoutingEditViewModel;
        }

        /// <summary>
        /// ShouldSwitchWidthLengthKeys and IsBagsFactory are read again from BomModel and
        /// InstallationUtils on every access. CustomizedShouldSwitchWidthLengthKeys is fixed at
        /// false.
        /// </summary>
        public bool ShouldSwitchWidthLengthKeys => BomModel.ShouldSwitchWidthLengthKeys;
        public bool CustomizedShouldSwitchWidthLengthKeys => false;
        public bool IsBagsFactory => InstallationUtils.IsBagsFactory();

        /// <summary>
        /// The LinkedPrototype setter also turns this on the first time a prototype is linked.
        /// </summary>
        public bool FilterFromPrototype
        {
            get
            {
                return _filterFromPrototype;
            }

            set
            {
                _filterFromPrototype = value;
                NotifyPropertyChanged(nameof(FilterFromPrototype));
            }
        }

        public bool CustomersDestinationsSearchIsEnabled
        {
            get
            {
                return _customersDestinationsSearchIsEnabled;
            }

            set
            {
                _customersDestinationsSearchIsEnabled = value;
                NotifyPropertyChanged(nameof(CustomersDestinationsSearchIsEnabled));
            }
        }

        public bool IsFromCmd { get; set; }

        /// <summary>
        /// True as soon as any routing component reports cutting material, and false for an empty
        /// component list.
        /// </summary>
        public bool HasCuttingMaterial
        {
            get
            {
                foreach (BomRoutingEditViewModel item in BomComponentsInnerViewModel.BomComponents)
                {
                    if (item.HasCuttingMaterial)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Returns the CutterProductId of the first component, in list order, that has cutting
        /// material. Returns null when no component has any.
        /// </summary>
        public int? CutterProductId
        {
            get
            {
                if (HasCuttingMaterial)
                {
                    foreach (BomRoutingEditViewModel item in BomComponentsInnerViewModel.BomComponents)
                    {
                        if (item.HasCuttingMaterial)
                        {
                            return item.CutterProductId;
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Created on first read if none has been assigned. BomComponentsInnerViewModel reads this
        /// property when it is built, so both work on the instance present at that moment.
        /// </summary>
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
                NotifyPropertyChanged(nameof(BomViewModelFieldsManagement));
            }
        }
        /// <summary>
        /// Built on first read with Model, DbContext, the shared field management object and
        /// RefreshLastBomRoutingSelected as its selection callback. Reading it first also creates
        /// BomViewModelFieldsManagement if needed.
        /// </summary>
        public BomComponentsInnerViewModel BomComponentsInnerViewModel
        {
            get
            {
                if (_bomComponentsInnerViewModel == null)
                {
                    _bomComponentsInnerViewModel = new BomComponentsInnerViewModel(Model, null, DbContext, BomViewModelFieldsManagement, RefreshLastBomRoutingSelected);
                }

                return _bomComponentsInnerViewModel;
            }
            set
            {
                _bomComponentsInnerViewModel = value;
                NotifyPropertyChanged(nameof(BomComponentsInnerViewModel));
            }
        }
        /// <summary>
        /// Reads and writes Model.CustomerId directly; the setter raises the change after writing.
        /// </summary>
        public int CustomerId
        {
            get
            {
                return Model.CustomerId;
            }
            set
            {
                Model.CustomerId = value;
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }

        /// <summary>
        /// Writes to Model first, then calls CheckProductCustomerReferences, so that check runs
        /// with the new value already on Model, and only then raises the change.
        /// </summary>
        public bool IsGeneric
        {
            get
            {
                return Model.IsGeneric;
            }

            set
            {
                Model.IsGeneric = value;
                CheckProductCustomerReferences();
                NotifyPropertyChanged(nameof(IsGeneric));
            }
        }

        public bool CanSeeCalculateFefcoBoxDimensionsButton
        {
            get { return _canSeeCalculateFefcoBoxDimensionsButton; }
            set
            {
                _canSeeCalculateFefcoBoxDimensionsButton = value;
                NotifyPropertyChanged(nameof(CanSeeCalculateFefcoBoxDimensionsButton));
            }
        }

        public string CalculateFefcoBoxDimensionsButtonTooltip
        {
            get { return _calculateFefcoBoxDimensionsButtonTooltip; }
            set
            {
                _calculateFefcoBoxDimensionsButtonTooltip = App.Resources.GetByKey("Entities.BomDetail.Properties.Calculate.Label", "");
                NotifyPropertyChanged(nameof(CalculateFefcoBoxDimensionsButtonTooltip));
            }
        }

        /// <summary>
        /// Only the first change from no prototype to a prototype turns FilterFromPrototype on.
        /// Replacing one prototype with another, or clearing it, leaves the filter as it is.
        /// </summary>
        public Prototype LinkedPrototype
        {
            get
            {
                return _linkedPrototype;
            }
            set
            {
                if (_linkedPrototype == null && value != null)
                {
                    FilterFromPrototype = true;
                }
                _linkedPrototype = value;
                NotifyPropertyChanged(nameof(LinkedPrototype));
            }
        }

        /// <summary>
        /// Builds a multi-line summary of the linked prototype for display. It opens its own
        /// ErpDatabaseContainer on the selected connection string instead of using DbContext, and
        /// runs the query on every read. With no linked prototype it returns an empty string.
        /// </summary>
        public string PrototypeInfo
        {
            get
            {
                if (LinkedPrototype != null)
                {
                    StringBuilder sb = new StringBuilder();
                    using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The prototype is reloaded by id and must not be deleted. If no live
                        // match is found, the summary is empty.
                        Prototype prototype = db.Prototypes.Include("FluteDefinition").Include("LastInnerliner").Include("Outerliner").FirstOrDefault(x => !x.IsDeleted && x.Id == this.LinkedPrototype.Id);
                        if (prototype == null)
                        {
                            return string.Empty;
                        }
                        // Each line is added only when its foreign key is neither null nor zero,
                        // so an included navigation is read only when the key refers to a row. For
                        // example, a prototype with a flute and an outer liner but no last inner
                        // liner gives two lines plus the waterproof line.
                        if (!MathExtensions.IsNullOrZero(prototype.FluteDefinitionId))
                        {
                            sb.AppendLine(App.Resources.GetByKey("Entities.FluteDefinition.Properties.Flute.Label") + ": " + prototype.FluteDefinition.Code);
                        }
                        if (!MathExtensions.IsNullOrZero(prototype.LastInnerlinerId))
                        {
                            sb.AppendLine(App.Resources.GetByKey("Entities.Prototype.Properties.LastInnerLiner.Label") + ": " + prototype.LastInnerliner.Code);
                        }
                        if (!MathExtensions.IsNullOrZero(prototype.OuterlinerId))
                        {
                            sb.AppendLine(App.Resources.GetByKey("Entities.Quality.Properties.Outerliner.Label") + ": " + prototype.Outerliner.Code);
                        }
                        // The waterproof line comes last and uses the localized Yes or No button
                        // text as its value.
                        if (prototype.IsWaterproof)
                        {
                            sb.AppendLine(App.Resources.GetByKey("Entities.Quality.Properties.IsWaterproof.Label") + ": " + App.Resources.GetByKey("Default.Actions.Yes.Button.Text"));
                        }
                        else if (prototype.IsWaterproof == false)
                        {
                            sb.AppendLine(App.Resources.GetByKey("Entities.Quality.Properties.IsWaterproof.Label") + ": " + App.Resources.GetByKey("Default.Actions.No.Button.Text"));
                        }
                        return sb.ToString();
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Looks in the screen's DbContext for the non-deleted prototype whose BomId belongs to the
        /// non-deleted Bom of Type 4 referenced by OriginalBomId. A prototype once found is cached.
        /// While none is found, the result stays null and the queries run again on each read.
        /// </summary>
        public Prototype Prototype
        {
            get
            {
                if (_protoType == null)
                {
                    if (Model.Entity.OriginalBomId.HasValue)
                    {
                        int? protoBomId = DbContext.Boms.Where(x => !x.IsDeleted && x.Id == Model.Entity.OriginalBomId && x.Type == 4).Select(x => x.Id).FirstOrDefault();
                        if (protoBomId.HasValue)
                        {
                            _protoType = DbContext.Prototypes.Where(x => !x.IsDeleted && x.BomId == protoBomId.Value).FirstOrDefault();
                        }
                    }
                }

                return _protoType;
            }
        }

        /// <summary>
        /// After the first read the result is cached in a nullable bool. It is true when a
        /// non-deleted prototype of the Type 4 Bom referenced by OriginalBomId has any palletizing
        /// value set. These values are a pallet type, an overall width, length or height, a
        /// strapping or wrapping type, a quantity per bundle or per pallet, bundles per layer,
        /// layers per pallet, or a PalletSchema that is neither null nor empty.
        /// </summary>
        public bool HasPrototypePallettization
        {
            get
            {
                if (!_hasPrototypepallettization.HasValue)
                {
                    int? protoBomId = DbContext.Boms.Where(x => !x.IsDeleted && x.Id == Model.Entity.OriginalBomId && x.Type == 4).Select(x => x.Id).FirstOrDefault();
                    if (protoBomId.HasValue)
                    {
                        _hasPrototypepallettization = DbContext.Prototypes.Any(x => !x.IsDeleted && x.BomId == protoBomId.Value &&
                        (x.PalletTypeId.HasValue ||
                        x.PalletOverallWidth.HasValue ||
                        x.PalletOverallLength.HasValue ||
                        x.PalletOverallHeight.HasValue ||
                        x.StrappingTypeId.HasValue ||
                        x.WrappingTypeId.HasValue ||
                        x.QuantityPerBundle.HasValue ||
                        x.QuantityPerPallet.HasValue ||
                        x.BundlesPerLayer.HasValue ||
                        x.LayersPerPallet.HasValue ||
                        (x.PalletSchema != "" && x.PalletSchema != null)));
                    }
                    else
                    {
                        _hasPrototypepallettization = false;
                    }
                }

                return _hasPrototypepallettization.GetValueOrDefault();
            }
        }

        #endregion Properties
    }
}
