/*
 * Purchase catalog rows list that builds its XAML and stops hooked combo boxes from opening their
 * drop-downs.
 */
namespace ERP.Core.UserControls.PurchaseCatalogRows
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for PurchaseCatalogRowsList.xaml
    /// </summary>
    public partial class PurchaseCatalogRowsList : UserControl, DynaUserControl
    {
        public PurchaseCatalogRowsList()
        {
            this.InitializeComponent();
        }

        private void Combo_DropDownOpened(object sender, System.EventArgs e)
        {
            var combobox = sender as ComboBox;
            // Reversing the open state inside the DropDownOpened event keeps the list from staying
            // visible.
            combobox.IsDropDownOpen = false;
        }
    }
}
