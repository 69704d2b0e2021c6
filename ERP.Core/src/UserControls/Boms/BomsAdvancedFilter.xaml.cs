/*
 * Hosts the advanced BOM filter, either bare or bound to a view model that wraps the given search
 * view model.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.Boms;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Boms
{
	/// <summary>Interação lógica para BomsAdvancedFilter.xam</summary>
	public partial class BomsAdvancedFilter : DynaUserControl
	{
		public BomsAdvancedFilter()
		{
			InitializeComponent();
		}

		public BomsAdvancedFilter(BaseFilterViewModel<Models.BomModel, Bom> searchViewModel)
		{
			// The as-cast hands null to the view model when the argument is any other
			// BaseFilterViewModel type.
			DataContext = new BomsAdvancedFilterViewModel(searchViewModel as BomsFilterViewModel);

			InitializeComponent();
		}
	}
}
