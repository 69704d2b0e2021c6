/*
 * Code-behind for adding customer consignment stock; its only constructor builds the add view
 * model with both arguments null, so no parent list or model is supplied.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.CustomerConsignmentStocks
{
    /// <summary>
    /// Interaction logic for CustomerConsignmentStockAdd.xaml
    /// </summary>
    public partial class CustomerConsignmentStockAdd : UserControl, DynaUserControl
    {
        public CustomerConsignmentStockAdd()
        {
            DataContext = new CustomerConsignmentStockAddViewModel(null, null);
            InitializeComponent();
        }
    }
}
