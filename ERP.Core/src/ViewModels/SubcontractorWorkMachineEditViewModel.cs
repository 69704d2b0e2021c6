/*
 * Edits a machine row of a subcontractor work in place. Changes go straight onto the entity, so
 * saving only refreshes the inner list, while cancelling reloads the entity's values from the
 * database through App.DatabaseContext. Delete takes the entity out of the parent's collection
 * and, when the inner list's context tracks it, also removes it from that context's machines set.
 * Only the inner-list constructor calls InitializeViewModel.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace ERP.Core.ViewModels
{
    public class SubcontractorWorkMachineEditViewModel : BaseEditViewModel<SubcontractorWorkMachineModel, SubcontractorWorkMachine>
    {
        #region Properties
        private Dictionary<int, string> _machineComboItems;
        public Dictionary<int, string> MachineComboItems
        {
            get
            {
                if (_machineComboItems == null)
                {
                    using (MachineModel machineModel = new MachineModel())
                    {
                        // Same list as the add view: non-deleted machines as "Code - Description",
                        // loaded once per view model.
                        _machineComboItems = machineModel.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _machineComboItems;
            }
        }
        #endregion

        #region Constructors
        public SubcontractorWorkMachineEditViewModel(Interfaces.ViewModels.Lists.IEditableListViewModel<SubcontractorWorkMachineModel, SubcontractorWorkMachine> editableListViewModel, SubcontractorWorkMachineModel model) : base(editableListViewModel, model)
        {

        }

        public SubcontractorWorkMachineEditViewModel(BaseInnerEditableListViewModel<SubcontractorWorkMachineModel, SubcontractorWorkMachine> innerEditableListViewModel, SubcontractorWorkMachineModel model) : base(innerEditableListViewModel, model)
        {
            InitializeViewModel();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Edits are already on the entity, so saving only tells the inner list to redraw.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
            return true;
        }

        public override async Task CancelAsync()
        {
            // ReloadAsync overwrites the entity's current values with those stored in the
            // database, discarding the unsaved edits.
            await App.DatabaseContext.Entry(Model.Entity).ReloadAsync();
        }

        public override void Delete()
        {
            SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);
            // A Detached entity is not tracked by the inner list's context, and DbSet.Remove
            // throws for such an entity, so in that case it is only dropped from the collection.
            if (SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).State != System.Data.Entity.EntityState.Detached)
            {
                // For a tracked entity, this marks it for deletion on the context's next save, or
                // simply detaches it if it was still in the Added state.
                SourceInnerEditableListViewModel.DbContext.SubcontractorWorkMachines.Remove(Model.Entity);
            }
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
        }
        #endregion
    }
}
