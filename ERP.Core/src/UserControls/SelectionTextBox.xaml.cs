/*
 * Code-behind for a user control whose construction only loads its XAML markup.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls {

	public partial class SelectionTextBox : UserControl
	{
		public SelectionTextBox()
		{
			InitializeComponent();
		}
	}
}
