/*
 * Code-behind for the BOM general-details body. Its one handler shuts any combo box drop-down as
 * soon as it opens.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Boms.BomGeneralDetails
{
	/// <summary>Interação lógica para Body.xam</summary>
	public partial class Body : DynaUserControl
	{
		public Body()
		{
			InitializeComponent();
		}

		private void Combo_DropDownOpened(object sender, System.EventArgs e)
		{
			var comboBox = sender as ComboBox;
			comboBox.IsDropDownOpen = false;
		}
	}
}
