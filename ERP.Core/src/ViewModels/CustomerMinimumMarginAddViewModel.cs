/*
 * Backs the dialog that adds one customer minimum margin to a list owned by a list view model. It
 * offers a choice of estimate-structure details loaded from the database the first time the combo
 * items are read. SaveAsync puts the new entity into the list's shared father collection and
 * raises "ModelsList" on the list view model. The combo data lives only in this view model and is
 * dropped on dispose.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class CustomerMinimumMarginAddViewModel : BaseAddViewModel<CustomerMinimumMarginModel, Database.CustomerMinimumMargin>
    {

        #region Attributes

        private Dictionary<int, string> _estimateStructureDetailsComboItems;

        #endregion Attributes

        #region Properties

        public Dictionary<int, string> EstimateStructureDetailsComboItems
        {
            get
            {
                // The lookup runs once, through its own context that the using block disposes, and
                // not through the list's shared DbContext.
                if (this._estimateStructureDetailsComboItems == null)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The detail type id counted as a margin comes from application settings,
                        // so the combo follows that setting.
                        int marginType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.EstimateStructureDetailTypes:Margin");
                        // A detail is offered only when neither it nor its EstimateStructure is
                        // marked deleted; the dictionary maps each detail's Id to its Description
                        // for the combo.
                        this._estimateStructureDetailsComboItems = dbContext.EstimateStructureDetails.Include("EstimateStructure").Where(x => !x.IsDeleted && !x.EstimateStructure.IsDeleted && x.TypeId == marginType).ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return this._estimateStructureDetailsComboItems;
            }
        }

        #endregion Properties

        #region Constructors

        //AddItemWindow
        public CustomerMinimumMarginAddViewModel(BaseInnerEditableListViewModel<CustomerMinimumMarginModel, Database.CustomerMinimumMargin> innerEditableListViewModel, CustomerMinimumMarginModel entityModel) : base(innerEditableListViewModel, entityModel)
        {
        }
        #endregion Constructors

        #region Methods

        #region Implemented Methods

        public override async System.Threading.Tasks.Task CancelAsync()
        {
            // Dispatcher.Invoke runs CloseDialog synchronously on the WPF UI thread, which owns
            // the dialog's window objects.
            System.Windows.Application.Current.Dispatcher.Invoke(delegate {
                this.CloseDialog();
            });

        }

        public override async System.Threading.Tasks.Task<bool> SaveAsync()
        {
            // The Contains check keeps a second save from adding the same entity twice.
            if (!this.SourceInnerEditableListViewModel.FatherCollection.Contains(this.Model.Entity))
            {
                this.SourceInnerEditableListViewModel.FatherCollection.Add(this.Model.Entity);
            }

            this.SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");

            return true;
        }

        #region IDisposable Support

        private bool disposedValue = false;

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                // Only an explicit dispose drops the cached combo items; reading the property
                // after that runs the query again.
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
