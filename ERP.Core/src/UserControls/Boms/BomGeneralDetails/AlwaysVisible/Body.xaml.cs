/*
 * Disables the BOM code text box on first load and closes any combo box drop-down the moment it
 * opens.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Boms.BomGeneralDetails.AlwaysVisible
{
	/// <summary>Interação lógica para Body.xam</summary>
	public partial class Body : DynaUserControl
	{
		public Body()
		{
			InitializeComponent();
		}

		private void OnLoad(object sender, RoutedEventArgs e)
		{
			// The handler detaches itself, so the disable runs only once.
			Loaded -= OnLoad;

			BomCodeTextBox.IsEnabled = false;
		}

		private void Combo_DropDownOpened(object sender, System.EventArgs e)
		{
			var comboBox = sender as ComboBox;
			comboBox.IsDropDownOpen = false;
		}
	}
}
