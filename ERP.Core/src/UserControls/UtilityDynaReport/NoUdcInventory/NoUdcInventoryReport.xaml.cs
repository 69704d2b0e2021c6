/*
 * Sets a new NoUdcInventoryViewModel as DataContext ahead of InitializeComponent, so every
 * NoUdcInventory instance gets its own view model.
 */
using ERP.Core.ViewModels;

using System.Windows.Controls;

namespace ERP.Core.UserControls.UtilityDynaReport.NoUdcInventory
{
    /// <summary>
    /// Lógica de interacción para NoUdcInventory.xaml
    /// </summary>
    public partial class NoUdcInventory : UserControl
    {
        public NoUdcInventory()
        {
            DataContext = new NoUdcInventoryViewModel();
            InitializeComponent();
        }
    }
}
