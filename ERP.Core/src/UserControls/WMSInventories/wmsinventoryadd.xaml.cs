/*
 * Creates a new WMSInventoryAddViewModel as DataContext before loading the XAML, so bindings
 * resolve against it.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.WMSInventories
{
    public partial class WMSInventoryAdd : UserControl
    {
        public WMSInventoryAdd()
        {
            DataContext = new ViewModels.WMSInventories.WMSInventoryAddViewModel();

            InitializeComponent();
        }
    }
}
