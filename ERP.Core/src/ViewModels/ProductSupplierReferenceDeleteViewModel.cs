using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// ViewModel para eliminar os fornecedores de produtos para os quais a validação passou e resultou válida.
    /// </summary>
    public class ProductSupplierReferenceDeleteViewModel : BaseDeleteViewModel<ProductSupplierReferenceModel, ProductSupplierReference>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProductSupplierReferenceDeleteViewModel"/> class.
        /// </summary>
        /// <param name="editableListViewModel">The editable list view model.</param>
        /// <param name="model">The model.</param>
        public ProductSupplierReferenceDeleteViewModel(BaseEditableListViewModel<ProductSupplierReferenceModel, ProductSupplierReference> editableListViewModel, ProductSupplierReferenceModel model) : base(editableListViewModel, model)
        {
        }
    }
}
