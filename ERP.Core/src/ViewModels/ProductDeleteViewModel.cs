/*
 * Product-specific delete view model: deletion runs through the generic base class, then the
 * source editable list is filtered again.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Security.Cryptography;

namespace ERP.Core.ViewModels
{
    public class ProductDeleteViewModel : BaseDeleteViewModel<ProductModel, Product>
    {
        public ProductDeleteViewModel(IEditableListViewModel<ProductModel, Product> editableListViewModel,
            ProductModel model) : base(editableListViewModel, model) { }

        public override void Delete() 
        {
            base.Delete();

            // Filtering runs only after base.Delete returns, so it works on the list as it stands
            // after the deletion.
            SourceEditableListViewModel.Filter();
        }
    }
}
