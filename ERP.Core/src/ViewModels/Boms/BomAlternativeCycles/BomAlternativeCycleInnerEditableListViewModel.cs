/*
 * Manages the alternative production cycles of a bill of materials as an editable list inside the
 * bill's editor, on a base list view model that holds the parent collection and the database
 * context. Adding a cycle reloads the bill without tracking and copies its live components,
 * routings and materials with their keys reset, so they become new rows owned by the new cycle. It
 * also names the cycle after the machine codes in routing order, then opens the add dialog.
 * Editing opens the same control for the selected model, and deleting removes the cycle from the
 * collection and, once stored, from the context.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain.Components;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Windows;

namespace ERP.Core.ViewModels.Boms.BomAlternativeCycles
{
    public class BomAlternativeCycleInnerEditableListViewModel : BaseInnerEditableListViewModel<BomAlternativeCycleModel, BomAlternativeCycle>
    {
        #region Fields

        /// <summary>
        /// The bill whose components seed each new cycle; only the three-argument constructor sets
        /// it, and Add dereferences it.
        /// </summary>
        private BomModel Bommodel;
        private bool _isPanelVisible;
        private DelegateCommand _togglePanelCommand;
        // The window of the cycle being added, kept while its dialog is open.
        private DynaWindow EditDatabaseWindow;

        #endregion
        #region Commands

        /// <summary>
        /// Bound panel flag; the setter raises the change notification on every assignment, even
        /// when the value is unchanged.
        /// </summary>
        public bool IsPanelVisible
        {
            get => _isPanelVisible;
            set
            {
                _isPanelVisible = value;
                NotifyPropertyChanged(nameof(IsPanelVisible));
            }
        }

        public DelegateCommand TogglePanelCommand
        {
            get
            {
                if (_togglePanelCommand == null)
                {
                    // Built once on first read, always executable, and flips IsPanelVisible on
                    // each run.
                    _togglePanelCommand = new DelegateCommand(
                        param => IsPanelVisible = !IsPanelVisible,
                        param => true
                    );
                }
                return _togglePanelCommand;
            }
        }
        #endregion

        #region Getters
        /// <summary>
        /// Counted from the parent collection; Add and Delete raise its change notification
        /// themselves.
        /// </summary>
        public int ItemCount => FatherCollection.Count();
        #endregion

        #region Constructors

        public BomAlternativeCycleInnerEditableListViewModel(ObservableCollection<BomAlternativeCycle> fatherCollection, ErpDatabaseContainer dbContext)
            : base(fatherCollection, dbContext)
        {
        }
        public BomAlternativeCycleInnerEditableListViewModel(ObservableCollection<BomAlternativeCycle> fatherCollection, ErpDatabaseContainer dbContext, BomModel model)
             : this(fatherCollection, dbContext)
        {
            Bommodel = model;
        }
        #endregion

        #region Methods
        public override void Add(object param)
        {
            BomAlternativeCycle bomAlternativeCycle = new BomAlternativeCycle();
            bomAlternativeCycle.Bom = Bommodel.Entity;

            // The bill is read fresh with AsNoTracking, so its components, routings and materials
            // are detached copies: resetting their keys below leaves the tracked originals alone,
            // and attaching them to the new cycle makes them inserts. First throws if the bill is
            // not yet stored.
            Database.Bom Boms = DbContext.Boms
                .Where(x => x.Id == Bommodel.Entity.Id)
                .Include(p => p.BomDetail)
                .Include(p => p.BomScoreTypes)
                .Include(p => p.BomComponents)
                .Include(p => p.BomComponents.Select(n => n.BomRouting))
                .Include(p => p.BomComponents.Select(n => n.BomRouting.BomRoutingMaterials))
                .AsNoTracking()
                .First();

            // Highest RoutingSequence among live components that have a routing, or 0 when there
            // are none; for sequences 1, 2 and 2 the result is 2.
            int maxSequence = Boms.BomComponents
                       .Where(x => !x.IsDeleted && x.BomRoutingId.HasValue)
                       .Select(x => x.BomRouting.RoutingSequence)
                       .DefaultIfEmpty(0)
                       .Max();

            // True for any maximum other than 1, including 0; a maximum of 2 gives true, a maximum
            // of 1 gives false.
            bool hasMultipleFoldingCartonsBomRouting = maxSequence != 1;

            foreach (var bomAlternativeCycleComponent in Boms.BomComponents)
            {
                if (!bomAlternativeCycleComponent.IsDeleted)
                {
                    // Unlinking from the bill and zeroing the key and routing id turns the copy
                    // into a new component tied only to the new cycle and its own routing object.
                    bomAlternativeCycleComponent.Bom = null;
                    bomAlternativeCycleComponent.BomId = 0;
                    bomAlternativeCycleComponent.BomAlternativeCycle = bomAlternativeCycle;
                    bomAlternativeCycleComponent.Id = 0;
                    bomAlternativeCycleComponent.BomRoutingId = null;
                    if (bomAlternativeCycleComponent.BomRouting != null)
                    {
                        bomAlternativeCycleComponent.BomRouting.OldId = 0;
                        bomAlternativeCycleComponent.BomRouting.Id = 0;

                        // Iterates a snapshot because materials are removed from the same
                        // collection inside the loop; deleted materials are dropped from the copy.
                        foreach (BomRoutingMaterial bomAlternativeCycleComponentMaterial in bomAlternativeCycleComponent.BomRouting.BomRoutingMaterials.ToList())
                        {
                            if (bomAlternativeCycleComponentMaterial.IsDeleted)
                            {
                                bomAlternativeCycleComponent.BomRouting.BomRoutingMaterials.Remove(bomAlternativeCycleComponentMaterial);
                            }
                            else
                            {
                                bomAlternativeCycleComponentMaterial.Id = 0;
                                bomAlternativeCycleComponentMaterial.BomRoutingId = 0;

                                // The folding-carton material type id comes from application
                                // settings and is read again for each material.
                                if (bomAlternativeCycleComponentMaterial.MaterialTypeId ==
                                    AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:FoldingCarton"))
                                {
                                    // With a maximum sequence of 2, folding-carton materials on
                                    // routings at sequence 2 are left out of the copy while those
                                    // at sequence 1 stay; with a maximum of 1 every one stays.
                                    if (hasMultipleFoldingCartonsBomRouting && maxSequence == bomAlternativeCycleComponent.BomRouting.RoutingSequence)
                                    {
                                        bomAlternativeCycleComponent.BomRouting?.BomRoutingMaterials.Remove(bomAlternativeCycleComponentMaterial);
                                    }
                                }
                            }
                        }
                    }
                    // Deleted components are never added, so the cycle holds only live ones.
                    bomAlternativeCycle.BomComponents.Add(bomAlternativeCycleComponent);
                }
            }

            // Reads the tracked in-memory bill rather than the copy, ordered by Sequence rather
            // than RoutingSequence.
            var cycleMachines = Bommodel.Entity.BomComponents
                .Where(d =>
                    d.BomRoutingId.HasValue &&
                    d.BomRouting.MachineId != null &&
                    !d.IsDeleted)
               .Select(c => new
               {
                   Sequence = c.BomRouting.Sequence,
                   MachineId = c.BomRouting.MachineId
               })
               .OrderBy(q => q.Sequence);

            foreach (var item in cycleMachines)
            {
                // One query per component; a machine id with no matching machine adds nothing to
                // the name.
                var machine = DbContext.Machines.FirstOrDefault(m => m.Id == item.MachineId);
                if (machine != null)
                {
                    bomAlternativeCycle.Description += machine.Code + "-";
                }
            }

            // Removes the trailing dash, so machines M1 then M2 give "M1-M2-" and then "M1-M2".
            if (bomAlternativeCycle.Description.Length > 0)
                bomAlternativeCycle.Description = bomAlternativeCycle.Description.Substring(0, bomAlternativeCycle.Description.Length - 1);
            BomAlternativeCycleModel addedPallet = new BomAlternativeCycleModel(bomAlternativeCycle);

            // The add window shares this list, the new model and the same context with the edit
            // view model.
            EditDatabaseWindow = new AddWindow(new UserControls.BomAlternativeCycle.BomAlternativeCycleEdit
                (
                    new ERP.Core.ViewModels.BomAlternativeCycles.
                    BomAlternativeCycleEditViewModel(this, addedPallet, DbContext)), true)
            {
                SizeToContent = SizeToContent.Manual,
                WindowState = WindowState.Maximized
            };

            WindowsManager.OpenWindowDialog(EditDatabaseWindow, Window, "BomAlternativeCycle.BomAlternativeCycleAdd.Title.Label");

            // The new cycle joins the bill's collection after the dialog call, then the count and
            // list are announced for bindings.
            FatherCollection.Add(addedPallet.Entity);
            NotifyPropertyChanged("ItemCount");
            base.NotifyPropertyChanged("ModelsList");
        }

        /// <summary>
        /// The edit view model is built from SelectedModel in a window created with the flag false,
        /// and shares this list and context.
        /// </summary>
        public override void Edit(BomAlternativeCycleModel model)
        {
            var editWindow = new EditWindow(new UserControls.BomAlternativeCycle.BomAlternativeCycleEdit
                (
                    new ERP.Core.ViewModels.BomAlternativeCycles.
                    BomAlternativeCycleEditViewModel(this, SelectedModel, DbContext)), false)
            {
                SizeToContent = SizeToContent.Manual,
                WindowState = WindowState.Maximized
            };

            WindowsManager.OpenWindowDialog(editWindow, Window, "BomAlternativeCycle.BomAlternativeCycleEdit.Title.Label");
        }

        public override void Delete(BomAlternativeCycleModel model)
        {
            // A cycle never saved is only taken out of the bill's collection; a stored one is removed
            // from the context too, and goes with the bill's next save.
            FatherCollection.Remove(model.Entity);
            if (!model.Entity.IsNew)
                DbContext.BomAlternativeCycles.Remove(model.Entity);
            NotifyPropertyChanged("ItemCount");
            NotifyPropertyChanged("ModelsList");
        }

        /// <summary>
        /// Wraps each entity of the parent collection in a model for the list.
        /// </summary>
        public override BomAlternativeCycleModel ModelBuilder(BomAlternativeCycle entity)
        {
            return new BomAlternativeCycleModel(entity);
        }

        #endregion
    }
}
