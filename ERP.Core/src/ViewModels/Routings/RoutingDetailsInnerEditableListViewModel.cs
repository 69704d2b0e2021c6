/*
 * Keeps a routing's steps as an ordered chain, each step bound to one machine, and keeps the list
 * of machines on offer matched to the end of that chain. The constructor builds item view models
 * from the routing's details, sorted by Sequence, and then filters machines by the material behind
 * the last step's output product group. Add appends a step whose input product group is the
 * previous step's output, then narrows the machines to those that take the new machine's output
 * material. DeleteRoutingDetail removes a step together with every step after it and filters the
 * machines again. FatherCollection, which holds the entities, and RoutingDetails, which holds
 * their view models, are always changed together so they stay in step.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.RoutingDetails;
using ERP.Core.ViewModels.RoutingDetails;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.ComboBoxItems;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels.Routings
{
    public class RoutingDetailsInnerEditableListViewModel :
        BaseInnerEditableListViewModel<RoutingDetailModel, RoutingDetail>
    {
        #region Fields

        //Commands
        private DelegateCommand _deleteRoutingDetailCommand;

        private ObservableCollection<Machine> _machineList;
        private RoutingModel _fatherModel;
        private ObservableCollection<RoutingDetailCollectionItemViewModel> _routingDetails;

        #endregion Fields

        #region Commands

        public DelegateCommand DeleteRoutingDetailCommand
        {
            get
            {
                // Built lazily only while CanDispose is false; if CanDispose is already true on
                // first read, the getter returns the field unchanged, which is still null.
                if (_deleteRoutingDetailCommand == null && !CanDispose)
                {
                    // The parameter is cast with as, so any parameter that is not a
                    // RoutingDetailCollectionItemViewModel reaches DeleteRoutingDetail as null.
                    _deleteRoutingDetailCommand = new DelegateCommand(param => DeleteRoutingDetail(param as RoutingDetailCollectionItemViewModel),
                        param => CanDeleteRoutingDetail());
                }
                return _deleteRoutingDetailCommand;
            }
            set
            {
                _deleteRoutingDetailCommand = value;
                NotifyPropertyChanged("DeleteRoutingDetailCommand");
            }
        }

        #endregion Commands

        #region Properties

        public ObservableCollection<Machine> MachineList
        {
            get
            {
                if (_machineList == null)
                {
                    // Default list when nothing has been set: machines that are not deleted and
                    // have both an input and an output material with at least one product group.
                    // Assigning through the setter raises the change notification.
                    MachineList = new ObservableCollection<Machine>
                        (DbContext.Machines
                        .Include(x => x.MachineMaterials)
                        .Include(x => x.MachineMaterials.Select(y => y.Material))
                        .Where(x => x.IsDeleted == false
                            && x.MachineMaterials.Where(y => y.IsInputMaterial && y.Material.ProductGroups.Any()).Any()
                            && x.MachineMaterials.Where(y => y.IsInputMaterial == false && y.Material.ProductGroups.Any()).Any())
                        .AsNoTracking());
                }
                return _machineList;
            }
            set
            {
                _machineList = value;
                NotifyPropertyChanged("MachineList");
            }
        }

        public RoutingModel FatherModel
        {
            get { return _fatherModel; }

            set
            {
                _fatherModel = value;
                NotifyPropertyChanged("FatherModel");
            }
        }

        public ObservableCollection<RoutingDetailCollectionItemViewModel> RoutingDetails
        {
            get
            {
                if (_routingDetails == null)
                {
                    // Built once from ModelsList in Sequence order; after that, Add and
                    // DeleteRoutingDetail edit this collection directly instead of rebuilding it.
                    _routingDetails = new ObservableCollection<RoutingDetailCollectionItemViewModel>(ModelsList.OrderBy(x => x.Entity.Sequence)
                        .Select(routingDetailModel => _routingDetailCollectionItemViewModelBuilder(routingDetailModel)));
                }

                return _routingDetails;
            }
            set
            {
                _routingDetails = value;
                NotifyPropertyChanged("RoutingDetails");
            }
        }

        /// <summary>
        /// Each item gets this view model, the window and the shared context, so it can reach its
        /// parent and the database.
        /// </summary>
        private RoutingDetailCollectionItemViewModel _routingDetailCollectionItemViewModelBuilder(RoutingDetailModel routingDetailModel)
        {
            return new RoutingDetailCollectionItemViewModel(this, routingDetailModel, Window, DbContext);
        }

        public Action OnRoutingDetailsChanged { get; set; }

        #endregion Properties

        #region Constructor

        public RoutingDetailsInnerEditableListViewModel(RoutingModel fatherModel, ErpDatabaseContainer dbContext) :
            base(fatherModel.Entity.RoutingDetails, dbContext)
        {
            FatherModel = fatherModel;
            if (RoutingDetails.Count > 0)
            {
                // First throws if no item reports IsLastMachine. The value read is a product group
                // id, which the query below turns into its material.
                var materialIdIn = RoutingDetails.Where(x => x.IsLastMachine).First().ProductGroupIdOut;

                // The lookup is read-only (AsNoTracking), so nothing is attached to the context;
                // First throws if no product group has that id.
                var productGroup = DbContext.ProductGroups
                    .Include(x => x.Material)
                    .Where(x => x.Id == materialIdIn)
                    .AsNoTracking()
                    .First();

                var materialId = productGroup.MaterialId;

                FilterMachines(materialId);
            }
            else
            {
                // Zero means there is no earlier output, so the starting machine list is used.
                FilterMachines(0);
            }
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// The base query keeps machines that are not deleted and have at least one non-deleted
        /// input material and one non-deleted output material, each with product groups. For
        /// example, once a step outputs material 7, only machines that accept material 7 as input
        /// remain. With no steps, or an id of 0, machines are offered if they accept a paper roll,
        /// folding carton or corrugated sheet as input.
        /// </summary>
        public void FilterMachines(int materialIdIn = 0)
        {
            IEnumerable<Machine> machines = DbContext.Machines
                .Include(x => x.MachineMaterials)
                .Include(x => x.MachineMaterials.Select(y => y.Material))
                .Include(x => x.MachineMaterials.Select(y => y.Material.ProductGroups))
                .Where(x => x.IsDeleted == false
                            && x.MachineMaterials.Where(y => y.IsDeleted == false && y.IsInputMaterial && y.Material.ProductGroups.Any()).Any()
                            && x.MachineMaterials.Where(y => y.IsDeleted == false && y.IsInputMaterial == false && y.Material.ProductGroups.Any()).Any())
                .AsNoTracking();

            // Both conditions are needed: if steps exist but the id is 0, the starting list is
            // still used.
            if (RoutingDetails.Any() && materialIdIn != 0)
            {
                MachineList = new ObservableCollection<Machine>
                    (machines.Where(x => x.MachineMaterials
                   .Where
                           (mm => mm.MaterialId == materialIdIn && mm.IsInputMaterial)
                   .Any()));

                return;
            }

            // These three product types are the materials a routing may start from; Add uses the
            // same rule for its first step.
            int productTypePaperRoll = ProductGroupProductTypes.PaperRoll;
            int productTypeFoldingCarton = ProductGroupProductTypes.FoldingCarton;
            int productTypeCorrugatedSheet = ProductGroupProductTypes.CorrugatedSheet;

            MachineList = new ObservableCollection<Machine>
                    (machines.Where(x => x.MachineMaterials
                   .Where
                           (mm => (mm.Material.ProductTypeId == productTypePaperRoll || mm.Material.ProductTypeId == productTypeFoldingCarton || mm.Material.ProductTypeId == productTypeCorrugatedSheet)
                                    && mm.IsInputMaterial
                           )
                   .Any()));
        }

        public override void Add(object param)
        {
            // The parameter must be a Machine; any other type throws on the cast.
            var machine = (Machine)param;

            // The insert mode from settings is set only for machines whose infeeder can rotate;
            // otherwise InsertModeId stays null.
            int insertModeIfInfeederRotate = AppSettings
                .GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingInsertModes:Normal");

            int? insertModeId = machine.CanInfeederRotate == true ? insertModeIfInfeederRotate : (int?)null;

            // Sequence is the next position, so with three steps the new one gets 4. This relies
            // on sequences running 1..n, which holds because deletes always remove the tail of the
            // chain.
            var newRoutingDetail = new RoutingDetail
            {
                MachineId = machine.Id,
                Sequence = RoutingDetails.Count + 1,
                NumberIn = 1,
                NumberOut = 1,
                InsertModeId = insertModeId
            };

            // The entity is wrapped in a model and then an item view model before its product
            // groups are set through the item.
            var newRoutingDetailCollectionItem = _routingDetailCollectionItemViewModelBuilder(ModelBuilder(newRoutingDetail));

            // First step: the input is the lowest-id non-deleted product group of the first
            // non-deleted start-type input material. First throws if the machine has none.
            if (!ModelsList.Any())
            {
                int productTypePaperRoll = ProductGroupProductTypes.PaperRoll;
                int productTypeFoldingCarton = ProductGroupProductTypes.FoldingCarton;
                int productTypeCorrugatedSheet = ProductGroupProductTypes.CorrugatedSheet;

                newRoutingDetailCollectionItem.ProductGroupIdIn = machine.MachineMaterials
                    .Where(x => x.IsDeleted == false &&  x.IsInputMaterial
                                && (x.Material.ProductTypeId == productTypePaperRoll || x.Material.ProductTypeId == productTypeFoldingCarton || x.Material.ProductTypeId == productTypeCorrugatedSheet))
                    .Select(x => x.Material)
                    .First()
                    .ProductGroups
                    .Where(x => x.IsDeleted == false)
                    .OrderBy(x => x.Id)
                    .First()
                    .Id;
            }
            else
            {
                // Later steps take their input from the output of the step with the highest
                // Sequence, which chains the steps together.
                newRoutingDetailCollectionItem.ProductGroupIdIn = ModelsList
                    .OrderBy(X => X.Entity.Sequence)
                    .Last().Entity.ProductGroupIdOut;
            }

            // The output is the lowest-id non-deleted product group across all of the machine's
            // non-deleted output materials; First throws if there is none.
            newRoutingDetailCollectionItem.ProductGroupIdOut = machine.MachineMaterials
                    .Where(x => x.IsDeleted == false && x.IsInputMaterial == false)
                    .Select(x => x.Material)
                    .SelectMany(x => x.ProductGroups)
                    .Where(x => x.IsDeleted == false)
                    .OrderBy(x => x.Id)
                    .First()
                    .Id;

            // The entity goes into the routing's own collection so it belongs to the routing; the
            // view model goes into the bound list.
            FatherCollection.Add(newRoutingDetailCollectionItem.Model.Entity);
            RoutingDetails.Add(newRoutingDetailCollectionItem);

            // Machines are filtered again by the MaterialId of the machine's first non-deleted
            // output material, so the next step must accept that material.
            FilterMachines(machine.MachineMaterials
                .Where(x => x.IsDeleted == false && x.IsInputMaterial == false)
                .Select(x => x.MaterialId)
                .First());

            // The list may have gone from empty to non-empty, so the delete command's availability
            // is checked again.
            DeleteRoutingDetailCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// A step is removed with everything after it, so the chain never has a gap. For example,
        /// with four steps, deleting the second removes steps 3 and 4 first, then step 2, leaving
        /// step 1.
        /// </summary>
        public void DeleteRoutingDetail(RoutingDetailCollectionItemViewModel routingDetailCollectionItem)
        {
            if (!routingDetailCollectionItem.IsLastMachine)
            {
                // A snapshot is taken so that removing from RoutingDetails does not disturb the
                // loop.
                var orderedRoutingDetailCollection = RoutingDetails.ToList();

                var selectedRoutingDetailCollectionItemIndex = orderedRoutingDetailCollection
                    .IndexOf(routingDetailCollectionItem);

                if (selectedRoutingDetailCollectionItemIndex < orderedRoutingDetailCollection.Count() - 1)
                {
                    foreach (var rdci in orderedRoutingDetailCollection
                        .Skip(selectedRoutingDetailCollectionItemIndex + 1)
                        .ToList())
                    {
                        FatherCollection.Remove(rdci.Model.Entity);
                        RoutingDetails.Remove(rdci);

                        // New entities are only dropped from the collections; stored ones are also
                        // removed from the context's set so they are deleted from the database.
                        if (!rdci.Model.Entity.IsNew)
                        {
                            DbContext.RoutingDetails.Remove(rdci.Model.Entity);
                        }
                    }
                }
            }

            FatherCollection.Remove(routingDetailCollectionItem.Model.Entity);
            RoutingDetails.Remove(routingDetailCollectionItem);

            if (!routingDetailCollectionItem.Model.Entity.IsNew)
            {
                DbContext.RoutingDetails.Remove(routingDetailCollectionItem.Model.Entity);
            }

            // The same filtering as in the constructor: machines are chosen by the material of the
            // new last step's output, or the starting list is used when no steps remain.
            if (RoutingDetails.Count > 0)
            {
                var materialIdIn = RoutingDetails.Where(x => x.IsLastMachine).First().ProductGroupIdOut;

                var productGroup = DbContext.ProductGroups
                    .Include(x => x.Material)
                    .Where(x => x.Id == materialIdIn)
                    .AsNoTracking()
                    .First();

                var materialId = productGroup.MaterialId;

                FilterMachines(materialId);
            }
            else
            {
                FilterMachines(0);
            }

            DeleteRoutingDetailCommand.RaiseCanExecuteChanged();
        }

        public bool CanDeleteRoutingDetail()
        {
            // Deleting is allowed whenever at least one step exists.
            return RoutingDetails.Any();
        }

        public override void Delete(RoutingDetailModel model)
        {
        }

        public override void Edit(RoutingDetailModel model)
        {
            // Opens a modal edit window for the model, with this view model as its parent; the
            // last argument is the resource key for the window title.
            WindowsManager.OpenWindowDialog(new EditWindow(new RoutingDetailEdit(this, model), false), Window, "RoutingDetails.RoutingDetailEdit.Title.Label");
        }

        public override RoutingDetailModel ModelBuilder(RoutingDetail entity)
        {
            return new RoutingDetailModel(entity);
        }

        #endregion Methods
    }
}
