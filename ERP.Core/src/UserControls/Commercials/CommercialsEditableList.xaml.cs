/*
 * Shows the editable list of commercials, creating its own view model with the argument true
 * before loading the XAML.
 */
using ERP.Core.Interfaces;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Commercials
{
	/// <summary>
	/// Logica di interazione per CommercialsEditableList.xaml
	/// </summary>
	public partial class CommercialsEditableList : UserControl, DynaUserControl
	{
		public CommercialsEditableList()
		{
			DataContext = new CommercialsEditableListViewModel(true);

			InitializeComponent();
		}       
    }
}
