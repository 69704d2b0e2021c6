/*
 * Dialog view model for editing one bags machine height held in a parent inner editable list.
 * Saving only makes sure the entity is in the father collection and signals a ModelsList change.
 * Cancelling closes the dialog and reloads the entity from the database to drop unsaved edits.
 * Deleting removes the entity from the collection, then either marks it for database removal or
 * detaches it if it was never stored.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class BagsMachineHeightEditViewModel : BaseEditViewModel<BagsMachineHeightModel, BagsMachineHeight>
    {
        public BagsMachineHeightEditViewModel(BagsMachineHeightsInnerEditableListViewModel editableListViewModel,
            int bagsMachineHeightId) : base(editableListViewModel, bagsMachineHeightId)
        {
            // Builds the model by id with this view model's DbContext before initialising.
            Model = new BagsMachineHeightModel(bagsMachineHeightId, DbContext);
            InitializeViewModel();
        }

        /// <summary>
        /// Takes the caller's context so edits, reloads and removals act on the same tracked entity
        /// that the list holds.
        /// </summary>
        public BagsMachineHeightEditViewModel(BagsMachineHeightsInnerEditableListViewModel editableListViewModel, BagsMachineHeightModel model, ErpDatabaseContainer dbContext)
            : base(editableListViewModel, model, dbContext)
        {
            InitializeViewModel();
        }

        public async override Task<bool> SaveAsync()
        {
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            }

            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");

            return true;
        }

        public async override Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                CloseDialog();
            }));

            var entry = DbContext.Entry(Model.Entity);
            // Added and Detached entries are skipped because neither has a stored row to reload
            // from. For Unchanged or Modified entries, Reload discards the in-memory edits.
            if (entry.State != System.Data.Entity.EntityState.Added && entry.State != System.Data.Entity.EntityState.Detached) entry.Reload();
        }

        public override void Delete()
        {
            SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);

            // A stored entity is marked for removal in the list's context and is deleted when that
            // context is saved. A new entity is only detached, so it is never inserted.
            if (!Model.Entity.IsNew)
            {
                SourceInnerEditableListViewModel.DbContext.Set<BagsMachineHeight>().Remove(Model.Entity);
            }
            else
            {
                SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).State = System.Data.Entity.EntityState.Detached;
            }
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
        }

    }
}
