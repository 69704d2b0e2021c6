/*
 * Edits or removes an existing product-category link in a product group's inner editable list.
 * Changes are made on the tracked entity, so saving only raises notifications, and the parent list
 * refreshes its display. Deleting removes the link from both the entity collection and the model
 * list. It deletes it through the context only if it is not new. Cancelling closes the dialog on
 * the UI thread.
 */
using ERP.Core.Interfaces.ViewModels;
using System.Threading.Tasks;
using System.Windows;
using EF = ERP.Database;
using M = ERP.Core.Models;

namespace ERP.Core.ViewModels
{
    public class ProductGroupProductCategoryEditViewModel : BaseEditViewModel<M. ProductGroupProductCategoryModel, EF.ProductGroupProductCategory>
	{
		private ProductCategoriesSearchListViewModel _productCategoriesSearchListViewModel;
		public ProductCategoriesSearchListViewModel ProductCategoriesSearchListViewModel
		{
			get
			{
				// Created lazily, seeded with the link's current category and this window.
				if (_productCategoriesSearchListViewModel == null)
				{
					_productCategoriesSearchListViewModel = new ProductCategoriesSearchListViewModel(Model.Entity.ProductCategoryId, Window);
				}
				return _productCategoriesSearchListViewModel;
			}
		}

		// Constructors

		public ProductGroupProductCategoryEditViewModel(BaseInnerEditableListViewModel<M.ProductGroupProductCategoryModel, EF.ProductGroupProductCategory> editableListViewModel, M.ProductGroupProductCategoryModel entityModel) : base(editableListViewModel, entityModel)
		{
		}

        public override bool CanSave()
		{
			return Model.Validate();
		}

		public async override Task<bool> SaveAsync()
		{
			// Raising ProductCategory lets bindings show a category newly picked in the search
			// list.
			Model.NotifyPropertyChanged(nameof(EF.ProductGroupProductCategory.ProductCategory));
			SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(ProductGroupsProductCategoriesInnerEditableListViewModel.ModelsList));

			return true;
		}

		public async override Task CancelAsync()
		{
			Application.Current.Dispatcher.Invoke(() =>
			{
				CloseDialog();
			});
		}

		public override void Delete()
		{
			// Removes the entity and its model from both parent collections, so the two stay
			// matched.
			SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);
			((ProductGroupsProductCategoriesInnerEditableListViewModel)SourceInnerEditableListViewModel).ModelsList.Remove(Model);

			// A new link was never stored, so it is only dropped from memory; an existing one is
			// marked for deletion in the context.
			if (!Model.Entity.IsNew)
			{
				SourceInnerEditableListViewModel.DbContext.Set<EF.ProductGroupProductCategory>().Remove(Model.Entity);
			}

			SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(ProductGroupsProductCategoriesInnerEditableListViewModel.ModelsList));
		}
	}
}
