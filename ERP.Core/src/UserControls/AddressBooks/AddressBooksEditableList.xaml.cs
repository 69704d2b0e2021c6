/*
 * Code-behind that only loads the XAML and sets no DataContext of its own, so it takes it from the
 * element tree.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.AddressBooks
{
    public partial class AddressBooksEditableList : System.Windows.Controls.UserControl, DynaUserControl
    {
        public AddressBooksEditableList()
        {
            InitializeComponent();
        }
    }
}
