/*
 * Confirmation view model for deleting a product status: the base class deletes, then the
 * originating list is re-filtered.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class ProductStatusDeleteViewModel : BaseDeleteViewModel<ProductStatusModel, ProductStatus>
    {  
        public ProductStatusDeleteViewModel(IEditableListViewModel<ProductStatusModel, ProductStatus> editableListViewModel, ProductStatusModel model) 
            : base(editableListViewModel, model)
        {
        }      

        public override void Delete()
        {
            base.Delete();
            // Called after base.Delete, so the refresh follows the deletion.
            SourceEditableListViewModel.Filter();
        }
    }
}
