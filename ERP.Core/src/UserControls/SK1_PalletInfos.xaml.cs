/*
 * Code-behind whose constructor only loads the control's XAML-defined content.
 */
namespace ERP.Core.UserControls
{
	public partial class SK1_PalletInfos
	{
		public SK1_PalletInfos()
		{
			InitializeComponent();
		}
	}
}
