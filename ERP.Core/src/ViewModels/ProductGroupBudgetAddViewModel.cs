/*
 * Backs the form for adding a product group budget. A product group search list is created lazily
 * for the window. Saving passes the shared DbContext to the model's own Save and treats any
 * non-null result as success. Nothing is refreshed and no message is shown here. Dispose releases
 * the search list only if it was created.
 */
using System.Threading.Tasks;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.ViewModels.ProductGroups;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class ProductGroupBudgetAddViewModel : BaseAddViewModel<ProductGroupBudgetModel, ProductGroupBudget>
    {
        #region Fields and Properties


        private ProductGroupsDynaSearchListViewModel _productGroupsSearchListViewModel;
        private bool disposedValue;

        /// <summary>
        /// The search list is created on first read and returned unchanged on every later read.
        /// </summary>
        public ProductGroupsDynaSearchListViewModel ProductGroupsSearchListViewModel
        {
            get
            {
                if (_productGroupsSearchListViewModel == null)
                {
                    _productGroupsSearchListViewModel = new ProductGroupsDynaSearchListViewModel(Window);
                }
                return _productGroupsSearchListViewModel;
            }
        }

        #endregion

        public ProductGroupBudgetAddViewModel(IEditableListViewModel<ProductGroupBudgetModel, ProductGroupBudget> editableListViewModel, ProductGroupBudgetModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        public override async Task<bool> SaveAsync()
        {
            var result = Model.Save(DbContext);
            // Success is judged only by Save returning a non-null result.
            if (result != null) return true;
            else return false;
        }

        #region Destructors and cleanning methods

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // disposedValue makes the search list release happen once across repeated Dispose
            // calls. Base cleanup precedes the guard and runs each time.
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (_productGroupsSearchListViewModel != null)
                    {
                        _productGroupsSearchListViewModel.Dispose();
                        _productGroupsSearchListViewModel = null;
                    }
                }
                disposedValue = true;
            }
        }
        #endregion
    }
}
