/*
 * Only loads the XAML and sets no DataContext, so its bindings use the one inherited from the
 * host.
 */
using System.Windows.Controls;


namespace ERP.Core.UserControls.UtilityDynaReport.PalletMovementsUtility
{
    /// <summary>
    /// Interaction logic for PalletMovementsUtilityWindowActions.xaml
    /// </summary>
    public partial class PalletMovementsUtilityWindowActions : UserControl
    {
        public PalletMovementsUtilityWindowActions()
        {
            InitializeComponent();
            
        }
    }
}
