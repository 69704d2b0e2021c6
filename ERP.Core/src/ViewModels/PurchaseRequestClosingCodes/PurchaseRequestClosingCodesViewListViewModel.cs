/*
 * Backs the purchase request closing code list screen. Its filter model is created on first access
 * with BuildList as the callback, so filtering reloads these rows. Add opens an empty record in
 * AddWindow. Edit and View both build the same edit control from the row's Id and differ only in
 * window type and title key. The constructor disables Excel export before the first load, and the
 * windows are opened without a follow-up refresh.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.PurchaseRequestClosingCodes;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database;
using ERP.Database.Views;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.PurchaseRequestClosingCodes
{
	public class PurchaseRequestClosingCodesViewListViewModel : BaseViewListViewModel<PurchaseRequestClosingCodeItem>
	{
		private PurchaseRequestClosingCodesFilterViewModel _PurchaseRequestClosingCodesFilterViewModel;

		public override BaseViewFilterViewModel<PurchaseRequestClosingCodeItem> FilterViewModel
		{
			get
			{
				// The filter model is created once, so the filter and this list share a single
				// instance.
				if (_PurchaseRequestClosingCodesFilterViewModel == null)
				{
					_PurchaseRequestClosingCodesFilterViewModel = new PurchaseRequestClosingCodesFilterViewModel(BuildList);
				}
				return _PurchaseRequestClosingCodesFilterViewModel;
			}
		}

		public override void Add(object param)
		{
			// The first constructor argument is passed as null. The second is a model wrapping a
			// fresh PurchaseRequestClosingCode.
			UserControl addControl = new PurchaseRequestClosingCodeAdd(null, new PurchaseRequestClosingCodeModel(new PurchaseRequestClosingCode()));
			DynaWindow window = new AddWindow(addControl);
			WindowsManager.OpenWindow(window, "PurchaseRequestClosingCodes.PurchaseRequestClosingCodeAdd.Title.Label");
		}

		public override void Edit(PurchaseRequestClosingCodeItem PurchaseRequestClosingCodeItem)
		{
			// Only the Id is passed, so the edit control works from that key rather than from the
			// list row object.
			UserControl editControl = new PurchaseRequestClosingCodeEdit(null, PurchaseRequestClosingCodeItem.Id);
			DynaWindow window = new EditWindow(editControl);
			WindowsManager.OpenWindow(window, "PurchaseRequestClosingCodes.PurchaseRequestClosingCodeEdit.Title.Label");
		}

		public override void View(PurchaseRequestClosingCodeItem PurchaseRequestClosingCodeItem)
		{
			// View uses the edit control too. The read-only behaviour comes from ViewWindow and
			// its title key.
			UserControl editControl = new PurchaseRequestClosingCodeEdit(null, PurchaseRequestClosingCodeItem.Id);
			DynaWindow window = new ViewWindow(editControl);
			WindowsManager.OpenWindow(window, "PurchaseRequestClosingCodes.PurchaseRequestClosingCodeView.Title.Label");
		}

		public PurchaseRequestClosingCodesViewListViewModel()
		{
			// Set before BuildList so the first load already applies the export restriction.
			CanExportExcelPermission = false;
			BuildList();
		}
	}
}
