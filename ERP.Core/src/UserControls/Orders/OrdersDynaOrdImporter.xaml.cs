/*
 * Order importer that owns an OrdersDynaOrdImporterViewModel. Its one mouse handler flags a
 * clicked order and makes it the view model's selected item.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using ERP.Core.ViewModels.DynaProductTransactions.DynaOutboundProductTransactions;
using DynaConnect.WebOrd.Requests.Orders;
using System.Windows.Input;

namespace ERP.Core.UserControls.Orders
{
    /// <summary>
    /// Interaction logic for OrdersDynaOrdImporter.xaml
    /// </summary>
    public partial class OrdersDynaOrdImporter : UserControl
    {
        public OrdersDynaOrdImporter()
        {
            DataContext = new OrdersDynaOrdImporterViewModel();
            InitializeComponent();
        }

        private void Grid_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Both casts use as, so a click from anything other than a Grid bound to a
            // DynaOrdOrder gives null and is ignored by the check below.
            var order = (sender as System.Windows.Controls.Grid)?.DataContext as DynaOrdOrder;

            if (order != null)
            {
                var viewModel = this.DataContext as OrdersDynaOrdImporterViewModel;
                order.IsSelected = true;
                viewModel.SelectedItem = order;
            }
        }
    }
}
