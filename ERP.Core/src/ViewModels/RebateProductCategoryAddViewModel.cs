/*
 * Adds a rebate's product category as an entry in a parent inline list, with a product category
 * lookup seeded from the entity's current ProductCategoryId. It can be opened from an editable
 * list or an inner editable list. Saving only puts the entity into the inner list's
 * FatherCollection and notifies it, and writes nothing to the database itself.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.ProductCategories;
using ERP.Database;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class RebateProductCategoryAddViewModel : BaseAddViewModel<RebateProductCategoryModel, RebateProductCategory>
    {
        private bool disposedValue;

        public ProductCategoriesDynaSearchListViewModel ProductCategoriesSearchListViewModel
        {
            get
            {
                // The lookup is created on first access and disposed with this view model.
                if (_productCategoriesSearchListViewModel == null)
                {
                    _productCategoriesSearchListViewModel = new ProductCategoriesDynaSearchListViewModel(Model.Entity.ProductCategoryId, Window);
                }
                return _productCategoriesSearchListViewModel;
            }
        }
        private ProductCategoriesDynaSearchListViewModel _productCategoriesSearchListViewModel;

        public RebateProductCategoryAddViewModel(IEditableListViewModel<RebateProductCategoryModel, RebateProductCategory> editableListViewModel, RebateProductCategoryModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        public RebateProductCategoryAddViewModel(BaseInnerEditableListViewModel<RebateProductCategoryModel, RebateProductCategory> innerEditableListViewModel, RebateProductCategoryModel entityModel) : base(innerEditableListViewModel, entityModel)
        {
        }

        public override async Task<bool> SaveAsync()
        {
            // The Contains check stops a second save from adding the same entity twice.
            if (SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity) == false)
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);

            // Raises ModelsList on the source list so its view refreshes, then always reports
            // success.
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
            return true;
        }

        #region IDisposable Support
        /// <summary>
        /// Base disposal runs first. The disposedValue flag makes later calls do nothing, and the
        /// lookup is released only when disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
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
