/*
 * Editable purchase catalog rows list whose hooked combo boxes are kept from ever showing their
 * drop-down lists.
 */
namespace ERP.Core.UserControls.PurchaseCatalogRows
{
    using System.Windows;
    using System.Windows.Controls;
    using ERP.Core.Interfaces;

    /// <summary>
    /// Interaction logic for PurchaseCatalogRowsEditableList.xaml
    /// </summary>
    public partial class PurchaseCatalogRowsEditableList : UserControl, DynaUserControl
    {
        public PurchaseCatalogRowsEditableList()
        {
            this.InitializeComponent();
        }

        private void Combo_DropDownOpened(object sender, System.EventArgs e)
        {
            var combobox = sender as ComboBox;
            // Closes the list as soon as it opens, so no item can be picked from it by drop-down.
            combobox.IsDropDownOpen = false;
        }
    }
}
