/*
 * The code-behind loads the markup and stops combo box drop-downs from opening.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.MachineReadings
{
    /// <summary>
    /// Interação lógica para MachineReadingsEditableList.xaml
    /// </summary>
    public partial class MachineReadingsEditableList : UserControl, DynaUserControl
    {
        public MachineReadingsEditableList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This closes the ComboBox as soon as it opens, so its list can't be used to choose
        /// another item.
        /// </summary>
        private void Combo_DropDownOpened(object sender, System.EventArgs e)
        {
            System.Windows.Controls.ComboBox combo = sender as System.Windows.Controls.ComboBox;
            combo.IsDropDownOpen = false;
        }
    }
}
