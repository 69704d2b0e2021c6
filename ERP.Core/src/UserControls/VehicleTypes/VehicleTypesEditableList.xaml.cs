/*
 * Loads the control's XAML with a freshly created list view model as its data context.
 */
using System.Windows;
using System.Windows.Controls;

using ERP.Core.Models;
using ERP.Core.ViewModels;

using Infralution.Localization.Wpf;

namespace ERP.Core.UserControls.VehicleTypes {
	public partial class VehicleTypesEditableList : UserControl, DynaUserControl 
	{
		public VehicleTypesEditableList()
		{
			// Each instance creates its own list view model before the markup loads.
			DataContext = new VehicleTypesEditableListViewModel(true);

			InitializeComponent();
		}
	}
}
