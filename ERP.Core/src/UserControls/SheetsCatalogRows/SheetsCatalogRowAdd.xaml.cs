/*
 * View for adding a sheets catalog row. The parameterless constructor only loads the XAML, while
 * the other builds an add view model from the owning list view model and the row being added.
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
	///   Interaction logic for SheetsCatalogRowAdd.xaml
	/// </summary>
	public partial class SheetsCatalogRowAdd : UserControl, DynaUserControl
	{
		public SheetsCatalogRowAdd()
		{
			InitializeComponent();
		}

		public SheetsCatalogRowAdd(BaseInnerEditableListViewModel<SheetsCatalogRowModel, SheetsCatalogRow> innerEditableListViewModel, SheetsCatalogRowModel entityModel)
		{
			// The view model gets the owning list, so the added row can be handed back to it.
			DataContext = new SheetsCatalogRowAddViewModel(innerEditableListViewModel, entityModel);

			InitializeComponent();
		}
	}
}
