/*
 * Backs the monthly values list. It builds the list on construction, wires up a filter view model
 * whose changes rebuild the list, and opens the add, edit, view and undocked windows. Edit chooses
 * between an editable window and a read-only window by comparing the item's month with a stored
 * cutoff month. Permissions are copied straight from the arguments, except Excel export, which is
 * always off.
 */
using System;
using System.Threading.Tasks;

using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.MonthlyValues;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain.Components;

namespace ERP.Core.ViewModels.MonthlyValues
{
	public class MonthlyValuesViewListViewModel : BaseViewListViewModel<MonthlyValueItem>
	{
		private MonthlyValuesViewFilterViewModel _monthlyValuesViewFilterViewModel;

		public override BaseViewFilterViewModel<MonthlyValueItem> FilterViewModel
		{
			get
			{
				if (_monthlyValuesViewFilterViewModel == null)
				{
					_monthlyValuesViewFilterViewModel = new MonthlyValuesViewFilterViewModel(BuildList);
				}
				return _monthlyValuesViewFilterViewModel;
			}
		}

		public MonthlyValuesViewListViewModel()
		{
			BuildList();
		}

		public override void SetPermissions(bool canEditPermission, bool canAddPermission, bool canViewPermission, bool canExportExcelPermission, bool canExportCrystalPermission, bool canDuplicatePermission, bool canDeletePermission)
		{
			// The permission properties are assigned directly here, without calling the base
			// implementation.
			CanAddPermission = canAddPermission;
			CanEditPermission = canEditPermission;
			CanViewPermission = canViewPermission;
			CanExportExcelPermission = false;
			CanExportCrystalPermission = canExportCrystalPermission;
			CanDeletePermission = canDeletePermission;
			CanDuplicatePermission = canDuplicatePermission;
		}

		public override Task OnValidationTickElapsed()
		{
			return base.OnValidationTickElapsed();
		}

		public override void Add(object param)
		{
			// Opens the add window on a model that wraps a new, empty MonthlyValue.
			WindowsManager.OpenWindow(new AddWindow(new MonthlyValueAdd(null, new Models.MonthlyValueModel(new MonthlyValue())), false), "MonthlyValues.MonthlyValueAdd.Title.Label");
		}

		public override void Edit(MonthlyValueItem viewItem)
		{
			// The cutoff comes from the DepositInformations.LastProductsValues setting.
			// Convert.ToDateTime turns a null setting into DateTime.MinValue, and then every item
			// passes the comparison below.
			var lastMonthlyValue = Convert.ToDateTime(AppSettings.GetValue("DepositInformations.LastProductsValues"));
			// Both sides are cut to the first day of their month, so the day is ignored. An item
			// in the cutoff month or any later month opens the editor; an item from an earlier
			// month opens the read-only view.
			if (new DateTime(viewItem.Year, viewItem.Month, 1) >= new DateTime(lastMonthlyValue.Year, lastMonthlyValue.Month, 1))
			{
				WindowsManager.OpenWindow(new EditWindow(new MonthlyValueEdit(null, viewItem.Id), false), "MonthlyValues.MonthlyValueEdit.Title.Label");
			}
			else
			{
				WindowsManager.OpenWindow(new ViewWindow(new MonthlyValueView(null, viewItem.Id), false), "MonthlyValues.MonthlyValueView.Title.Label");
			}
		}

		public override void Undock(object param)
		{
			// The undocked copy is a new list control shown maximized, with manual sizing, in a
			// child window titled by the monthly values menu resource key.
			WindowsManager.OpenWindow(
				new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new MonthlyValuesViewList()))
				{
					WindowState = System.Windows.WindowState.Maximized,
					SizeToContent = System.Windows.SizeToContent.Manual
				}, 
				"Views.MainWindow.Menu.Items.MonthlyValues.Text"
			);
		}
	}
}
