/*
 * Backs the form for adding a product category budget. A product category search list is created
 * lazily for the window. Saving passes the shared DbContext to the model's own Save and reports
 * success only when that call returns something non-null. No list is refreshed and no message is
 * queued. Dispose releases the search list only if it was ever created.
 */
using System.Threading.Tasks;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.ViewModels.ProductCategories;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class ProductCategoryBudgetAddViewModel : BaseAddViewModel<ProductCategoryBudgetModel, ProductCategoryBudget>
    {
        #region Fields and Properties


        private ProductCategoriesDynaSearchListViewModel _productCategoriesSearchListViewModel;
        private bool disposedValue;

        /// <summary>
        /// The search list is created on first read and reused afterwards, so forms that never open
        /// it never build it.
        /// </summary>
        public ProductCategoriesDynaSearchListViewModel ProductCategoriesSearchListViewModel
        {
            get
            {
                if (_productCategoriesSearchListViewModel == null)
                {
                    _productCategoriesSearchListViewModel = new ProductCategoriesDynaSearchListViewModel(Window);
                }
                return _productCategoriesSearchListViewModel;
            }
        }

        #endregion

        public ProductCategoryBudgetAddViewModel(IEditableListViewModel<ProductCategoryBudgetModel, ProductCategoryBudget> editableListViewModel, ProductCategoryBudgetModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        public override async Task<bool> SaveAsync()
        {
            var result = Model.Save(DbContext);
            // A null from Save means failure; any other result means the budget was saved.
            if (result != null) return true;
            else return false;
        }

        #region Destructors and cleanning methods

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // The guard lets repeated Dispose calls release the search list only once.
            // base.Dispose runs before it on every call.
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (_productCategoriesSearchListViewModel != null)
                    {
                        _productCategoriesSearchListViewModel.Dispose();
                        _productCategoriesSearchListViewModel = null;
                    }
                }
                disposedValue = true;
            }
        }
        #endregion
    }
}
