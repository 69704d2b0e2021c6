/*
 * Backs the dialog that edits or deletes one existing customer minimum margin from a list view
 * model. Its combo of margin-type estimate-structure details is read once through a short-lived
 * context of its own. SaveAsync copies no fields: it only makes sure the entity is in the shared
 * father collection and raises "ModelsList". Delete removes the entity from that collection and,
 * when the list's shared DbContext tracks it, marks it for removal there, so the row is deleted
 * only when that context is later saved.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class CustomerMinimumMarginEditViewModel : BaseEditViewModel<CustomerMinimumMarginModel, Database.CustomerMinimumMargin>
    {

        #region Attributes

        private Dictionary<int, string> _estimateStructureDetailsComboItems;

        #endregion Attributes

        #region Properties

        public Dictionary<int, string> EstimateStructureDetailsComboItems
        {
            get
            {
                // Queried on first read only; the using block disposes this separate context as
                // soon as the dictionary is built.
                if (this._estimateStructureDetailsComboItems == null)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The margin type id is taken from application settings rather than fixed
                        // in code.
                        int marginType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.EstimateStructureDetailTypes:Margin");
                        // Skips details that are deleted or whose EstimateStructure is deleted;
                        // each remaining detail's Id maps to its Description.
                        this._estimateStructureDetailsComboItems = dbContext.EstimateStructureDetails.Include("EstimateStructure").Where(x => !x.IsDeleted && !x.EstimateStructure.IsDeleted && x.TypeId == marginType).ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return this._estimateStructureDetailsComboItems;
            }
        }

        #endregion Properties

        #region Constructors

        //EditItemWindow
        public CustomerMinimumMarginEditViewModel(BaseInnerEditableListViewModel<CustomerMinimumMarginModel, Database.CustomerMinimumMargin> innerEditableListViewModel, CustomerMinimumMarginModel model) : base(innerEditableListViewModel, model)
        {

        }
        #endregion Constructors

        #region Methods

        #region Implemented Methods

        public override async System.Threading.Tasks.Task<bool> SaveAsync()
        {
            // Re-adds the entity if it has left the shared collection, and the Contains check
            // stops a duplicate.
            if (!this.SourceInnerEditableListViewModel.FatherCollection.Contains(this.Model.Entity))
            {
                this.SourceInnerEditableListViewModel.FatherCollection.Add(this.Model.Entity);
            }

            // Tells the list view model to rebuild its displayed models from the father
            // collection.
            this.SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");

            return true;
        }

        public override void Delete()
        {
            // ObservableCollection.Remove returns false rather than throwing when the entity is
            // absent.
            this.SourceInnerEditableListViewModel.FatherCollection.Remove(this.Model.Entity);

            // Detached means the context does not track the entity, as with one added but never
            // saved; EF's DbSet.Remove throws for such an entity, so only tracked ones are marked
            // Deleted.
            if (this.SourceInnerEditableListViewModel.DbContext.Entry(this.Model.Entity).State != System.Data.Entity.EntityState.Detached)
            {
                this.SourceInnerEditableListViewModel.DbContext.CustomerMinimumMargins.Remove(this.Model.Entity);
            }

            // Raised after both removals so the list stops showing the deleted margin.
            this.SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
        }

        #region IDisposable Support

        private bool disposedValue = false;

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                // The cached combo items are cleared only on explicit disposal; a later read would
                // query again.
                if (disposing)
                {
                    if (this._estimateStructureDetailsComboItems != null)
                    {
                        this._estimateStructureDetailsComboItems = null;
                    }
                }

                this.disposedValue = true;
            }
        }

        #endregion IDisposable Support

        #endregion Implemented Methods

        #endregion Methods
    }
}
