using ERP.Core.ViewModels.PurchaseRequestsView;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PurchaseRequestsView
{
    /// <summary>
    /// Interaction logic for PurchaseRequestsViewList.xaml
    /// </summary>
    public partial class PurchaseRequestsViewList : UserControl
    {
        public PurchaseRequestsViewList()
        {
            // isSideList false makes this the main, full-page list rather than the side-panel
            // variant.
            DataContext = new PurchaseRequestsViewListViewModel(isSideList: false);
            InitializeComponent();
        }
    }
}
