/*
 * Editable list of product customer references, with one handler that keeps a combo box from
 * staying open.
 */
namespace ERP.Core.UserControls.ProductCustomerReferences
{
    using System;
    using System.Windows.Controls;

    public partial class ProductCustomerReferencesEditableList : System.Windows.Controls.UserControl, DynaUserControl
    {
        public ProductCustomerReferencesEditableList()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Closes the drop-down the moment it opens, so the user cannot pick a new item from that
        /// list.
        /// </summary>
        private void Combo_DropDownOpened(object sender, EventArgs e)
		{
            var comboBox = sender as ComboBox;
            comboBox.IsDropDownOpen = false;
		}
    }
}
