using System.Windows.Controls;

namespace ERP.Core.UserControls.Commercials
{
	/// <summary>
	/// Logica di interazione per CommercialsEditableListActions.xaml
	/// </summary>
	public partial class CommercialsEditableListActions : UserControl
	{
		public CommercialsEditableListActions()
		{
			// Inherits its DataContext from the parent list, whose commands it presumably binds
			// to.
			InitializeComponent();
		}
    }
}
