/*
 * Confirms deletion of one product group. The base Delete runs first, and this override then
 * re-runs Filter on the list that opened the dialog, so the list is filtered again after the
 * deletion.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;

namespace ERP.Core.ViewModels
{
    public class ProductGroupDeleteViewModel : BaseDeleteViewModel<ProductGroupModel, ERP.Database.ProductGroup>
    {
        #region Constructors

        public ProductGroupDeleteViewModel(IEditableListViewModel<ProductGroupModel, ERP.Database.ProductGroup> editableListViewModel, ProductGroupModel model) : base(editableListViewModel, model)
        {
        }

        #endregion
        #region Public methods

        public override void Delete()
        {
            base.Delete();

            SourceEditableListViewModel.Filter();
        }

        #endregion
    }
}
