/*
 * Code-behind for a WPF user control that only loads its XAML markup and sets no DataContext.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductionOrderRowRoutingStatus
{
    public partial class ProductionDataView : UserControl
    {
        public ProductionDataView()
        {
            InitializeComponent();
        }
    }
}
