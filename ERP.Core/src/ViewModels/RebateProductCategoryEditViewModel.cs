using ERP.Core.Models;
using ERP.Core.ViewModels.ProductCategories;
using ERP.Database;
using System.Data.Entity;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Edit form for one rebate product category row held in a parent's inner list; changes stay in
    /// the parent's collection and context until the parent saves.
    /// </summary>
    public class RebateProductCategoryEditViewModel : BaseEditViewModel<RebateProductCategoryModel, RebateProductCategory>
    {
        private ProductCategoriesDynaSearchListViewModel _productCategoriesSearchListViewModel;
        private bool disposedValue;

        public ProductCategoriesDynaSearchListViewModel ProductCategoriesSearchListViewModel =>
            _productCategoriesSearchListViewModel ??= new ProductCategoriesDynaSearchListViewModel(Model.Entity.ProductCategoryId, Window);

        public RebateProductCategoryEditViewModel(BaseInnerEditableListViewModel<RebateProductCategoryModel, RebateProductCategory> innerEditableListViewModel, RebateProductCategoryModel model)
            : base(innerEditableListViewModel, model)
        {
            InitializeViewModel();
        }

        /// <summary>
        /// Nothing is written here; the row already lives in the parent collection, so the parent
        /// list is only told to refresh.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
            return true;
        }

        public override void Delete()
        {
            SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);
            if (SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).State != EntityState.Detached)
            {
                SourceInnerEditableListViewModel.DbContext.RebateProductCategories.Remove(Model.Entity);
            }

            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing && _productCategoriesSearchListViewModel != null)
                {
                    _productCategoriesSearchListViewModel.Dispose();
                    _productCategoriesSearchListViewModel = null;
                }

                disposedValue = true;
            }
        }
    }
}
