/*
 * Only loads the XAML of a dimension-based order-row finder and sets no data context here, so the
 * host or markup supplies one.
 */
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Orders;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Orders
{
    public partial class OrderRowsFinderByDimensions : UserControl, DynaUserControl
    {
        public OrderRowsFinderByDimensions()
        {
            InitializeComponent();
        }
    }
}
