/*
 * Edits one customer price adjustment inside its owning inner editable list, which holds the
 * parent's entity collection and the shared DbContext. Saving and deleting change only that
 * collection and the context's tracking, then tell the list to refresh its ModelsList; neither one
 * writes to the database itself.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.CustomerPriceAdjustments
{
    public class CustomerPriceAdjustmentEditViewModel
		: BaseEditViewModel<CustomerPriceAdjustmentModel,
			CustomerPriceAdjustment>
	{
        #region Attributes

        #endregion

        #region ViewModels
        private ProductCategoriesSearchListViewModel _productCategoriesSearchListViewModel;
        public ProductCategoriesSearchListViewModel ProductCategoriesSearchListViewModel
        {
            get
            {
                if (_productCategoriesSearchListViewModel == null)
                {
                    // Created on first use, preselecting the adjustment's current product
                    // category.
                    _productCategoriesSearchListViewModel = new ProductCategoriesSearchListViewModel(Model.Entity.ProductCategoryId, dynaWindow: Window);
                }

                return _productCategoriesSearchListViewModel;
            }
        } 
        #endregion

        #region Constructor
        public CustomerPriceAdjustmentEditViewModel(BaseInnerEditableListViewModel<
			CustomerPriceAdjustmentModel, CustomerPriceAdjustment> innerEditableListViewModel,
			CustomerPriceAdjustmentModel model)
			: base(innerEditableListViewModel, model)
		{
            InitializeViewModel();
		}
		#endregion

		#region Methods
		public override void Delete()
		{
			SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);
			// An entity that is still Detached was never attached to the context, so dropping it
			// from the collection is enough; a tracked one is also marked for removal so the
			// context's next save deletes it.
			if (SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).State != System.Data.Entity.EntityState.Detached)
			{
				SourceInnerEditableListViewModel.DbContext.CustomerPriceAdjustments.Remove(Model.Entity);
			}
			SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
		}



		public override async Task<bool> SaveAsync()
		{
			// The Contains check keeps an edited entity from being added twice, while a newly
			// created one is appended on its first save.
			if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
			{
				SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
			}
			SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
			return true;
		}

        #endregion

        #region Dispose

        private bool disposedValue;
        protected override void Dispose(bool disposing)
        {
            // The base class is disposed first; the flag then ensures the owned search view model
            // is disposed only once, even if Dispose runs again.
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
