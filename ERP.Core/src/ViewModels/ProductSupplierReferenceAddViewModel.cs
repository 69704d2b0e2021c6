using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using System.Threading.Tasks;

using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// ViewModel para a adição de fornecedores em produtos.
    /// </summary>
    public class ProductSupplierReferenceAddViewModel : BaseAddViewModel<ProductSupplierReferenceModel, ProductSupplierReference>
    {
        /// <summary>
        /// A lista de pesquisa de fornecedores
        /// </summary>
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProductSupplierReferenceAddViewModel"/> class.
        /// </summary>
        /// <param name="innerEditableListViewModel">The inner editable list view model.</param>
        /// <param name="entityModel">The entity model.</param>
        public ProductSupplierReferenceAddViewModel(BaseInnerEditableListViewModel<ProductSupplierReferenceModel, ProductSupplierReference> innerEditableListViewModel, ProductSupplierReferenceModel entityModel) : base(innerEditableListViewModel, entityModel)
        {
        }

        /// <summary>
        /// Public Getter for the Search List of Suppliers
        /// </summary>
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (this._suppliersSearchListViewModel == null)
                {
                    // Created on first access without a preselected supplier, since a new
                    // reference has none yet.
                    this._suppliersSearchListViewModel = new SuppliersSearchListViewModel(this.Window);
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
            // Check if it's contained
            if (!this.SourceInnerEditableListViewModel.FatherCollection.Contains(this.Model.Entity))
            {
                // The Contains check keeps a second save of the same dialog from adding the entity
                // twice. Nothing is written to the database here; the parent's own save persists
                // the collection.
                this.SourceInnerEditableListViewModel.FatherCollection.Add(this.Model.Entity);
            }

            // The inner list does not observe the parent collection, so it is told explicitly to
            // rebuild its rows.
            this.SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");

            return await Task.FromResult(true);
        }
    }
}
