/*
 * Edits the ordered machine steps (bom components with their routing) of a bill or of one of its
 * alternative cycles, and offers the machines or stored routings that may be added next. Steps are
 * added one machine at a time through Add, or copied from a stored routing through AddRouting and
 * AddRoutingDetail. Each new entity goes into the father's collection and its
 * BomRoutingEditViewModel into BomComponents, and deletes remove from both. FilterMachines
 * rebuilds MachineList from the database based on the last step's output, FilterMachinesList
 * narrows it into BusinessUnitMachineList by the selected business-unit or machine-group entries,
 * and MixedFilterString filters the shown list by text. Callbacks from the owner, and those passed
 * to each step, let the bill recompute weight, gross area, BCT and the selected last step after
 * changes.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Data;
using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Boms;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels.BomComponents
{
    /// <summary>
    /// Works on the BomComponent entities of the father's collection, which the base class wraps as
    /// BomComponentModel items in ModelsList, and shows them as step view models ordered by routing
    /// Sequence.
    /// </summary>
    public class BomComponentsInnerViewModel : BaseInnerEditableListViewModel<BomComponentModel, BomComponent>
    {
        private DelegateCommand _deleteBomComponentsCommand;
        private DelegateCommand _addRoutingCommand;
        /// <summary>
        /// Created lazily on first read unless CanDispose is set, in which case the getter returns
        /// whatever the field holds, possibly null. The command parameter is the step view model to
        /// delete.
        /// </summary>
        public DelegateCommand DeleteBomComponentsCommand
        {
            get
            {
                if (_deleteBomComponentsCommand == null && !CanDispose)
                    _deleteBomComponentsCommand = new DelegateCommand(param => DeleteBomComponents(param as BomRoutingEditViewModel), param => CanDeleteBomComponents(param as BomRoutingEditViewModel));

                return _deleteBomComponentsCommand;
            }
            set
            {
                _deleteBomComponentsCommand = value;
                NotifyPropertyChanged("DeleteBomComponentsCommand");
            }
        }
        /// <summary>
        /// The parameter is the id of a stored routing, cast to int?; execution is allowed only
        /// while the bill has no step.
        /// </summary>
        public DelegateCommand AddRoutingCommand
        {
            get
            {
                if (_addRoutingCommand == null && !CanDispose)
                    _addRoutingCommand = new DelegateCommand(param => AddRouting((int?)param), param => CanAddRouting((int?)param));

                return _addRoutingCommand;
            }
            set
            {
                _addRoutingCommand = value;
                NotifyPropertyChanged("AddRoutingCommand");
            }
        }

        #region "FilterMachinesListCommand"
        private DelegateCommand _filterMachinesListCommand;

        /// <summary>
        /// The parameter is the selected MachineGroupBusinessUnitItem, or null to show every
        /// machine; CanFilterMachinesList returns true, so the command can always run.
        /// </summary>
        public DelegateCommand FilterMachinesListCommand
        {
            get
            {
                if (_filterMachinesListCommand == null && !CanDispose)
                {
                    _filterMachinesListCommand = new DelegateCommand(param => FilterMachinesList((MachineGroupBusinessUnitItem)param), param => CanFilterMachinesList());
                }

                return _filterMachinesListCommand;
            }
        }

        private ObservableCollection<Machine> _machineList;

        /// <summary>
        /// Loaded once on first read from active, non-deleted machines that have at least one input
        /// and one output material with product groups, narrowed by CustomMachinesWhereExpression
        /// when set. FilterMachines replaces it with a recomputed list, and setting null makes the
        /// next read load it again.
        /// </summary>
        public ObservableCollection<Machine> MachineList
        {
            get
            {
                if (_machineList == null)
                {
                    IQueryable<Machine> qmachines = DbContext.Machines.Include("BusinessUnit").Include("MachineGroupIdComboBoxItem").Include("MachineMaterials.Material.ProductGroups")
                        .Where(x => !x.IsDeleted && x.IsActive &&
                        x.MachineMaterials.Any(y => y.IsInputMaterial && y.Material.ProductGroups.Any()) &&
                        x.MachineMaterials.Any(y => !y.IsInputMaterial && y.Material.ProductGroups.Any()));

                    if (CustomMachinesWhereExpression != null)
                        qmachines = qmachines.Where(CustomMachinesWhereExpression);

                    _machineList = new ObservableCollection<Machine>(qmachines.ToList());
                }
                return _machineList;
            }
            set
            {
                _machineList = value;
                NotifyPropertyChanged("MachineList");
            }
        }

        private List<Machine> _businessUnitMachineList;

        /// <summary>
        /// The machines actually shown, a subset of MachineList chosen by FilterMachinesList; it
        /// starts empty until that method runs.
        /// </summary>
        public List<Machine> BusinessUnitMachineList
        {
            get
            {
                if (_businessUnitMachineList == null)
                {
                    _businessUnitMachineList = new List<Machine>();
                }
                return _businessUnitMachineList;
            }
            set
            {
                _businessUnitMachineList = value;
                NotifyPropertyChanged("BusinessUnitMachineList");
            }
        }

        private ObservableCollection<MachineGroupBusinessUnitItem> _machineBusinessUnits;

        /// <summary>
        /// Built once from MachineList: first one entry per business unit of machines whose
        /// business unit exists and is not deleted, then one entry per machine group. Group entries
        /// keep MachineGroupId, which is how FilterMachinesList tells the two kinds apart. Stays
        /// null while MachineList is empty, and the CanSeeCycles setter resets it so the next read
        /// rebuilds it.
        /// </summary>
        public ObservableCollection<MachineGroupBusinessUnitItem> MachineBusinessUnits
        {
            get
            {
                if (_machineBusinessUnits == null && MachineList != null && MachineList.Any())
                {
                    _machineBusinessUnits = new ObservableCollection<MachineGroupBusinessUnitItem>();

                    foreach (var gmachines in MachineList.Where(x => x.BusinessUnit != null && !x.BusinessUnit.IsDeleted).GroupBy(x => x.BusinessUnitId))
                    {
                        var key = gmachines.Key;
                        if (key != null)
                        {
                            // Code and id come from the first machine of the group; GroupBy on
                            // BusinessUnitId means every machine in the group has that same id.
                            _machineBusinessUnits.Add(new MachineGroupBusinessUnitItem { Code = gmachines.First().BusinessUnit.Code, BusinessUnitId = gmachines.First().BusinessUnitId });
                        }
                        else
                        {
                            _machineBusinessUnits.Add(new MachineGroupBusinessUnitItem { Code = App.Resources.GetByKey("Boms.TabControls.Machines.Label"), BusinessUnitId = null });
                        }
                    }

                    foreach (var gmachines in MachineList.Where(x => !x.MachineGroupIdComboBoxItem.IsDeleted).GroupBy(x => x.MachineGroupId))
                    {
                        // The group's business unit id is taken from its first machine, with null
                        // turned into 0, so a group whose machines sit in several business units
                        // carries just one of them.
                        _machineBusinessUnits.Add(new MachineGroupBusinessUnitItem { Code = App.Resources.GetByKey(gmachines.First().MachineGroupIdComboBoxItem.NameResourceKey), BusinessUnitId = gmachines.First().BusinessUnitId.GetValueOrDefault(),
                            MachineGroupId = gmachines.First().MachineGroupId
                        });
                    }
                }
                return _machineBusinessUnits;
            }
            set
            {
                _machineBusinessUnits = value;
                NotifyPropertyChanged("MachineBusinessUnits");
            }
        }
        #endregion
        #region "RoutingList"
        private ObservableCollection<Routing> _routingList;

        /// <summary>
        /// Stored, non-deleted routings are read with AsNoTracking, so DbContext does not track
        /// them. Loading raises the can-execute of AddRoutingCommand so its button follows the new
        /// list.
        /// </summary>
        public ObservableCollection<Routing> RoutingList
        {
            get
            {
                if (_routingList == null)
                {
                    _routingList = new ObservableCollection<Routing>(DbContext.Routings.Where(x => !x.IsDeleted).AsNoTracking());
                    AddRoutingCommand.RaiseCanExecuteChanged();
                }
                return _routingList;
            }
            set
            {
                _routingList = value;
                NotifyPropertyChanged("RoutingList");
            }
        }

        private bool _canSeeCycles = false;

        /// <summary>
        /// Switches the panel between stored routings (true) and machines (false). The setter drops
        /// MachineBusinessUnits so the group entries are rebuilt, clears the text filter, which
        /// refreshes the list now shown because _canSeeCycles is already updated, and marks
        /// everything selected.
        /// </summary>
        public bool CanSeeCycles
        {
            get
            {
                return _canSeeCycles;
            }
            set
            {
                _canSeeCycles = value;
                MachineBusinessUnits = null;
                MixedFilterString = null;
                IsAllSelected = true;
                NotifyPropertyChanged("CanSeeCycles");
            }
        }

        private bool _isAllSelected;

        /// <summary>
        /// Set true by FilterMachinesList when no business-unit or group entry narrows the
        /// machines, and false when one does; CanSeeCycles also sets it true.
        /// </summary>
        public bool IsAllSelected
        {
            get
            {
                return _isAllSelected;
            }
            set
            {
                _isAllSelected = value;
                NotifyPropertyChanged("IsAllSelected");
            }
        }

        /// <summary>
        /// Returns the ListView
        /// </summary>
        public ICollectionView RoutingListView
        {
            get
            {
                // GetDefaultView returns the same view for the same collection, so the filter is
                // reassigned on each read and Refresh on it affects the view bound in the UI.
                var view = CollectionViewSource.GetDefaultView(RoutingList);
                view.Filter = o => Filter(o as Routing);
                return view;
            }
        }

        /// <summary>
        /// Returns the ListView
        /// </summary>
        public ICollectionView BusinessUnitMachineListView
        {
            get
            {
                // FilterMachinesList replaces BusinessUnitMachineList with a new list, which has
                // its own default view; reading this property after the swap attaches the filter
                // to that new view.
                var view = CollectionViewSource.GetDefaultView(BusinessUnitMachineList);
                view.Filter = o => Filter(o as Machine);
                return view;
            }
        }

        /// <summary>
        /// The MixedFilterString property
        /// </summary>
        private string _mixedFilterString;

        /// <summary>
        /// Get or sets a FilterString for the Filter
        /// </summary>
        public string MixedFilterString
        {
            get
            {
                return _mixedFilterString;
            }
            set
            {
                // Refreshes only the list currently shown, which CanSeeCycles chooses.
                _mixedFilterString = value;
                NotifyPropertyChanged("MixedFilterString");
                _refreshLists();
            }
        }

        /// <summary>
        /// Does the Filtering
        /// </summary>
        /// <param name="item">The supplied item</param>
        /// <returns>A value indicating wether to include the item or not</returns>
        private bool Filter(object item)
        {
            // Matches the text case-insensitively anywhere in Code or Description, and null text
            // keeps every item. For example "cut" keeps a machine whose Code is "CUT-01". Items of
            // any other type are left out.
            if (item is Routing i)
            {
                return MixedFilterString == null || i.Code.IndexOf(MixedFilterString, StringComparison.OrdinalIgnoreCase) != -1
                    || i.Description.IndexOf(MixedFilterString, StringComparison.OrdinalIgnoreCase) != -1;
            }
            else if (item is Machine rm)
            {
                return MixedFilterString == null || rm.Code.IndexOf(MixedFilterString, StringComparison.OrdinalIgnoreCase) != -1
                    || rm.Description.IndexOf(MixedFilterString, StringComparison.OrdinalIgnoreCase) != -1;
            }
            else
                return false;
        }

        void _refreshLists()
        {
            // Refresh reapplies Filter to the current items, and the property change makes
            // bindings read the view again, which also attaches the filter to a replaced list.
            if (CanSeeCycles)
            {
                RoutingListView.Refresh();
                NotifyPropertyChanged("RoutingListView");
            }
            else
            {
                BusinessUnitMachineListView.Refresh();
                NotifyPropertyChanged("BusinessUnitMachineListView");
            }
        }
        #endregion
        #region "ModelAlternativeCycle"
        private BomModel _fatherBomModel;

        /// <summary>
        /// The bill the steps belong to; null when they belong to FatherBomAlternativeCycleModel
        /// instead. Weight, BCT, gross area and sheet availability are updated only when this is
        /// set.
        /// </summary>
        public BomModel FatherBomModel
        {
            get
            {
                return _fatherBomModel;
            }
            set
            {
                _fatherBomModel = value;
                NotifyPropertyChanged("FatherBomModel");
            }
        }

        private BomAlternativeCycleModel _bomAlternativeCycleModel;

        /// <summary>
        /// Read for the bill type, through its Bom, when FatherBomModel is null.
        /// </summary>
        public BomAlternativeCycleModel FatherBomAlternativeCycleModel
        {
            get
            {
                return _bomAlternativeCycleModel;
            }
            set
            {
                _bomAlternativeCycleModel = value;
                NotifyPropertyChanged("FatherBomAlternativeCycleModel");
            }
        }
        #endregion
        #region BomComponents

        private ObservableCollection<BomRoutingEditViewModel> _bomComponents;

        /// <summary>
        /// Built once from ModelsList ordered by routing Sequence; after that, Add,
        /// AddRoutingDetail and DeleteBomComponents keep it in step with FatherCollection
        /// themselves. Deleting a step also removes every later one, so when stored sequences run
        /// from 1 to n, Count + 1 follows the last Sequence.
        /// </summary>
        public ObservableCollection<BomRoutingEditViewModel> BomComponents
        {
            get
            {
                if (_bomComponents == null)
                {
                    _bomComponents = new ObservableCollection<BomRoutingEditViewModel>(ModelsList.OrderBy(x => x.Entity.BomRouting.Sequence).Select(bomComponentModel => _bomRoutingEditViewModelBuilder(bomComponentModel)));
                }

                return _bomComponents;
            }
            set
            {
                _bomComponents = value;
                NotifyPropertyChanged("BomComponents");
            }
        }

        /// <summary>
        /// An extra machine filter applied to the query in MachineList and in FilterMachines;
        /// together with a palletizing-order bill it also locks product group editing of steps.
        /// </summary>
        public Expression<Func<Machine, bool>> CustomMachinesWhereExpression { get; set; }

        /// <summary>
        /// True as soon as one step's output product group belongs to a material whose product type
        /// is FinishedGood, and false when there are no steps. Each read opens its own context and
        /// runs one query per step until a match.
        /// </summary>
        public bool HasFinishedProductGroupMachine
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    foreach (var bomRoutingEditViewModel in BomComponents)
                    {
                        var finishedProductTypeId = ProductGroupProductTypes.FinishedGood;
                        var productGroupSelectedRtm = context.ProductGroups.Where(x => x.Id == bomRoutingEditViewModel.ProductGroupIdOut).Include("Material")
                            .Select(x => x.Material.ProductTypeId).FirstOrDefault();

                        if (finishedProductTypeId == productGroupSelectedRtm)
                            return true;
                    }
                }

                return false;
            }
        }

        private BomRouting _deletedLastMachineData;

        /// <summary>
        /// Set by DeleteBomComponents to a copy taken from the deleted step when that step was the
        /// last one; nothing in this class clears it when steps are added.
        /// </summary>
        public BomRouting DeletedLastMachineData
        {
            get => _deletedLastMachineData;
            set { _deletedLastMachineData = value; NotifyPropertyChanged("DeletedLastMachineData"); }
        }

        /// <summary>
        /// Owner callbacks: OnBomComponentsChanged runs from FilterMachines after the machine list
        /// is recomputed, and RefreshLastBomRoutingSelected receives the step to select, or null
        /// when only the last-step flags changed.
        /// </summary>
        public Action OnBomComponentsChanged { get; set; }
        public Action RefreshBomRoutingMaterials { get; set; }
        public Action<BomRoutingEditViewModel> RefreshLastBomRoutingSelected { get; set; }
        public BomViewModelFieldsManagement BomViewModelFieldsManagement { get; set; }

        /// <summary>
        /// The steps of a bill (fatherBomModel) or, when that is null, of one of its alternative
        /// cycles (fatherBomAlternativeCycleModel), edited in the caller's context.
        /// </summary>
        public BomComponentsInnerViewModel(BomModel fatherBomModel, BomAlternativeCycleModel fatherBomAlternativeCycleModel, ErpDatabaseContainer dbContext,
            BomViewModelFieldsManagement bomViewModelFieldsManagement = null, Action<BomRoutingEditViewModel> refreshLastBomRoutingSelected = null)
            : base(fatherBomModel != null ? fatherBomModel.Entity.BomComponents : fatherBomAlternativeCycleModel.Entity.BomComponents, dbContext)
        {
            // The base class gets the father's BomComponents collection, taken from the bill when
            // fatherBomModel is set and from the alternative cycle otherwise, so the two cannot
            // both be null.
            FatherBomModel = fatherBomModel;
            FatherBomAlternativeCycleModel = fatherBomAlternativeCycleModel;
            BomViewModelFieldsManagement = bomViewModelFieldsManagement;
            RefreshLastBomRoutingSelected = refreshLastBomRoutingSelected;
        }

        /// <summary>
        /// As above, offering only the machines that customMachinesWhereExpression keeps.
        /// </summary>
        public BomComponentsInnerViewModel(BomModel fatherBomModel, BomAlternativeCycleModel fatherBomAlternativeCycleModel, ErpDatabaseContainer dbContext,
            BomViewModelFieldsManagement bomViewModelFieldsManagement, Expression<Func<Machine, bool>> customMachinesWhereExpression, Action<BomRoutingEditViewModel> refreshLastBomRoutingSelected)
            : this(fatherBomModel, fatherBomAlternativeCycleModel, dbContext, bomViewModelFieldsManagement, refreshLastBomRoutingSelected)
        {
            CustomMachinesWhereExpression = customMachinesWhereExpression;
        }

        /// <summary>
        /// Passed to each step view model as its weight callback; does nothing for an alternative
        /// cycle.
        /// </summary>
        public void _updateBomWeight()
        {
            FatherBomModel?.UpdateBomConai();
        }

        /// <summary>
        /// Passed to each step view model; runs the BCT calculation of QualityHelper on the bill's
        /// entity, and does nothing for an alternative cycle.
        /// </summary>
        public void _updateBct()
        {
            if (FatherBomModel != null)
                QualityHelper.GetCalculatedBCTFromParams(DbContext, FatherBomModel.Entity, null);
        }

        /// <summary>
        /// The gross area update runs only when the owner has set OnBomComponentsChanged, so
        /// without that callback FilterMachines leaves the bill's gross area as it is.
        /// </summary>
        private void CallOnBomComponentsChanged()
        {
            if (OnBomComponentsChanged != null)
            {
                OnBomComponentsChanged();
                OnNumberInOrOutChanged();
            }
        }

        /// <summary>
        /// Recomputes the bill's gross area per unit. It is passed to each step so NumberIn and
        /// NumberOut edits reach the bill, and it is called after routing adds and deletes.
        /// </summary>
        private void OnNumberInOrOutChanged()
        {
            FatherBomModel?.SetGrossM2Unit();
        }

        /// <summary>
        /// Recomputes MachineList for the next step to add. materialIdIn is the material the new
        /// machine must accept as input; when no step continues the current chain, machines
        /// accepting a paper roll, folding carton or corrugated sheet are offered instead. Each
        /// path ends in FilterMachinesList(null), which resets the shown list to all machines.
        /// </summary>
        public void FilterMachines(int materialIdIn = 0)
        {
            // Raised first so the notes and attachments buttons check their state again after the
            // steps changed.
            OpenNotesCommand.RaiseCanExecuteChanged();
            OpenAttachmentsCommand.RaiseCanExecuteChanged();

            // Unlike the first load of MachineList, this query skips deleted machine materials and
            // reads the machines untracked.
            var qmachines = DbContext.Machines.Include("BusinessUnit").Include("MachineGroupIdComboBoxItem").Include("MachineMaterials.Material.ProductGroups").Where(x => !x.IsDeleted && x.IsActive &&
                    x.MachineMaterials.Any(y => !y.IsDeleted && y.IsInputMaterial == true && y.Material.ProductGroups.Any()) &&
                    x.MachineMaterials.Any(y => !y.IsDeleted && y.IsInputMaterial == false && y.Material.ProductGroups.Any()))
                    .AsNoTracking();

            // With this setting on, a machine is offered only when it also has a non-deleted
            // processing.
            if (AppSettings.GetValue<bool>("Boms.UseOnlyMachinesWithProcessings"))
                qmachines = qmachines.Where(x => x.MachineProcessings.Any(y => !y.IsDeleted));

            // An alternative cycle takes the type of its bill.
            BomType bomType = (BomType)(FatherBomModel != null
                        ? FatherBomModel.Entity.Type
                        : FatherBomAlternativeCycleModel.Entity.Bom.Type);
            // A palletizing order with a custom filter offers the filtered machines only while the
            // bill has no step; once a step exists the list is emptied, so nothing more is offered
            // from it.
            if (CustomMachinesWhereExpression != null && bomType == BomType.PalletizingOrder)
            {
                MachineList = new ObservableCollection<Machine>(qmachines.Where(CustomMachinesWhereExpression));
                if (BomComponents.Any())
                    MachineList.Clear();
                CallOnBomComponentsChanged();
                FilterMachinesList(null);
                return;
            }
            // The last step by Sequence decides which chain continues. With no steps BomComponents
            // is empty too, so the list below is empty and the raw-material path runs.
            var lastBomRouting = ModelsList.OrderBy(X => X.Entity.BomRouting.Sequence).LastOrDefault()?.Entity.BomRouting;
            List<BomRoutingEditViewModel> lastBomRoutingViewModels;
            if (lastBomRouting == null)
                lastBomRoutingViewModels = BomComponents.ToList();
            else
            {
                var productType = DbContext.ProductGroups.Where(x => x.Id == lastBomRouting.ProductGroupIdOut).Select(x => x.Material.ProductTypeId).FirstOrDefault();

                // After a finished folding carton the next step starts a new chain, so steps with
                // the following RoutingSequence are looked for; when none exist the list is empty
                // and raw-material machines are offered. Otherwise the steps of the last step's
                // chain are taken, which include the last step itself, so machines accepting
                // materialIdIn are offered.
                if (ProductGroupProductTypes.IsFoldingCartonFinishedGood(productType))
                {
                    lastBomRoutingViewModels = BomComponents.Where(x => x.Model.Entity.BomRouting.RoutingSequence == lastBomRouting.RoutingSequence + 1).ToList();
                }
                else
                {
                    lastBomRoutingViewModels = BomComponents.Where(x => x.Model.Entity.BomRouting.RoutingSequence == lastBomRouting.RoutingSequence).ToList();
                }
            }
            if (!lastBomRoutingViewModels.Any())
            {
                // For a budget-for-report bill with a custom filter, that filter replaces the
                // raw-material rule when a chain starts.
                if (CustomMachinesWhereExpression != null && bomType == BomType.BugetForReport)
                {
                    MachineList = new ObservableCollection<Machine>(qmachines.Where(CustomMachinesWhereExpression));
                    FilterMachinesList(null);
                    return;
                }
                var productTypePaperRoll = ProductGroupProductTypes.PaperRoll;
                var productTypeFoldingCarton = ProductGroupProductTypes.FoldingCarton;
                var productTypeCorrugatedSheet = ProductGroupProductTypes.CorrugatedSheet;
                // Machines that take a paper roll, folding carton or corrugated sheet as input can
                // start a chain.
                MachineList = new ObservableCollection<Machine>(qmachines.Where(x =>
                        x.MachineMaterials
                        .Where(mm => (mm.Material.ProductTypeId == productTypePaperRoll || mm.Material.ProductTypeId == productTypeFoldingCarton || mm.Material.ProductTypeId == productTypeCorrugatedSheet) && mm.IsInputMaterial).Any()));
                FilterMachinesList(null);
                return;
            }

            // Continuing a chain, a machine qualifies when one of its input materials is
            // materialIdIn; for example FilterMachines(12) offers the machines that list material
            // 12 as an input.
            MachineList = new ObservableCollection<Machine>(qmachines.Where(x =>
                    x.MachineMaterials
                    .Where(mm => mm.MaterialId == materialIdIn)
                    .Where(mm => mm.IsInputMaterial).Any()));
            CallOnBomComponentsChanged();
            FilterMachinesList(null);
        }


        /// <summary>
        /// Wraps each entity of the father collection for ModelsList and for new steps.
        /// </summary>
        public override BomComponentModel ModelBuilder(BomComponent entity) => new BomComponentModel(entity);

        public override bool CanAdd(object param) => base.CanAdd(param);

        /// <summary>
        /// Appends one step for the machine passed as parameter. The first step of a chain gets its
        /// input product group from the machine's raw material, while a step that continues a chain
        /// takes the last step's output group as input and the same RoutingSequence. The entity
        /// goes into FatherCollection and the view model into BomComponents before the last-step
        /// notifications run.
        /// </summary>
        public override void Add(object param)
        {
            // Clearing the search text also refreshes the shown list.
            MixedFilterString = null;

            var selectedMachine = (Machine)param;
            var insertMode = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingInsertModes:Normal");

            if (FatherBomModel != null)
            {
                // Adding a machine from one of these configured groups marks the bill's sheets as
                // produced internally; alternative cycles are left as they are.
                if (selectedMachine.MachineGroupId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Corrugator")
                    || selectedMachine.MachineGroupId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:BagsCorrugator")
                    || selectedMachine.MachineGroupId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:PaperRollCutter")
                    || selectedMachine.MachineGroupId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:RollCorrugator")
                    || selectedMachine.MachineGroupId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:PrePrint")
                    || selectedMachine.MachineGroupId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:SingleCorrugator"))
                {
                    FatherBomModel.Entity.BomDetail.SheetAvailabilityId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.SheetAvailabilityTypes:ProducedInternally");
                }
            }

            // productGroups is null unless the machine has a non-deleted output material. MachineList
            // only makes sure some output material has product groups, and it does not check
            // IsDeleted there.
            var productGroups = selectedMachine.MachineMaterials.Where(x => !x.IsDeleted && !x.IsInputMaterial).Select(x => x.Material).FirstOrDefault()?.ProductGroups.ToList();

            // Sequence follows the number of steps, for example 4 when three exist; NumberIn and
            // NumberOut start at 1.
            BomComponent entity = new BomComponent()
            {
                BomRouting = new BomRouting
                {
                    MachineId = selectedMachine.Id,
                    Sequence = BomComponents.Count + 1,
                    NumberIn = 1,
                    NumberOut = 1,
                }
            };
            var newMachineViewModel = _bomRoutingEditViewModelBuilder(ModelBuilder(entity));
            // When the CustomizedCode check passes, the step's processing defaults to the first
            // processing offered for its machine.
            if (CustomizedCode.IsLandebex() && newMachineViewModel.BomRoutingMachineProcessings.Any())
            {
                entity.BomRouting.MachineProcessingId = newMachineViewModel.BomRoutingMachineProcessings.First().Key;
            }
            // First step of the bill: the input comes from the machine's raw material.
            if (!ModelsList.Any())
            {
                _setRawMaterialInput(selectedMachine, newMachineViewModel);

                // For one licensed customer code and machine id a fixed processing id is set; the
                // same check in the branches below sets one id when a new chain opens and another
                // when a chain continues.
                if (ProductActivator.GetActiveLicenseData<string>("Customer.CompanyCode") == "IXVILIX" && entity.BomRouting.MachineId == 6)
                {
                    entity.BomRouting.MachineProcessingId = 2;
                }
            }
            else
            {
                // ModelsList is not empty in this branch, so Last finds a step.
                var lastBomRouting = ModelsList.OrderBy(X => X.Entity.BomRouting.Sequence).Last().Entity.BomRouting;
                var productType = DbContext.ProductGroups.Where(x => x.Id == lastBomRouting.ProductGroupIdOut).Select(x => x.Material.ProductTypeId).FirstOrDefault();

                // After a finished folding carton the new step opens a new chain: its
                // RoutingSequence is the highest one so far plus 1, for example 3 when chains 1
                // and 2 exist, and its input again comes from raw material.
                if (ProductGroupProductTypes.IsFoldingCartonFinishedGood(productType))
                {
                    newMachineViewModel.Model.Entity.BomRouting.RoutingSequence = ModelsList.Where(x => x.Entity.BomRouting != null || x.Entity.BomRoutingId != null).Select(x => x.Entity.BomRouting.RoutingSequence).DefaultIfEmpty().Max() + 1;
                    _setRawMaterialInput(selectedMachine, newMachineViewModel);

                    if (ProductActivator.GetActiveLicenseData<string>("Customer.CompanyCode") == "IXVILIX" && entity.BomRouting.MachineId == 6)
                    {
                        entity.BomRouting.MachineProcessingId = 2;
                    }
                }
                else
                {
                    // Otherwise the step joins the last chain and its input group is the last
                    // step's output group, so material passes from one machine to the next.
                    newMachineViewModel.Model.Entity.BomRouting.RoutingSequence = lastBomRouting.RoutingSequence;
                    newMachineViewModel.ProductGroupIdIn = lastBomRouting.ProductGroupIdOut;

                    if (ProductActivator.GetActiveLicenseData<string>("Customer.CompanyCode") == "IXVILIX" && entity.BomRouting.MachineId == 6)
                    {
                        entity.BomRouting.MachineProcessingId = 3;
                    }
                }
            }
            // Both collections get the step, so the entity belongs to the bill and the view model
            // is shown.
            FatherCollection.Add(newMachineViewModel.Model.Entity);
            BomComponents.Add(newMachineViewModel);

            // RaiseCanExecuteChanged
            DeleteBomComponentsCommand.RaiseCanExecuteChanged();
            // A new step changes which step is last.
            CheckRefreshLastBomRoutingSelectedAction();
        }

        /// <summary>
        /// Picks the first non-deleted input material of the machine that is a paper roll, folding
        /// carton or corrugated sheet, and sets the input to its lowest non-deleted product group
        /// id. Without such a material the input is 0, and a material with no non-deleted groups
        /// also gives 0 through FirstOrDefault.
        /// </summary>
        private void _setRawMaterialInput(Machine machine, BomRoutingEditViewModel bomRoutingEditViewModel)
        {
            var productTypePaperRoll = ProductGroupProductTypes.PaperRoll;
            var productTypeFoldingCarton = ProductGroupProductTypes.FoldingCarton;
            var productTypeCorrugatedSheet = ProductGroupProductTypes.CorrugatedSheet;
            var inputMaterial = machine.MachineMaterials.Where(x => !x.IsDeleted && x.IsInputMaterial && (x.Material.ProductTypeId == productTypePaperRoll || x.Material.ProductTypeId == productTypeFoldingCarton || x.Material.ProductTypeId == productTypeCorrugatedSheet))
                .Select(x => x.Material).FirstOrDefault();
            if (inputMaterial != null)
                bomRoutingEditViewModel.ProductGroupIdIn = inputMaterial.ProductGroups
                .Where(x => !x.IsDeleted).OrderBy(x => x.Id).Select(x => x.Id).FirstOrDefault();
            else
                bomRoutingEditViewModel.ProductGroupIdIn = 0;
        }

        /// <summary>
        /// Adding or removing a step can move the last position, so every step raises IsLastMachine
        /// and its import command's state again; the owner is then called with null.
        /// </summary>
        public void CheckRefreshLastBomRoutingSelectedAction()
        {
            foreach (var bomRoutingEditViewModel in BomComponents)
            {
                bomRoutingEditViewModel.NotifyPropertyChanged("IsLastMachine");
                bomRoutingEditViewModel.ImportSubSidiaryProductsCommand.RaiseCanExecuteChanged();
            }

            RefreshLastBomRoutingSelected?.Invoke(null);
        }

        /// <summary>
        /// A stored routing can be applied only to a bill with no steps, since its details are
        /// appended starting at Sequence 1.
        /// </summary>
        public bool CanAddRouting(int? routingId) => !BomComponents.Any();

        /// <summary>
        /// Loads the routing with its details' machines and materials and appends one step per
        /// non-deleted detail in detail Sequence order. A null or zero id adds nothing, but the
        /// command state and gross area are still refreshed.
        /// </summary>
        public void AddRouting(int? routingId)
        {
            if (!MathExtensions.IsNullOrZero(routingId))
            {
                var newRouting = DbContext.Routings
                    .Where(x => x.Id == routingId)
                    .Include(x => x.RoutingDetails.Select(y => y.Machine))
                    .Include(x => x.RoutingDetails.Select(y => y.RoutingDetailMaterials))
                    .FirstOrDefault();

                if (newRouting != null)
                {
                    foreach (var routingDetail in newRouting.RoutingDetails.Where(x => !x.IsDeleted).OrderBy(x => x.Sequence))
                    {
                        AddRoutingDetail(routingDetail);
                        // A copied step whose output group is null or 0 gets the first group
                        // offered for output, when one is offered.
                        if (BomComponents.Any() && BomComponents.Last().ProductGroupsAvailableForOutput.Any() && (BomComponents.Last().ProductGroupIdOut as int?).IsNullOrZero())
                        {
                            BomComponents.Last().ProductGroupIdOut = BomComponents.Last().ProductGroupsAvailableForOutput.First().Id;
                        }
                    }
                }
            }
            AddRoutingCommand.RaiseCanExecuteChanged();
            OnNumberInOrOutChanged();
        }

        /// <summary>
        /// Appends one step copied from a stored routing detail, with its counts, insert mode,
        /// product groups, processing, subcontractor work and materials. Unlike Add, only the
        /// corrugator groups set the sheet availability, RoutingSequence is not set, and the
        /// last-step notifications do not run here.
        /// </summary>
        public void AddRoutingDetail(RoutingDetail routingDetail)
        {
            var selectedMachine = routingDetail.Machine;

            if (FatherBomModel != null)
            {
                if (selectedMachine.MachineGroupId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Corrugator")
                    || selectedMachine.MachineGroupId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:BagsCorrugator")
                    || selectedMachine.MachineGroupId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:SingleCorrugator"))
                {
                    FatherBomModel.Entity.BomDetail.SheetAvailabilityId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.SheetAvailabilityTypes:ProducedInternally");
                }
            }
            BomComponent entity = new BomComponent()
            {
                BomRouting = new BomRouting
                {
                    MachineId = selectedMachine.Id,
                    Sequence = BomComponents.Count + 1,
                    NumberIn = routingDetail.NumberIn,
                    NumberOut = routingDetail.NumberOut,
                    InsertModeId = routingDetail.InsertModeId,
                    ProductGroupIdIn = routingDetail.ProductGroupIdIn,
                    ProductGroupIdOut = routingDetail.ProductGroupIdOut,
                    MachineProcessingId = routingDetail.MachineProcessingId,
                    SubcontractorWorkId = routingDetail.SubcontractorWorkId
                }
            };
            // Each detail material becomes a material of the new step's routing, field for field.
            foreach (var routingDetailMaterial in routingDetail.RoutingDetailMaterials)
            {
                BomRoutingMaterial bomRoutingMaterial = new BomRoutingMaterial()
                {
                    ProductId = routingDetailMaterial.ProductId,
                    Quantity = routingDetailMaterial.Quantity,
                    TypeId = routingDetailMaterial.TypeId,
                    Sequence = routingDetailMaterial.Sequence,
                    Coverage = routingDetailMaterial.Coverage,
                    CalculationBasisId = routingDetailMaterial.CalculationBasisId,
                    MaterialTypeId = routingDetailMaterial.MaterialTypeId,
                    StereoProductId = routingDetailMaterial.StereoProductId,
                    Density = routingDetailMaterial.Density
                };
                entity.BomRouting.BomRoutingMaterials.Add(bomRoutingMaterial);
            }
            var newMachineViewModel = _bomRoutingEditViewModelBuilder(ModelBuilder(entity));
            FatherCollection.Add(newMachineViewModel.Model.Entity);
            BomComponents.Add(newMachineViewModel);

            // RaiseCanExecuteChanged
            DeleteBomComponentsCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Removes a step and, when it is not the last, every step after it, from FatherCollection,
        /// BomComponents and, for saved entities, from DbContext. It then offers machines for the
        /// deleted step's input material again and refreshes commands, gross area and the last-step
        /// flags.
        /// </summary>
        public void DeleteBomComponents(BomRoutingEditViewModel bomRoutingEditViewModel)
        {
            // The palletization is copied before removal, while the step still counts as last.
            if (bomRoutingEditViewModel.IsLastMachine)
            {
                DeletedLastMachineData = DeletedMachinePalletDataViewModel.ClonePalletization(bomRoutingEditViewModel);
            }

            // The owner is asked to select the step before the deleted one; deleting the first
            // step gives index -1 and selects nothing.
            if (RefreshLastBomRoutingSelected != null)
            {
                var currentIndex = BomComponents.IndexOf(bomRoutingEditViewModel);
                var indexToSelect = currentIndex - 1;
                if (indexToSelect != -1)
                {
                    BomRoutingEditViewModel bomRoutingToSelect = BomComponents.ElementAt(indexToSelect);
                    RefreshLastBomRoutingSelected(bomRoutingToSelect);
                }
            }

            // Later steps follow this step's output, so they are removed first. For example
            // deleting step 2 of 4 removes steps 3 and 4, then step 2.
            if (!bomRoutingEditViewModel.IsLastMachine)
            {
                var bomRoutiongEditViewModels = BomComponents.ToList();
                var currentIndex = bomRoutiongEditViewModels.IndexOf(bomRoutingEditViewModel);
                if (currentIndex < bomRoutiongEditViewModels.Count - 1)
                {
                    // The copy taken with ToList lets BomComponents change inside the loop.
                    foreach (var bomRoutingEditViewModelBase in bomRoutiongEditViewModels.Skip(currentIndex + 1).ToList())
                    {
                        FatherCollection.Remove(bomRoutingEditViewModelBase.Model.Entity);
                        BomComponents.Remove(bomRoutingEditViewModelBase);
                        // New entities were never saved, so removing them from the collections is
                        // enough; saved ones are also removed from the context so the delete
                        // reaches the database when it is saved.
                        if (!bomRoutingEditViewModelBase.Model.Entity.IsNew)
                        {
                            DbContext.BomRoutings.Remove(bomRoutingEditViewModelBase.Model.Entity.BomRouting);
                            DbContext.BomComponents.Remove(bomRoutingEditViewModelBase.Model.Entity);
                        }
                    }
                }
            }
            FatherCollection.Remove(bomRoutingEditViewModel.Model.Entity);
            BomComponents.Remove(bomRoutingEditViewModel);

            if (!bomRoutingEditViewModel.Model.Entity.IsNew)
            {
                DbContext.BomRoutings.Remove(bomRoutingEditViewModel.Model.Entity.BomRouting);
                DbContext.BomComponents.Remove(bomRoutingEditViewModel.Model.Entity);
            }

            //Change productGroup selected
            using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The material id is 0 when ProductGroupIdIn points to no product group, for example 0
                // as set by _setRawMaterialInput. The machine list is then filtered again on the
                // material of the removed step's input, so only machines that can continue the
                // chain are offered.
                var materialIdSelected = context.ProductGroups.Where(x => x.Id == bomRoutingEditViewModel.ProductGroupIdIn).Select(x => x.MaterialId).FirstOrDefault();
                FilterMachines(materialIdSelected);
            }

            // RaiseCanExecuteChanged
            DeleteBomComponentsCommand.RaiseCanExecuteChanged();
            AddRoutingCommand.RaiseCanExecuteChanged();
            OnNumberInOrOutChanged();
            CheckRefreshLastBomRoutingSelectedAction();
        }

        /// <summary>
        /// Enabled whenever any step exists; the parameter is not checked.
        /// </summary>
        public bool CanDeleteBomComponents(BomRoutingEditViewModel bomRoutingEditViewModel) => BomComponents.Any();

        /// <summary>
        /// Every step view model is built here with callbacks for gross area, weight and BCT, so
        /// edits on a step update the bill.
        /// </summary>
        private BomRoutingEditViewModel _bomRoutingEditViewModelBuilder(BomComponentModel bomComponentModel)
        {
            var bomRoutingEditViewModel = new BomRoutingEditViewModel(this, bomComponentModel, Window, DbContext, OnNumberInOrOutChanged, _updateBomWeight, _updateBct);

            // On a palletizing order with a custom filter, for the bill or its alternative cycle,
            // the step's product group cannot be edited.
            if (CustomMachinesWhereExpression != null)
            {
                if ((FatherBomModel != null && FatherBomModel.Entity.Type == (int)BomType.PalletizingOrder) || (FatherBomAlternativeCycleModel != null && FatherBomAlternativeCycleModel.Entity.Bom.Type == (int)BomType.PalletizingOrder))
                    bomRoutingEditViewModel.CanEditProductGroup = false;
            }
            return bomRoutingEditViewModel;
        }

        #endregion BomComponents

        #region EditableList overrates
        /// <summary>
        /// List editing through the base class does nothing here; steps are removed through
        /// DeleteBomComponents.
        /// </summary>
        public override void Edit(BomComponentModel model)
        {
        }
        public override void Delete(BomComponentModel model)
        {
        }

        #endregion

        public bool CanFilterMachinesList()
        {
            return true;
        }

        /// <summary>
        /// Fills BusinessUnitMachineList from MachineList according to the entries selected in
        /// MachineBusinessUnits, then refreshes the shown list. A null entry clears all selections
        /// and shows every machine, and with nothing selected every machine is shown too.
        /// </summary>
        public async Task FilterMachinesList(MachineGroupBusinessUnitItem machineBusinessUnit)
        {
            // FilterMachines passes null after MachineList changed, so the old selection flags are
            // cleared along with showing the full list.
            if (machineBusinessUnit == null && MachineBusinessUnits != null && MachineBusinessUnits.Any())
            {
                foreach (var mbu in MachineBusinessUnits)
                {
                    mbu.IsSelected = false;
                }

                BusinessUnitMachineList = MachineList.ToList();
                IsAllSelected = true;
                _refreshLists();
                return;
            }
            List<int?> businessitems = new List<int?>();
            List<int?> machinegroupitems = new List<int?>();

            if (MachineBusinessUnits != null && MachineBusinessUnits.Any())
            {
                // Business-unit entries and group entries are both read from the same selection.
                // Group entries also carry a business unit id, so business units are taken only
                // from entries without a machine group.
                businessitems = MachineBusinessUnits.Where(x => x.IsSelected && !x.MachineGroupId.HasValue).Select(x => x.BusinessUnitId).ToList();
                machinegroupitems = MachineBusinessUnits.Where(x => x.IsSelected).Select(x => x.MachineGroupId).ToList();
            }

            // With nothing selected the full list is shown and IsAllSelected marks that no filter
            // applies.
            if ((!businessitems.Any()) && (!machinegroupitems.Any()))
            {
                BusinessUnitMachineList = MachineList.ToList();
                IsAllSelected = true;
                _refreshLists();
                return;
            }

            IsAllSelected = false;
            var lmachines = new List<Machine>();
            // Machines of selected business units are added first, then machines of selected
            // groups. For example selecting only the group entry with MachineGroupId 7 gives an
            // empty business-unit list and shows the machines of group 7.
            if (businessitems.Any())
            {
                var bumachines = MachineList.Where(x => businessitems.Contains(x.BusinessUnitId)).ToList();
                if(bumachines.Any())
                    lmachines.AddRange(bumachines);
            }
            if (machinegroupitems.Any(x => x.HasValue))
            {
                var gmachines = MachineList.Where(x => machinegroupitems.Contains(x.MachineGroupId)).ToList();
                if (gmachines.Any())
                    lmachines.AddRange(gmachines);
            }
            BusinessUnitMachineList = lmachines;
            _refreshLists();
        }

        /// <summary>
        /// One entry of the filter list: a business unit when MachineGroupId is null and a machine
        /// group otherwise; IsSelected from the base class marks it for FilterMachinesList.
        /// </summary>
        public class MachineGroupBusinessUnitItem : BaseViewItem
        {
            public int? BusinessUnitId { get; set; }
            public int? MachineGroupId { get; set; }
            public string Code { get; set; }
        }
    }
}
