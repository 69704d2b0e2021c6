/*
 * Code-behind for a user control whose construction only loads its XAML.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.VehicleTypes {

	public partial class Selector : UserControl, DynaUserControl
	{
		public Selector()
		{
			InitializeComponent();
		}
	}
}
