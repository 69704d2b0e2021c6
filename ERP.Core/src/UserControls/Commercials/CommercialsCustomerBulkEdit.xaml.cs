using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Commercials
{
	/// <summary>
	/// Logica di interazione per CommercialsCustomerBulkEdit.xaml
	/// </summary>
	public partial class CommercialsCustomerBulkEdit : UserControl
	{
		public CommercialsCustomerBulkEdit()
		{
			// Without a DataContext of its own the control binds to whatever its parent provides.
			InitializeComponent();
		}
	}
}
