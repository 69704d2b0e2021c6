/*
 * The constructor builds a PurchaseRequestsViewProductLinksViewModel for productId and sets it as
 * DataContext before InitializeComponent, so the XAML bindings resolve against it.
 */
using ERP.Core.ViewModels.PurchaseRequestsView;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PurchaseRequestsView
{
    /// <summary>
    /// Interaction logic for PurchaseRequestsViewBomLinks.xaml
    /// </summary>
    public partial class PurchaseRequestsViewBomLinks : UserControl
    {
        public PurchaseRequestsViewBomLinks(int productId)
        {
            DataContext = new PurchaseRequestsViewProductLinksViewModel(productId);
            InitializeComponent();
        }
    }
}
