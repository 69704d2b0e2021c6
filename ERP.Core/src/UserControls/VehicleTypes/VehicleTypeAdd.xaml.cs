/*
 * Loads the control's XAML; the two-argument constructor first builds an add view model from the
 * list view model and model.
 */
using System.Windows.Controls;

using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.VehicleTypes {
	
	public partial class VehicleTypeAdd : UserControl, DynaUserControl 
	{
		public VehicleTypeAdd()
		{
			InitializeComponent();
		}

		public VehicleTypeAdd(VehicleTypesEditableListViewModel editableListViewModel, VehicleTypeModel model)
		{
			// The DataContext is set before the markup loads, so bindings resolve against this
			// view model.
			DataContext = new VehicleTypeAddViewModel(editableListViewModel, model);

			InitializeComponent();
		}
	}
}
