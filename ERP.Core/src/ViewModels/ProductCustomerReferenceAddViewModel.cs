using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using System.Threading.Tasks;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// ViewModel para a adição de clientes em produtos.
    /// </summary>
    public class ProductCustomerReferenceAddViewModel : BaseAddViewModel<ProductCustomerReferenceModel, ProductCustomerReference>
    {
        /// <summary>
        /// A lista de pesquisa de clientes
        /// </summary>
        private CustomersSearchListViewModel _customersSearchListViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProductCustomerReferenceAddViewModel"/> class.
        /// </summary>
        /// <param name="innerEditableListViewModel">The inner editable list view model.</param>
        /// <param name="entityModel">The entity model.</param>
        public ProductCustomerReferenceAddViewModel(BaseInnerEditableListViewModel<ProductCustomerReferenceModel, ProductCustomerReference> innerEditableListViewModel, ProductCustomerReferenceModel entityModel) : base(innerEditableListViewModel, entityModel)
        {
        }

        /// <summary>
        /// Public Getter for the Search List of Customers
        /// </summary>
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (this._customersSearchListViewModel == null)
                {
                    // Created on first access without a preselected customer, since a new
                    // reference has none yet.
                    this._customersSearchListViewModel = new CustomersSearchListViewModel(this.Window);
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
