using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// ViewModel para eliminar os clientes de produtos para os quais a validação passou e resultou válida.
    /// </summary>
    public class ProductCustomerReferenceDeleteViewModel : BaseDeleteViewModel<ProductCustomerReferenceModel, ProductCustomerReference>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProductCustomerReferenceDeleteViewModel"/> class.
        /// </summary>
        /// <param name="editableListViewModel">The editable list view model.</param>
        /// <param name="model">The model.</param>
        public ProductCustomerReferenceDeleteViewModel(IEditableListViewModel<ProductCustomerReferenceModel, ProductCustomerReference> editableListViewModel, ProductCustomerReferenceModel model) : base(editableListViewModel, model)
        {
        }
    }
}
