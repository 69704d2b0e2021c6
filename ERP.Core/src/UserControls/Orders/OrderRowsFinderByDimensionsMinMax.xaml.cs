/*
 * Only loads the XAML of a min/max dimension finder and sets no data context here, leaving that to
 * the host or markup.
 */
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Orders;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Orders
{
    public partial class OrderRowsFinderByDimensionsMinMax : UserControl, DynaUserControl
    {
        public OrderRowsFinderByDimensionsMinMax()
        {
            InitializeComponent();
        }
    }
}
