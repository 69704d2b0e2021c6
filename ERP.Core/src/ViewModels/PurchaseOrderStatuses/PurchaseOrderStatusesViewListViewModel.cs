/*
 * Backs the purchase order status list screen. The lazily created filter model calls BuildList, so
 * applying a filter reloads the rows. The constructor adds ascending ordering by Sequence and then
 * performs the first load. Adding a status reloads the whole list when the window completes.
 * Editing refreshes only the edited row, and viewing triggers no refresh.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.PurchaseOrderStatuses;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database;
using ERP.Database.Views;

namespace ERP.Core.ViewModels.PurchaseOrderStatuses
{
	public class PurchaseOrderStatusesViewListViewModel : BaseViewListViewModel<PurchaseOrderStatusItem>
	{
		/// <summary>
		/// Exposed as a public field, unlike the private backing fields in the sibling list models.
		/// It is filled in by the FilterViewModel getter.
		/// </summary>
		public PurchaseOrderStatusesViewFilterViewModel _PurchaseOrderStatusesViewFilterViewModel;

		public override BaseViewFilterViewModel<PurchaseOrderStatusItem> FilterViewModel
		{
			get
			{
				if (_PurchaseOrderStatusesViewFilterViewModel == null)
				{
					_PurchaseOrderStatusesViewFilterViewModel = new PurchaseOrderStatusesViewFilterViewModel(BuildList);
				}
				return _PurchaseOrderStatusesViewFilterViewModel;
			}
		}

		public PurchaseOrderStatusesViewListViewModel()
		{
			// Must come before BuildList so the first query is already sorted by Sequence
			// ascending.
			DefaultOrderExpressions.Add(new OrderExpression("Sequence", OrderMode.ASC));
			BuildList();
		}

		public override void Add(object param)
		{
			// The callback rebuilds the whole list because a new row may fall anywhere in the
			// Sequence order.
			WindowsManager.OpenWindow(new AddWindow(new PurchaseOrderStatusAdd(new PurchaseOrderStatusModel(new PurchaseOrderStatus()))), "PurchaseOrderStatus.PurchaseOrderStatusAdd.Title.Label", () => BuildList());
		}

		public override void Edit(PurchaseOrderStatusItem purchaseOrderStatusItem)
		{
			// Only the edited item is refreshed through RefreshItem. This avoids reloading every
			// row after a single change.
			WindowsManager.OpenWindow(new EditWindow(new PurchaseOrderStatusEdit(purchaseOrderStatusItem.Id)), "PurchaseOrderStatus.PurchaseOrderStatusEdit.Title.Label", () => RefreshItem(purchaseOrderStatusItem));
		}

		public override void View(PurchaseOrderStatusItem purchaseOrderStatusItem)
		{
			// A read-only window, so no callback is passed and the list is left as it is.
			ViewWindow window = new ViewWindow(new PurchaseOrderStatusEdit(purchaseOrderStatusItem.Id));
			WindowsManager.OpenWindow(window, "PurchaseOrderStatus.PurchaseOrderStatusView.Title.Label");
		}
	}
}
