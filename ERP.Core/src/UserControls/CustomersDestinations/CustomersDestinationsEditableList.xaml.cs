/*
 * Code-behind for the customer destinations editable list. It only loads markup and keeps the
 * cities combo box from showing its drop-down.
 */
using System.Windows.Controls;
using System;
using ERP.Database;

namespace ERP.Core.UserControls.CustomersDestinations
{
    public partial class CustomersDestinationsEditableList : UserControl, DynaUserControl
    {
        public CustomersDestinationsEditableList()
        {
            InitializeComponent();
        }

        private void CitiesCombo_DropDownOpened(object sender, EventArgs e)
        {
            var comboBox = (System.Windows.Controls.ComboBox)sender;
            // The drop-down is closed as soon as it opens, so cities cannot be picked from its
            // list.
            comboBox.IsDropDownOpen = false;
        }
    }
}
