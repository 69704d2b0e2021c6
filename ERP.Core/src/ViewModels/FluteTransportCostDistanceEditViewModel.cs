/*
 * Edits one flute transport cost distance row held by a parent inner list. Saving and deleting
 * change only the parent's in-memory collection and the tracked state in that list's context;
 * nothing in these methods writes to the database.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using System;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class FluteTransportCostDistanceEditViewModel : BaseEditViewModel<FluteTransportCostDistanceModel, FluteTransportCostDistance>
    {
        public FluteTransportCostDistanceEditViewModel(BaseInnerEditableListViewModel<FluteTransportCostDistanceModel, FluteTransportCostDistance> editableListViewModel, FluteTransportCostDistanceModel model) : base(editableListViewModel, model, null)
        {
            this.Model = model;
            this.InitializeViewModel();
        }

        /// <summary>
        /// The Contains check keeps a row that is saved again from being added twice to the parent
        /// collection. The method always reports success, and the ModelsList notification lets the
        /// list refresh even when only fields of an existing entity changed.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            if (!this.SourceInnerEditableListViewModel.FatherCollection.Contains(this.Model.Entity))
            {
                this.SourceInnerEditableListViewModel.FatherCollection.Add(this.Model.Entity);
            }
            this.SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");

            return true;
        }

        public override void Delete()
        {
            this.SourceInnerEditableListViewModel.FatherCollection.Remove(this.Model.Entity);
            // Remove detaches a row still in the Added state, so an unsaved row is not inserted
            // on save; a stored row is marked for deletion.
            if (this.SourceInnerEditableListViewModel.DbContext.Entry(this.Model.Entity).State != System.Data.Entity.EntityState.Detached)
            {
                this.SourceInnerEditableListViewModel.DbContext.FluteTransportCostDistances.Remove(this.Model.Entity);
            }
            // The list is told to refresh whether the row was stored or only added in memory.
            this.SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
        }
    }
}
