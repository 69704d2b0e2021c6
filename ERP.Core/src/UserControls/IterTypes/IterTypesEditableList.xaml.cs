/*
 * Editable list of iter types whose view model, created with true, becomes the data context before
 * the XAML components load.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.IterTypes
{
	/// <summary>
	///     Interaction logic for IterTypesEditableList.xaml
	/// </summary>
	public partial class IterTypesEditableList : UserControl, DynaUserControl
	{
		public IterTypesEditableList()
		{
			DataContext = new IterTypesEditableListViewModel(true);
			InitializeComponent();
		}
	}
}
