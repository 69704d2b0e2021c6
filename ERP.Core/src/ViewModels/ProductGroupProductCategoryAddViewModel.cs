/*
 * Adds a product-category link to a product group inside a parent editable list. A category search
 * list is built on first use from the link's current category. Saving puts the new link into both
 * the parent's model list and its entity collection, and cancelling closes the dialog on the UI
 * thread.
 */
using ERP.Core.Interfaces.ViewModels;
using System.Threading.Tasks;
using System.Windows;
using EF = ERP.Database;
using M = ERP.Core.Models;

namespace ERP.Core.ViewModels
{
    public class ProductGroupProductCategoryAddViewModel : BaseAddViewModel<M.ProductGroupProductCategoryModel, EF.ProductGroupProductCategory>
	{
		private ProductCategoriesSearchListViewModel _productCategoriesSearchListViewModel;

		public ProductCategoriesSearchListViewModel ProductCategoriesSearchListViewModel
		{
			get
			{
				// Built once, on first access, with the category already set on the entity and
				// this dialog's window.
				if (_productCategoriesSearchListViewModel == null)
				{
					_productCategoriesSearchListViewModel = new ProductCategoriesSearchListViewModel(Model.Entity.ProductCategoryId, Window);
				}
				return _productCategoriesSearchListViewModel;
			}
		}

		public ProductGroupProductCategoryAddViewModel(BaseInnerEditableListViewModel<M.ProductGroupProductCategoryModel, EF.ProductGroupProductCategory> editableListViewModel, M.ProductGroupProductCategoryModel entityModel) : base(editableListViewModel, entityModel)
		{
		}

        public override bool CanSave()
		{
			// Save is enabled only while the model passes its own validation.
			return Model.Validate();
		}

		public async override Task<bool> SaveAsync()
		{			            
			// The model list and the father collection are both updated inside one check, so they
			// stay in step and a repeated save adds nothing. The cast requires the parent to be a
			// ProductGroupsProductCategoriesInnerEditableListViewModel.
			if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
			{
                ((ProductGroupsProductCategoriesInnerEditableListViewModel)SourceInnerEditableListViewModel).ModelsList.Add(Model);
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
			}

			SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(ProductGroupsProductCategoriesInnerEditableListViewModel.ModelsList));

			return true;
		}

		public async override Task CancelAsync()
		{
			// Dispatcher.Invoke runs CloseDialog on the UI thread even when cancel is reached from
			// another thread.
			Application.Current.Dispatcher.Invoke(() =>
			{
				CloseDialog();
			});
		}
	}
}
