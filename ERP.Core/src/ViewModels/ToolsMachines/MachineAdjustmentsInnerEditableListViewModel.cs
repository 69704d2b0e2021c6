/*
 * Manages one machine's adjustments as a tree, split into production and non-production lists by a
 * flag fixed at construction. ModelsList holds only the root adjustments, taken from the father
 * collection through Predicate and ordered by Sequence; children sit under each model's
 * ChildrenMachineAdjustments. The commands reorder siblings by swapping Sequence values and moving
 * items, re-parent an adjustment under another one or back to the root, and load an adjustment's
 * children on demand from the database context. After each tree change, ModelsList is cleared so
 * its getter rebuilds it, and MachineAdjustmentAddViewModel.OpenTreeView gets the new list plus a
 * callback that sets SelectedModel again. Setting SelectedModel re-evaluates the move commands, so
 * their enabled state follows the selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.MachineAdjustments;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels.ToolsMachines
{
    public class MachineAdjustmentsInnerEditableListViewModel : BaseInnerEditableListViewModel<MachineAdjustmentModel, MachineAdjustment>
    {
        /// <summary>
        /// Each command is created on first access and cached, so every RaiseCanExecuteChanged call
        /// below reaches the same instance that the view bound to.
        /// </summary>
        private DelegateCommand _moveUpCommand;
        public DelegateCommand MoveUpCommand
        {
            get
            {
                if (_moveUpCommand == null)
                {
                    _moveUpCommand = new DelegateCommand(param => MoveUp(), param => CanMoveUp());
                }
                return _moveUpCommand;
            }
        }

        private DelegateCommand _moveDownCommand;
        public DelegateCommand MoveDownCommand
        {
            get
            {
                if (_moveDownCommand == null)
                {
                    _moveDownCommand = new DelegateCommand(param => MoveDown(), param => CanMoveDown());
                }
                return _moveDownCommand;
            }
        }

        private DelegateCommand _moveToLevelCommand;
        public DelegateCommand MoveToLevelCommand
        {
            get
            {
                if (_moveToLevelCommand == null)
                {
                    // Unlike MoveUp and MoveDown, this command takes the target parent as its
                    // parameter; a null parameter means the root level.
                    _moveToLevelCommand = new DelegateCommand(param => MoveToLevel((MachineAdjustmentModel)param), param => CanMoveToLevel((MachineAdjustmentModel)param));
                }
                return _moveToLevelCommand;
            }
        }

        private DelegateCommand _loadChildrenCommand;
        public DelegateCommand LoadChildrenCommand
        {
            get
            {
                if (_loadChildrenCommand == null)
                {
                    _loadChildrenCommand = new DelegateCommand(param => LoadChildren((MachineAdjustmentModel)param), param => CanLoadChildren((MachineAdjustmentModel)param));
                }
                return _loadChildrenCommand;
            }
        }

        /// <summary>
        /// Loading is offered only when adjustments were not included at construction (the
        /// constructor default includes them), when the entity is already saved and so has an Id to
        /// match on, and when no child models are shown yet.
        /// </summary>
        private bool CanLoadChildren(MachineAdjustmentModel param)
        {
            return !_areAdjustmentsIncluded && !param.Entity.IsNew && !param.ChildrenMachineAdjustments.Any();
        }

        private void LoadChildren(MachineAdjustmentModel param)
        {
            // Load() brings every non-deleted adjustment of this machine whose father id equals
            // the clicked adjustment's Id into the context, without building a list here.
            this.DbContext.MachineAdjustments.Where(x=> x.MachineId == this.Machine.Id && x.FatherMachineAdjustmentId == param.Entity.Id && !x.IsDeleted).Load();
            param.ClearChildren();
            // All four commands are re-evaluated, including LoadChildren, because CanLoadChildren
            // depends on the child collection this call has just changed.
            this.MoveUpCommand.RaiseCanExecuteChanged();
            this.MoveDownCommand.RaiseCanExecuteChanged();
            this.MoveToLevelCommand.RaiseCanExecuteChanged();
            this.LoadChildrenCommand.RaiseCanExecuteChanged();
        }

        private MachineAdjustmentModel _selectedModel;
        public MachineAdjustmentModel SelectedModel
        {
            get { return _selectedModel; }
            // ReloadCommands runs before the change notification, so the move buttons are updated
            // for the new selection.
            set { _selectedModel = value; this.ReloadCommands(); this.NotifyPropertyChanged("SelectedModel"); }
        }

        private ObservableCollection<MachineAdjustmentModel> _modelsList;
        public ObservableCollection<MachineAdjustmentModel> ModelsList
        {
            get
            {
                // The list is built lazily from the father collection; setting it to null makes
                // the next read rebuild it in Sequence order, which the move methods rely on.
                if (_modelsList == null)
                {
                    _modelsList = new ObservableCollection<MachineAdjustmentModel>(
                        this.FatherCollection.Where(Predicate).OrderBy(x => x.Sequence).Select(child => this.ModelBuilder(child)));
                }
                return _modelsList;
            }
            set { _modelsList = value; this.NotifyPropertyChanged("ModelsList"); }
        }

        public bool IsProductionAdjustment { get; private set; }

        private bool _areAdjustmentsIncluded;
        /// <summary>
        /// Used only by LoadChildren to limit the database query to this machine's adjustments.
        /// </summary>
        public Machine Machine { get; set; }

        public MachineAdjustmentsInnerEditableListViewModel(Machine machine, ObservableCollection<MachineAdjustment> fatherCollection, ErpDatabaseContainer dbContext, bool isProductionAdjustment, bool areAdjustmentIncluded = true)
            : base(fatherCollection, dbContext)
        {
            this.Machine = machine;
            this.IsProductionAdjustment = isProductionAdjustment;
            // Both the father id (null or zero) and the father navigation must be empty for an
            // adjustment to count as a root. Add sets only the navigation, so a new child with no
            // id yet is still kept out of the root list.
            this.Predicate = machineAdjustment => machineAdjustment.IsProductionAdjustment == IsProductionAdjustment && !machineAdjustment.IsDeleted && machineAdjustment.FatherMachineAdjustmentId.IsNullOrZero() && machineAdjustment.FatherMachineAdjustment == null;
            this._areAdjustmentsIncluded = areAdjustmentIncluded;
        }

        /// <summary>
        /// The optional parameter is the adjustment that will become the parent; without it the new
        /// adjustment is created at the root level.
        /// </summary>
        public override void Add(object param)
        {
            var adjustmentModel = new MachineAdjustmentModel(new MachineAdjustment());
            var fatherAdjustment = param as MachineAdjustmentModel;
            if (fatherAdjustment != null)
            {
                adjustmentModel.Entity.FatherMachineAdjustment = fatherAdjustment.Entity;   
            }
            // Copies this list's production flag onto the new entity so that it matches Predicate
            // and appears in this list, not the other one.
            adjustmentModel.Entity.IsProductionAdjustment = this.IsProductionAdjustment;

            UserControls.ApplicationFunctionalities.WindowsManager.OpenWindowDialog(new AddWindow(new MachineAdjustmentAdd(this, adjustmentModel)), this.Window, "MachineAdjustments.MachineAdjustmentAdd.Title.Label");
        }

        public override void Delete(MachineAdjustmentModel model)
        {
        }

        public override void Edit(MachineAdjustmentModel model)
        {
            UserControls.ApplicationFunctionalities.WindowsManager.OpenWindowDialog(new EditWindow(new MachineAdjustmentEdit(this, model)), this.Window, "MachineAdjustments.MachineAdjustmentEdit.Title.Label");
        }

        /// <summary>
        /// Moving up is allowed only when the selected adjustment is not already first among its
        /// siblings. If no matching child is found, FirstOrDefault gives null, IndexOf returns -1,
        /// and the result is false.
        /// </summary>
        private bool CanMoveUp()
        {
            if (this.SelectedModel == null)
            {
                return false;
            }

            if (this.SelectedModel.Entity.FatherMachineAdjustment != null)
            {
                // The parent entity is wrapped in a temporary model, disposed at the end of the
                // block, only to get its children as models with positions.
                using (var fatherMachineAdjustment = new MachineAdjustmentModel(this.SelectedModel.Entity.FatherMachineAdjustment))
                {
                    var index =
                        fatherMachineAdjustment.ChildrenMachineAdjustments.Where(x => x.Entity == this.SelectedModel.Entity)
                            .FirstOrDefault();
                    return fatherMachineAdjustment.ChildrenMachineAdjustments.IndexOf(index) > 0;
                }
            }

            // For a root adjustment, its position in ModelsList decides; a selection missing from
            // the list gives -1 and disables the command.
            return (this.ModelsList.IndexOf(this.SelectedModel) > 0);
        }
        /// <summary>
        /// Requires CanMoveUp to be true, because index - 1 must exist. The two siblings swap
        /// Sequence values and then swap places, so list order and Sequence stay in step: with
        /// sequences 1, 2, 3 and the third selected, it takes 2, the second takes 3, and the items
        /// move to match.
        /// </summary>
        private void MoveUp()
        {
            if (this.SelectedModel.Entity.FatherMachineAdjustment != null)
            {
                using (var fatherMachineAdjustment = new MachineAdjustmentModel(this.SelectedModel.Entity.FatherMachineAdjustment))
                {
                    var index =
                        fatherMachineAdjustment.ChildrenMachineAdjustments.Where(x => x.Entity == this.SelectedModel.Entity)
                            .FirstOrDefault();
                    var indexOfChildren = fatherMachineAdjustment.ChildrenMachineAdjustments.IndexOf(index);
                    var temp = fatherMachineAdjustment.ChildrenMachineAdjustments[indexOfChildren].Entity.Sequence;
                    fatherMachineAdjustment.ChildrenMachineAdjustments[indexOfChildren].Entity.Sequence =
                        fatherMachineAdjustment.ChildrenMachineAdjustments[indexOfChildren - 1].Entity.Sequence;
                    fatherMachineAdjustment.ChildrenMachineAdjustments[indexOfChildren - 1].Entity.Sequence = temp;
                    fatherMachineAdjustment.ChildrenMachineAdjustments.Move(indexOfChildren,indexOfChildren - 1);
                    // Clearing and then reading ModelsList rebuilds the root list from the
                    // reordered entities. OpenTreeView then receives the moved entity and restores
                    // the selection through the callback.
                    this.ModelsList = null;
                    MachineAdjustmentAddViewModel.OpenTreeView(this.ModelsList,index.Entity, model => { this.SelectedModel = model; });
                    this.NotifyPropertyChanged("SelectedModel");
                }

                return;
            }
            // Root case: the same swap of Sequence values and positions, done directly in
            // ModelsList, then the commands are refreshed because the item's position has changed.
            var findIndex = this.ModelsList.IndexOf(this.SelectedModel);
            var tempSequence = this.ModelsList[findIndex].Entity.Sequence;
            this.ModelsList[findIndex].Entity.Sequence = this.ModelsList[findIndex - 1].Entity.Sequence;
            this.ModelsList[findIndex - 1].Entity.Sequence = tempSequence;
            this.ModelsList.Move(findIndex, findIndex - 1);
            this.ReloadCommands();
        }

        /// <summary>
        /// Mirror of CanMoveUp: allowed while the selected adjustment is not the last of its
        /// siblings, or not the last entry in ModelsList for a root adjustment.
        /// </summary>
        private bool CanMoveDown()
        {
            if (this.SelectedModel == null)
            {
                return false;
            }
            if (this.SelectedModel.Entity.FatherMachineAdjustment != null)
            {
                using (var fatherMachineAdjustment = new MachineAdjustmentModel(this.SelectedModel.Entity.FatherMachineAdjustment))
                {
                    var index =
                        fatherMachineAdjustment.ChildrenMachineAdjustments.Where(x => x.Entity == this.SelectedModel.Entity)
                            .FirstOrDefault();
                    return (fatherMachineAdjustment.ChildrenMachineAdjustments.IndexOf(index) < fatherMachineAdjustment.ChildrenMachineAdjustments.Count() - 1);
                }
            }

            return (this.ModelsList.IndexOf(this.SelectedModel) < ModelsList.Count() - 1);
        }

        /// <summary>
        /// Requires CanMoveDown to be true, because index + 1 must exist. It swaps Sequence values
        /// and positions with the next sibling, then rebuilds the root list and restores the
        /// selection the same way MoveUp does.
        /// </summary>
        private void MoveDown()
        {
            if (this.SelectedModel.Entity.FatherMachineAdjustment != null)
            {
                using (var fatherMachineAdjustment = new MachineAdjustmentModel(this.SelectedModel.Entity.FatherMachineAdjustment))
                {
                    var index =
                        fatherMachineAdjustment.ChildrenMachineAdjustments.Where(x => x.Entity == this.SelectedModel.Entity)
                            .FirstOrDefault();
                    var indexOfChildren = fatherMachineAdjustment.ChildrenMachineAdjustments.IndexOf(index);
                    var temp = fatherMachineAdjustment.ChildrenMachineAdjustments[indexOfChildren].Entity.Sequence;
                    fatherMachineAdjustment.ChildrenMachineAdjustments[indexOfChildren].Entity.Sequence =
                        fatherMachineAdjustment.ChildrenMachineAdjustments[indexOfChildren + 1].Entity.Sequence;
                    fatherMachineAdjustment.ChildrenMachineAdjustments[indexOfChildren + 1].Entity.Sequence = temp;
                    fatherMachineAdjustment.ChildrenMachineAdjustments.Move(indexOfChildren,indexOfChildren + 1);
                    this.ModelsList = null;
                    MachineAdjustmentAddViewModel.OpenTreeView(this.ModelsList, index.Entity, model => { this.SelectedModel = model; });
                    this.NotifyPropertyChanged("SelectedModel");
                }

                return;
            }
            // Root case: swap with the next root adjustment in ModelsList, then refresh the
            // commands.
            var findIndex = this.ModelsList.IndexOf(this.SelectedModel);
            var tempSequence = this.ModelsList[findIndex].Entity.Sequence;
            this.ModelsList[findIndex].Entity.Sequence = this.ModelsList[findIndex + 1].Entity.Sequence;
            this.ModelsList[findIndex + 1].Entity.Sequence = tempSequence;
            this.ModelsList.Move(findIndex, findIndex + 1);
            this.ReloadCommands();
        }

        /// <summary>
        /// Leaves out LoadChildrenCommand, whose state depends on loaded children, not on the
        /// selection.
        /// </summary>
        public void ReloadCommands()
        {
            this.MoveUpCommand.RaiseCanExecuteChanged();
            this.MoveDownCommand.RaiseCanExecuteChanged();
            this.MoveToLevelCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// A null target stands for the root level. Because a root adjustment's father is already
        /// null, the first check makes the move to root unavailable for it, so only child
        /// adjustments can be moved to the root.
        /// </summary>
        private bool CanMoveToLevel(MachineAdjustmentModel machineAdjustmentModel)
        {
            return this.SelectedModel != null &&
                   //Cuando es el mismo padre no se puede
                   this.SelectedModel.Entity.FatherMachineAdjustment != machineAdjustmentModel?.Entity
                   //Se valida que no sea un descendiente ó el mismo elemento
                   && (machineAdjustmentModel == null || !machineAdjustmentModel.AncestorAdjustments.Contains(this.SelectedModel.Entity) && machineAdjustmentModel.Entity != this.SelectedModel.Entity)
                   //Valida que no le pongan al mismo como su propio padre
                   && machineAdjustmentModel?.Entity?.FatherMachineAdjustment != this.SelectedModel.Entity;
        }

        /// <summary>
        /// Precondition: SelectedModel is set. The adjustment is detached from its current parent,
        /// closing the gap in the sequence, then attached at the end of the new parent's children
        /// or of the root list.
        /// </summary>
        private void MoveToLevel(MachineAdjustmentModel machineAdjustmentModel)
        {
            if (this.SelectedModel.Entity.FatherMachineAdjustment == machineAdjustmentModel?.Entity)
            {
                return;
            }

            // Removing from the old parent's children and shifting later non-deleted siblings down
            // by one keeps their sequence free of gaps: with siblings 1, 2, 3, moving out the one
            // at 2 turns 3 into 2.
            if (this.SelectedModel.Entity.FatherMachineAdjustment != null)
            {
                this.SelectedModel.Entity.FatherMachineAdjustment.ChildrenMachineAdjustments.Remove(
                    this.SelectedModel.Entity);
                foreach (var child in this.SelectedModel.Entity.FatherMachineAdjustment.ChildrenMachineAdjustments
                    .Where(x => !x.IsDeleted && x.Sequence > this.SelectedModel.Entity.Sequence))
                {
                    child.Sequence -= 1;
                }

                this.SelectedModel.Entity.FatherMachineAdjustment = null;
                
                this.SelectedModel.Entity.FatherMachineAdjustmentId = null;
            }

            this.SelectedModel.Entity.FatherMachineAdjustment = machineAdjustmentModel?.Entity;
            this.SelectedModel.Entity.FatherMachineAdjustmentId = machineAdjustmentModel?.Entity?.Id;
            if (this.SelectedModel.Entity.FatherMachineAdjustment != null)
            {
                // The new Sequence is taken before the entity is added, so it does not count
                // itself: a parent whose non-deleted children have sequences 1 and 4 gives 5, and
                // a parent with none gives 0 + 1 = 1.
                this.SelectedModel.Entity.Sequence = machineAdjustmentModel.Entity.ChildrenMachineAdjustments.Where(x => !x.IsDeleted).Select(x => x.Sequence)
                                                         .DefaultIfEmpty(0).Max() + 1;
                machineAdjustmentModel.Entity.ChildrenMachineAdjustments.Add(this.SelectedModel.Entity);
            }
            else
            {
                // For a move to the root, the maximum is read from the current ModelsList, which
                // cannot yet contain this adjustment because only child adjustments can reach this
                // branch.
                this.SelectedModel.Entity.Sequence = this.ModelsList.Select(x => x.Entity.Sequence).DefaultIfEmpty(0).Max() + 1;
                this.SelectedModel.Entity.FatherMachineAdjustmentId = null;
            }
            // Rebuilding the list shows the adjustment at its new level. OpenTreeView receives the
            // target parent entity, null for the root, and restores the selection through the
            // callback.
            this.ModelsList = null;
            MachineAdjustmentAddViewModel.OpenTreeView(this.ModelsList,machineAdjustmentModel?.Entity,model => { this.SelectedModel = model; });
            this.ReloadCommands();

        }

        public override MachineAdjustmentModel ModelBuilder(MachineAdjustment entity)
        {
            return new MachineAdjustmentModel(entity); ;
        }
    }
}
