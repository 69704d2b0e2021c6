/*
 * Gives product windows a guard and an action for opening product stock: check CanOpenProductStock
 * before calling OpenProductStock.
 */
using ERP.Core.ViewModels.ProductStocks;
using ERP.Domain.Utilities.MathExtensions;
namespace ERP.Core.ViewModels.Products
{
    public static class ProductWindowActionsViewModel
	{
		public static bool CanOpenProductStock(int? productId)
		{
			// True exactly when IsNullOrZero rejects the id. A null or unset product id therefore
			// disables the action.
			return !MathExtensions.IsNullOrZero(productId);
		}

		public static void OpenProductStock(int productId)
		{
			// Opens the stock view for this product only, with both extra arguments left null.
			ProductStocksViewListViewModel.OpenViewWindow(productId, null, null);
		}
	}
}
