using System.Windows.Controls;

namespace ERP.Core.UserControls.Boms.BomDetails
{
	/// <summary>
	/// Interaction logic for DeletedMachinePalletData.xaml
	/// </summary>
	public partial class DeletedMachinePalletData : UserControl
	{
		/// <summary>
		/// Has no view model of its own, so its bindings use the inherited DataContext.
		/// </summary>
		public DeletedMachinePalletData()
		{
			InitializeComponent();
		}
	}
}
