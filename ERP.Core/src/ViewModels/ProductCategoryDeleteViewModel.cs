/*
 * Confirms deletion of one product category, runs the base delete, then re-filters the list that
 * opened the dialog.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class ProductCategoryDeleteViewModel : BaseDeleteViewModel<ProductCategoryModel, ProductCategory>
    {
        #region Public Constructors

        public ProductCategoryDeleteViewModel(IEditableListViewModel<ProductCategoryModel, ProductCategory> editableListViewModel, ProductCategoryModel model) : base(editableListViewModel, model)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// Filter must follow base.Delete so the refreshed list no longer shows the deleted
        /// category.
        /// </summary>
        public override void Delete()
        {
            base.Delete();

            SourceEditableListViewModel.Filter();
        }

        #endregion Public Methods
    }
}
