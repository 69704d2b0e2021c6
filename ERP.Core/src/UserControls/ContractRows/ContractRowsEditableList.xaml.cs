/*
 * Code-behind for the editable contract rows list. Apart from loading the XAML, it only stops
 * combo boxes from opening their drop-downs.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.ContractRows;
using System;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ContractRows
{
    /// <summary>
    /// Interaction logic for ContractRowsEditableList.xaml
    /// </summary>
    public partial class ContractRowsEditableList : UserControl, DynaUserControl
    {
        public ContractRowsEditableList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// When wired to a ComboBox, this closes the drop-down the moment it opens, so the box
        /// shows its value but offers no choice.
        /// </summary>
        private void Combo_DropDownOpened(object sender, EventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            comboBox.IsDropDownOpen = false;
        }
    }
}
