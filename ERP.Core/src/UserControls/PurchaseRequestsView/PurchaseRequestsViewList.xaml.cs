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
            // isConsume false makes this the ordinary list rather than the consume variant.
            DataContext = new PurchaseRequestsViewListViewModel(isConsume: false);
            InitializeComponent();
        }
    }
}
