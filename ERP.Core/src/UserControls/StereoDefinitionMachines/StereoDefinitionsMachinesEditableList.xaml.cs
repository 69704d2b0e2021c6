/*
 * Editable list control whose code-behind loads the XAML and holds one combo box handler.
 */
using System;
using System.Windows.Controls;

namespace ERP.Core.UserControls.StereoDefinitionMachines
{
    public partial class StereoDefinitionsMachinesEditableList : UserControl, DynaUserControl
    {
        public StereoDefinitionsMachinesEditableList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Closes the drop-down as soon as it opens, so its list never stays visible.
        /// </summary>
        private void CitiesCombo_DropDownOpened(object sender, EventArgs e)
        {
            ComboBox cities = sender as ComboBox;
            cities.IsDropDownOpen = false;
        }
    }
}
