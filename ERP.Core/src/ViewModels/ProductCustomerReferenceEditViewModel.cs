using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using System.Threading.Tasks;
using System.Windows.Controls;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// ViewModel para a edição de clientes em produtos.
    /// </summary>
    public class ProductCustomerReferenceEditViewModel : BaseEditViewModel<ProductCustomerReferenceModel, ProductCustomerReference>
    {
        /// <summary>
        /// A lista de pesquisa de clientes
        /// </summary>
        private CustomersSearchListViewModel _customersSearchListViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProductCustomerReferenceEditViewModel"/> class.
        /// </summary>
        /// <param name="innerEditableListViewModel">The inner editable list view model.</param>
        /// <param name="model">The model.</param>
        public ProductCustomerReferenceEditViewModel(BaseInnerEditableListViewModel<ProductCustomerReferenceModel, ProductCustomerReference> innerEditableListViewModel, ProductCustomerReferenceModel model) : base(innerEditableListViewModel, model, null)
        {
            // initialize it
            this.InitializeViewModel();
        }

        /// <summary>
        /// Getter para o súper modelo de CustomersSearchListViewModel
        /// </summary>
        /// <value>
        /// O(s) cliente(s) CustomersSearchListViewModel.
        /// </value>
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (this._customersSearchListViewModel == null)
                {
                    // Created on first access with the current customer id, so the existing
                    // customer starts out selected.
                    this._customersSearchListViewModel = new CustomersSearchListViewModel(this.Model.Entity.CustomerId, this.Window);
                }

                return this._customersSearchListViewModel;
            }

            set => this._customersSearchListViewModel = value;
        }

        /// <summary>
        /// The function that handles the save action
        /// </summary>
        /// <returns>Returns true on successful save</returns>
        public override async Task<bool> SaveAsync()
        {
            // Notify the collection has changed
            this.SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");

            // The entity is already in the parent collection, so saving only refreshes the list;
            // persistence is left to the parent's save.
            return await Task.FromResult(true);
        }

        /// <summary>
        /// The function that handles the cancel action
        /// </summary>
        public override async Task CancelAsync()
        {
            // Rollback changes
            try
            {
                // Reloading a new, never-saved entity throws, so any exception is swallowed and
                // cancelling never fails.
                await App.DatabaseContext.Entry(this.Model.Entity).ReloadAsync();
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Remove the item from the collection and from the Context as well
        /// </summary>
        public override void Delete()
        {
            // Removing from the parent collection first also covers references that were never
            // saved.
            this.SourceInnerEditableListViewModel.FatherCollection.Remove(this.Model.Entity);

            // If it's not attached to the context, removing from collection is enough
            // Otherwise, it needs to be flagged for deletion
            if (this.SourceInnerEditableListViewModel.DbContext.Entry(this.Model.Entity).State != System.Data.Entity.EntityState.Detached)
                this.SourceInnerEditableListViewModel.DbContext.Set<ProductCustomerReference>().Remove(this.Model.Entity);

            this.SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
        }
    }
}
