/*
 * Edits a new machine adjustment inside a dialog. It offers three localized id-to-caption maps for
 * its combo boxes. On save, it adds the entity to the owning inner list and numbers it after its
 * non-deleted siblings. It then resets that list's ModelsList and expands the tree down to the new
 * entity. The static OpenTreeView and _checkAndOpen pair walk the model tree depth first and set
 * IsExpanded along the path to a target entity. They also hand back the model that wraps that
 * entity.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.ToolsMachines;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class MachineAdjustmentAddViewModel : BaseAddViewModel<MachineAdjustmentModel, MachineAdjustment>
    {

        #region Attributes

        /// <summary>
        /// Cached caption maps for the combo boxes. Each is null until its property is first read
        /// and is then built once.
        /// </summary>
        private Dictionary<int, string> _adjustmentConditionsComboItems;
        private Dictionary<int, string> _adjustmentRelationsComboItems;
        private Dictionary<int, string> _adjustmentValueTypesComboItems;

        #endregion

        #region Properties
        public Dictionary<int, string> AdjustmentConditionsComboItems
        {
            get
            {
                // Reads the non-deleted items of the combo box whose description is
                // MachineAdjustmentsConditions. It includes the ComboBox navigation, which the
                // filter uses. The caption comes from GetByKey with the item's resource key and
                // its Name. ToDictionary throws if two items share an Id.
                if (_adjustmentConditionsComboItems == null)
                {
                    using (var model = new ComboBoxItemModel())
                    {
                        var comboItems = model.GetEntities(x => x.IsDeleted == false && x.ComboBox.Description == "MachineAdjustmentsConditions",
                                  new List<string>() { "ComboBox" });

                        _adjustmentConditionsComboItems = comboItems.Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey, x.Name) }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _adjustmentConditionsComboItems;
            }
        }

        public Dictionary<int, string> AdjustmentRelationsComboItems
        {
            get
            {
                // Same loading pattern as the conditions map, for the MachineAdjustmentsRelations
                // combo box.
                if (_adjustmentRelationsComboItems == null)
                {
                    using (var model = new ComboBoxItemModel())
                    {
                        var comboItems = model.GetEntities(x => x.IsDeleted == false && x.ComboBox.Description == "MachineAdjustmentsRelations",
                                  new List<string>() { "ComboBox" });

                        _adjustmentRelationsComboItems = comboItems.Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey, x.Name) }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _adjustmentRelationsComboItems;
            }
        }

        public Dictionary<int, string> AdjustmentValueTypesComboItems
        {
            get
            {
                // Same loading pattern as the conditions map, for the MachineAdjustmentsValueTypes
                // combo box.
                if (_adjustmentValueTypesComboItems == null)
                {
                    using (var model = new ComboBoxItemModel())
                    {
                        var comboItems = model.GetEntities(x => x.IsDeleted == false && x.ComboBox.Description == "MachineAdjustmentsValueTypes",
                                  new List<string>() { "ComboBox" });

                        _adjustmentValueTypesComboItems = comboItems.Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey, x.Name) }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _adjustmentValueTypesComboItems;
            }
        }

        #endregion

        public MachineAdjustmentAddViewModel(IEditableListViewModel<MachineAdjustmentModel, MachineAdjustment> editableListViewModel, MachineAdjustmentModel entityModel) : base(editableListViewModel, entityModel)
        {

        }

        public MachineAdjustmentAddViewModel(BaseInnerEditableListViewModel<MachineAdjustmentModel, MachineAdjustment> innerEditableListViewModel, MachineAdjustmentModel entityModel) : base(innerEditableListViewModel, entityModel)
        {

        }

        /// <summary>
        /// There is no await, so this runs synchronously and returns a completed task.
        /// Dispatcher.Invoke runs CloseDialog on the UI thread and waits for it to finish.
        /// </summary>
        public async override Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                this.CloseDialog();
            });
        }

        public async override Task<bool> SaveAsync()
        {
            #region
            // The Contains check stops a second save of the same entity from adding it to
            // FatherCollection twice.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            if (this.Model.Entity.FatherMachineAdjustment != null)
            {
                this.Model.Entity.FatherMachineAdjustment.ChildrenMachineAdjustments.Add(this.Model.Entity);
                // The entity is already in the children here, so its own current Sequence also
                // takes part in the Max. For example, non-deleted siblings numbered 1, 2 and 5
                // give 6. No siblings gives DefaultIfEmpty(0) + 1 = 1.
                this.Model.Entity.Sequence = this.Model.Entity.FatherMachineAdjustment.ChildrenMachineAdjustments.Where(x => x.IsDeleted == false).Select(x => x.Sequence).DefaultIfEmpty(0).Max() + 1;
            }
            else
            {
                // Root siblings are those with both a null parent navigation and a null parent id.
                // This means both loaded roots and new roots count when taking the Max.
                this.Model.Entity.Sequence = SourceInnerEditableListViewModel.FatherCollection.Where(x => x.IsDeleted == false
                && x.FatherMachineAdjustment == null && x.FatherMachineAdjustmentId == null).Select(x => x.Sequence).DefaultIfEmpty(0).Max() + 1;
            }

            (this.SourceInnerEditableListViewModel as MachineAdjustmentsInnerEditableListViewModel).ModelsList = null;
            // ModelsList is read again after being set to null just above. Its tree is expanded
            // down to the saved entity, and no selection callback is passed.
            MachineAdjustmentAddViewModel.OpenTreeView((this.SourceInnerEditableListViewModel as MachineAdjustmentsInnerEditableListViewModel).ModelsList, this.Model.Entity);
            #endregion
            // Always reports success, because nothing is checked before this point.
            return true;

        }

        /// <summary>
        /// Visits the root models in order and sets each one's IsExpanded to whether the target
        /// lies somewhere below it. It stops at the first root that expands, so later roots are
        /// left untouched. A target that is itself a root is never matched, because only children
        /// are compared.
        /// </summary>
        public static void OpenTreeView(ObservableCollection<MachineAdjustmentModel> machineAdjustmentModels, MachineAdjustment machineAdjustment,
            Action<MachineAdjustmentModel> setSelectedModel = null)
        {
            foreach (var machineAdjustmentModel in machineAdjustmentModels)
            {
                machineAdjustmentModel.IsExpanded = _checkAndOpen(machineAdjustmentModel, machineAdjustment, out var selectedModel);
                if (selectedModel != null && setSelectedModel != null)
                    setSelectedModel(selectedModel);

                if (machineAdjustmentModel.IsExpanded == true)
                    return;
            }
        }

        /// <summary>
        /// Depth-first search that compares entities by reference and returns true when the target
        /// is a descendant. For example, with A → B → C where C is the target: C is collapsed and
        /// returned as selectedModel, B is expanded, and the caller expands A. Children searched
        /// without success are collapsed along the way.
        /// </summary>
        private static bool _checkAndOpen(MachineAdjustmentModel machineAdjustmentModel, MachineAdjustment machineAdjustment, out MachineAdjustmentModel selectedModel)
        {
            selectedModel = null;
            foreach (var childModel in machineAdjustmentModel.ChildrenMachineAdjustments)
            {
                if (childModel.Entity == machineAdjustment)
                {
                    selectedModel = childModel;
                    childModel.IsExpanded = false;
                    return true;
                }
                else
                {
                    // Each recursive call overwrites selectedModel. It therefore stays non-null
                    // only when this call returns true.
                    childModel.IsExpanded = _checkAndOpen(childModel, machineAdjustment, out selectedModel);
                    if (childModel.IsExpanded == true)
                        return true;
                }
            }
            return false;
        }
    }
}
