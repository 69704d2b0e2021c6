/*
 * Code-behind for a UserControl whose only constructor loads its XAML content and sets no
 * DataContext in code.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductionOrderRowRoutingStatus
{

    public partial class ProductionOrderRowRoutingStatusViewList : UserControl, DynaUserControl
    {

        public ProductionOrderRowRoutingStatusViewList()
        {
            InitializeComponent();
        }
    }
}
