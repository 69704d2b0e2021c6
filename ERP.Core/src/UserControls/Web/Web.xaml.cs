/*
 * Code-behind for a user control that only loads its XAML layout.
 */
using System.Windows.Controls;


namespace ERP.Core.UserControls.Web
{
	public partial class Web : UserControl
	{
		public Web()
		{
			InitializeComponent();
		}
	}
}
