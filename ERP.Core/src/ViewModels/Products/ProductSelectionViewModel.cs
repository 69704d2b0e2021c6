/*
 * Holds a chosen product group id and product id. It exposes a group/category/product selector
 * view model, created on first access. The selector gets setter and getter lambdas, so it reads
 * and writes ProductGroupId and ProductId on this object directly. The positional nulls and flags
 * are passed through unchanged.
 */
namespace ERP.Core.ViewModels.Products
{
	public class ProductSelectionViewModel
	{
		public int? ProductGroupId { get; private set; }
		public int? ProductId { get; private set; }

		/// <summary>
		/// Backing store for the lazily built selector. The public setter can replace it, and that
		/// replacement is kept.
		/// </summary>
		private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel { get; set; }
		public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
		{
			get
			{
				if (_productGroupsProductCategoriesViewModel is null)
				{
					_productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(
						value => ProductGroupId = value,
						() => ProductGroupId,
						null,
						null,
						value => ProductId = value,
						() => ProductId,
						false,
						true,
						false,
						true
					);
				}

				return _productGroupsProductCategoriesViewModel;
			}
			set { _productGroupsProductCategoriesViewModel = value; }
		}
	}
}
