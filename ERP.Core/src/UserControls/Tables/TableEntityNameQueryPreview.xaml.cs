/*
 * Query preview form whose combo box never stays open: the drop-down handler closes the list as
 * soon as it opens.
 */
using System;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Tables
{
    public partial class TableEntityNameQueryPreview : UserControl, DynaUserControl
    {
        public TableEntityNameQueryPreview()
        {
            InitializeComponent();
        }

        private void CitiesCombo_DropDownOpened(object sender, EventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;

            // This relies on sender being a ComboBox, because the as cast yields null otherwise.
            comboBox.IsDropDownOpen = false;
        }
    }
}
