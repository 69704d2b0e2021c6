/*
 * Loads the control's XAML; the two-argument constructor first builds an edit view model from the
 * list view model and an id.
 */
using System.Windows.Controls;

using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.VehicleTypes {
	
	public partial class VehicleTypeEdit : UserControl, DynaUserControl 
	{
		public VehicleTypeEdit()
		{
			InitializeComponent();
		}

		public VehicleTypeEdit(VehicleTypesEditableListViewModel editableListViewModel, int vehicleTypeId)
		{
			// Only the id is passed, so the edit view model gets its own data.
			DataContext = new VehicleTypeEditViewModel(editableListViewModel, vehicleTypeId);

			InitializeComponent();
		}
	}
}
