/*
 * Loads the XAML of a list control that implements DynaUserControl. It creates no view model, so
 * its bindings rely on the DataContext inherited from its host.
 */
using System.Windows;
using System.Windows.Controls;

using ERP.Core.ViewModels.UtilityDynaReport.PalletMovements;

namespace ERP.Core.UserControls.UtilityDynaReport.PalletMovementsUtility
{
    /// <summary>
    /// Interaction logic for PalletMovementsUtilityDetailedList.xaml
    /// </summary>
    public partial class PalletMovementsUtilityDetailedList : UserControl, DynaUserControl
    {
        public PalletMovementsUtilityDetailedList()
        {
            InitializeComponent();
        }
    }
}
