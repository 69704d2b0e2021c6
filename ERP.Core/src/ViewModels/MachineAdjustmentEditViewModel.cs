/*
 * Backs the dialog that edits one machine adjustment inside a tree of adjustments. Three lookup
 * dictionaries for the combo boxes are read from the database on first access and then kept.
 * Saving puts the entity into the inner list's shared FatherCollection, clears that list's
 * ModelsList so it is rebuilt, and reopens the tree down to the entity. Deleting removes the
 * entity and all its descendants depth-first, then reopens the tree at the former parent. Save and
 * Delete rely on the source inner list being a MachineAdjustmentsInnerEditableListViewModel.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.ToolsMachines;
using ERP.Database;
using LinqKit;
using MaterialDesignThemes.Wpf;

namespace ERP.Core.ViewModels
{
    public class MachineAdjustmentEditViewModel : BaseEditViewModel<MachineAdjustmentModel, MachineAdjustment>
    {

        #region Attributes

        private Dictionary<int, string> _adjustmentConditionsComboItems;
        private Dictionary<int, string> _adjustmentRelationsComboItems;
        private Dictionary<int, string> _adjustmentValueTypesComboItems;

        #endregion

        #region Properties
        public Dictionary<int, string> AdjustmentConditionsComboItems
        {
            get
            {
                // Each of the three getters builds its dictionary once and reuses it. The keys are
                // combo item Ids, so ToDictionary throws if two items share an Id.
                if (_adjustmentConditionsComboItems == null)
                {
                    using (var model = new ComboBoxItemModel())
                    {
                        var comboItems = model.GetEntities(x => x.IsDeleted == false && x.ComboBox.Description == "MachineAdjustmentsConditions",
                                  new List<string>() { "ComboBox" });

                        // The label comes from the resource key, with Name as the fallback text.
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
                if (_adjustmentRelationsComboItems == null)
                {
                    using (var model = new ComboBoxItemModel())
                    {
                        // Same query as above, filtered to the relations combo box.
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
                if (_adjustmentValueTypesComboItems == null)
                {
                    using (var model = new ComboBoxItemModel())
                    {
                        // Same query as above, filtered to the value types combo box.
                        var comboItems = model.GetEntities(x => x.IsDeleted == false && x.ComboBox.Description == "MachineAdjustmentsValueTypes",
                                  new List<string>() { "ComboBox" });

                        _adjustmentValueTypesComboItems = comboItems.Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey, x.Name) }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _adjustmentValueTypesComboItems;
            }
        }

        #endregion

        /// <summary>
        /// Used when the dialog is opened from a top-level editable list.
        /// </summary>
        public MachineAdjustmentEditViewModel(IEditableListViewModel<MachineAdjustmentModel, MachineAdjustment> editableListViewModel, MachineAdjustmentModel model) : base(editableListViewModel, model)
        {

        }
        
        /// <summary>
        /// Used when the dialog is opened from an inner list. Save and Delete read
        /// SourceInnerEditableListViewModel, which this path provides.
        /// </summary>
        public MachineAdjustmentEditViewModel(BaseInnerEditableListViewModel<MachineAdjustmentModel, MachineAdjustment> innerEditableListViewModel, MachineAdjustmentModel model) : base(innerEditableListViewModel, model)
        {

        }

        public override async Task<bool> SaveAsync()
        {
            // An edited entity not yet in the shared collection is added so later saves include
            // it.
            if (!this.SourceInnerEditableListViewModel.FatherCollection.Contains(this.Model.Entity))
                this.SourceInnerEditableListViewModel.FatherCollection.Add(this.Model.Entity);

            (this.SourceInnerEditableListViewModel as MachineAdjustmentsInnerEditableListViewModel).ModelsList = null;
            // Rebuilds the list and reopens the path to the edited entity so the tree keeps its
            // place.
            this.OpenTreeView((this.SourceInnerEditableListViewModel as MachineAdjustmentsInnerEditableListViewModel).ModelsList, this.Model.Entity);

            // Always reports success; nothing is written to the database here.
            return true;
        }
        /// <summary>
        /// Walks the roots in order and stops at the first one whose subtree holds the entity.
        /// Roots after it keep the IsExpanded value of the freshly built models.
        /// </summary>
        public void OpenTreeView(ObservableCollection<MachineAdjustmentModel> machineAdjustmentModels, MachineAdjustment machineAdjustment)
        {
            foreach (var machineAdjustmentModel in machineAdjustmentModels)
            {
                // A root is marked expanded only when the entity is one of its descendants. A root
                // that is itself the target is never matched, so it stays collapsed.
                machineAdjustmentModel.IsExpanded = _checkAndOpen(machineAdjustmentModel, machineAdjustment);
                if (machineAdjustmentModel.IsExpanded == true)
                    return;
            }
        }

        /// <summary>
        /// Returns true when the entity is a descendant of this node. Every child it checks gets
        /// its IsExpanded set on the way, so siblings checked before the match end up collapsed.
        /// </summary>
        private bool _checkAndOpen(MachineAdjustmentModel machineAdjustmentModel, MachineAdjustment machineAdjustment)
        {
            foreach (var childModel in machineAdjustmentModel.ChildrenMachineAdjustments)
            {
                if (childModel.Entity == machineAdjustment)
                {
                    // The matched node stays collapsed; only its ancestors are opened. Example:
                    // for root A > B > C with target C, A and B are expanded and C is not.
                    childModel.IsExpanded = false;
                    return true;
                }
                else
                {
                    // Recursion sets each ancestor's flag as the search returns, so the path from
                    // the root down to the match opens.
                    childModel.IsExpanded = _checkAndOpen(childModel, machineAdjustment);
                    if (childModel.IsExpanded == true)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// No async work runs before the Invoke, so the dialog closes first.
        /// </summary>
        public async override Task CancelAsync()
        {
            // Invoke runs synchronously on the UI thread, so the dialog is closed before the
            // reload starts.
            Application.Current.Dispatcher.Invoke(() =>
            {
                this.CloseDialog();
            });
            // Reload throws away unsaved edits to this entity; it runs after the dialog closes so
            // the view is not showing the reverted values mid-edit.
            await this.DbContext.Entry(this.Model.Entity).ReloadAsync();
        }

        public override void Delete()
        {

            // Parent is captured before deletion, since detaching the entity can clear this
            // navigation.
            var fatherMachineAdjustment = this.Model.Entity.FatherMachineAdjustment;
            // Uses the inner list's context, so the removals are part of that list's next save.
            this.ChildDelete(this.Model, this.SourceInnerEditableListViewModel.DbContext);

            (this.SourceInnerEditableListViewModel as MachineAdjustmentsInnerEditableListViewModel).ModelsList = null;
            // A root has no parent to reopen, so for a root only the list is rebuilt.
            if (fatherMachineAdjustment != null)
            {
                // The former parent ends up collapsed and its ancestors expanded, so the parent
                // row is shown where its children were.
                this.OpenTreeView((this.SourceInnerEditableListViewModel as MachineAdjustmentsInnerEditableListViewModel).ModelsList, fatherMachineAdjustment);
            }
        }

        /// <summary>
        /// Depth-first: children go before their parent so no child is left pointing at a removed
        /// parent.
        /// </summary>
        private void ChildDelete(MachineAdjustmentModel m, ErpDatabaseContainer dbContext)
        {
            // The children collection is taken from the model, not the entity. The recursion
            // mirrors the model tree.
            var childrenModels = m.ChildrenMachineAdjustments;
            // Count is read on every pass; if removing a new child shrinks this collection, the
            // next index skips an item.
            for (int i = 0; i < childrenModels.Count; i++)
            {
                this.ChildDelete(childrenModels[i], dbContext);
            }

            // New entities were never saved, so they are detached and unlinked by hand; saved ones
            // are marked for deletion on the next SaveChanges.
            if (m.Entity.IsNew)
            {
                // Detaching stops the context from inserting this entity on a later SaveChanges.
                dbContext.Entry(m.Entity).State = System.Data.Entity.EntityState.Detached;
                // FatherCollection is shared with the inner list, so its next save and rebuild no
                // longer include this entity.
                this.SourceInnerEditableListViewModel.FatherCollection.Remove(m.Entity);

                if (m.Entity.FatherMachineAdjustment != null)
                    m.Entity.FatherMachineAdjustment.ChildrenMachineAdjustments.Remove(m.Entity);
            }
            else
            {
                // Remove only marks the entity for deletion. The row goes away when the owning
                // context is saved.
                dbContext.MachineAdjustments.Remove(m.Entity);
            }
        }
    }
}
