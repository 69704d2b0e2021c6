/*
 * Only loads the XAML of a DynaUserControl list and takes its DataContext from the host element.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.UtilityDynaReport.PalletMovementsUtility
{
    /// <summary>
    /// Interaction logic for PalletMovementsUtilityList.xaml
    /// </summary>
    public partial class PalletMovementsUtilityList : UserControl, DynaUserControl
    {
        public PalletMovementsUtilityList()
        {
            InitializeComponent();
        }
    }
}
