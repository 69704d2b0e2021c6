/*
 * Backs the customer status list screen. It supplies the filter model that re-runs the query, and
 * opens add, edit and view windows for single statuses. The filter model is created on first
 * access with BuildList as its callback, so applying a filter reloads this list. The constructor
 * turns off Excel export and then loads the list once. None of the windows here passes a follow-up
 * action to WindowsManager.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CustomerStatuses;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database;
using ERP.Database.Views;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.CustomerStatuses
{
	public class CustomerStatusesViewListViewModel : BaseViewListViewModel<CustomerStatusItem>
	{
		private CustomerStatusesFilterViewModel _customerStatusesFilterViewModel;

		public override BaseViewFilterViewModel<CustomerStatusItem> FilterViewModel
		{
			get
			{
				// Created lazily, so the filter and this list stay paired. BuildList converts to
				// the Func<Task> the filter expects.
				if (_customerStatusesFilterViewModel == null)
				{
					_customerStatusesFilterViewModel = new CustomerStatusesFilterViewModel(BuildList);
				}
				return _customerStatusesFilterViewModel;
			}
		}

		public override void Add(object param)
		{
			// A blank CustomerStatus wrapped in its model gives the add form an empty record to
			// fill in.
			UserControl addControl = new CustomerStatusAdd(null, new CustomerStatusModel(new CustomerStatus()));
			DynaWindow window = new AddWindow(addControl);
			WindowsManager.OpenWindow(window, "CustomerStatuses.CustomerStatusAdd.Title.Label");
		}

		public override void Edit(CustomerStatusItem CustomerStatusItem)
		{
			// The edit form is given only the Id, so it works from that key rather than from the
			// list row object.
			UserControl editControl = new CustomerStatusEdit(null, CustomerStatusItem.Id);
			DynaWindow window = new EditWindow(editControl);
			WindowsManager.OpenWindow(window, "CustomerStatuses.CustomerStatusEdit.Title.Label");
		}

		public override void View(CustomerStatusItem CustomerStatusItem)
		{
			// View reuses the edit control and differs only in the window type, ViewWindow, and
			// its title key.
			UserControl editControl = new CustomerStatusEdit(null, CustomerStatusItem.Id);
			DynaWindow window = new ViewWindow(editControl);
			WindowsManager.OpenWindow(window, "CustomerStatuses.CustomerStatusView.Title.Label");
		}

		public CustomerStatusesViewListViewModel()
		{
			// Set before BuildList runs, so the first load already has export disabled.
			CanExportExcelPermission = false;
			BuildList();
		}
	}
}
