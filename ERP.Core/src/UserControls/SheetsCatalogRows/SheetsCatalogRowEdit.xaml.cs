/*
 * View for editing a sheets catalog row. A view model is created only when the owning list view
 * model and the edited row model are supplied; otherwise the DataContext is left as inherited.
 */
namespace ERP.Core.UserControls.SheetsCatalogRows
{
	#region using

	using System.Windows.Controls;

	using ERP.Core.Models;
	using ERP.Core.UserControls.Styles.Components;
	using ERP.Core.ViewModels;
	using ERP.Database;

	#endregion using

	/// <summary>
	///   Interaction logic for SheetsCatalogRowEdit.xaml
	/// </summary>
	public partial class SheetsCatalogRowEdit : UserControl, DynaUserControl
	{
		public SheetsCatalogRowEdit()
		{
			InitializeComponent();
		}

		public SheetsCatalogRowEdit(
			BaseInnerEditableListViewModel<SheetsCatalogRowModel, SheetsCatalogRow> innerEditableListViewModel,
			SheetsCatalogRowModel entityModel)
		{
			// Set before InitializeComponent so bindings see the edited row immediately.
			DataContext = new SheetsCatalogRowEditViewModel(innerEditableListViewModel, entityModel);

			InitializeComponent();
		}
	}
}
