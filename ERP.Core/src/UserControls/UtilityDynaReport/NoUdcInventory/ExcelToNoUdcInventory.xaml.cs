/*
 * Gives the control a fresh ExcelToNoUdcInventoryViewModel as DataContext and sets it before
 * InitializeComponent, so each instance binds to its own view model.
 */
using ERP.Core.ViewModels.UtilityDynaReport.NoUdcInventory;

using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.UtilityDynaReport.NoUdcInventory
{
    /// <summary>
    /// Interaction logic for ExcelToNoUdcInventory.xaml
    /// </summary>
    public partial class ExcelToNoUdcInventory : UserControl
    {
        public ExcelToNoUdcInventory()
        {
            DataContext = new ExcelToNoUdcInventoryViewModel();
            InitializeComponent();
        }
    }
}
