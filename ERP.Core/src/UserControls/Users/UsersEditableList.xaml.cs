/*
 * Shows the editable users list, creating its view model with the argument true before the markup
 * loads.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.Users
{
	public partial class UsersEditableList : UserControl, DynaUserControl
	{
		public UsersEditableList()
		{
			this.DataContext = new UsersEditableListViewModel(true);
			InitializeComponent();
		}
	}
}
