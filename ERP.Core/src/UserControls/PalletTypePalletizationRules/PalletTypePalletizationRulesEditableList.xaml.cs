/*
 * Displays the editable list of pallet type palletization rules; the constructor only loads the
 * XAML and sets no DataContext.
 */
namespace ERP.Core.UserControls.PalletTypePalletizationRules
{
    using System.Windows.Controls;

    public partial class PalletTypePalletizationRulesEditableList : System.Windows.Controls.UserControl, DynaUserControl
    {
        public PalletTypePalletizationRulesEditableList()
        {
            this.InitializeComponent();
        }
    }
}
