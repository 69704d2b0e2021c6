using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using System.Threading.Tasks;
using System.Windows.Controls;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// ViewModel para a edição de fornecedores em produtos.
    /// </summary>
    public class ProductSupplierReferenceEditViewModel : BaseEditViewModel<ProductSupplierReferenceModel, ProductSupplierReference>
    {
        /// <summary>
        /// A lista de pesquisa de fornecedores
        /// </summary>
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProductSupplierReferenceEditViewModel"/> class.
        /// </summary>
        /// <param name="innerEditableListViewModel">The inner editable list view model.</param>
        /// <param name="model">The model.</param>
        public ProductSupplierReferenceEditViewModel(BaseInnerEditableListViewModel<ProductSupplierReferenceModel, ProductSupplierReference> innerEditableListViewModel, ProductSupplierReferenceModel model) : base(innerEditableListViewModel, model, null)
        {
            // initialize it
            this.InitializeViewModel();
        }

        /// <summary>
        /// Getter para o súper modelo de SuppliersSearchListViewModel
        /// </summary>
        /// <value>
        /// O(s) fornecedor(es) SuppliersSearchListViewModel.
        /// </value>
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (this._suppliersSearchListViewModel == null)
                {
                    // Created on first access with the current supplier id, so the existing
                    // supplier starts out selected.
                    this._suppliersSearchListViewModel = new SuppliersSearchListViewModel(this.Model.Entity.SupplierId, this.Window);
                }

                return this._suppliersSearchListViewModel;
            }

            set => this._suppliersSearchListViewModel = value;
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
                this.SourceInnerEditableListViewModel.DbContext.Set<ProductSupplierReference>().Remove(this.Model.Entity);

            this.SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
        }
    }
}
