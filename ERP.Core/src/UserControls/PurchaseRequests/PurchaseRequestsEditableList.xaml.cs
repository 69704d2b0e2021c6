/*
 * Editable list of purchase requests. It creates its own view model with searching allowed and
 * sets it as the data context before the markup loads.
 */
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PurchaseRequests
{
    /// <summary>
    /// Interaction logic for PurchaseRequestsEditableList.xaml
    /// </summary>
    public partial class PurchaseRequestsEditableList : UserControl, DynaUserControl
    {
        public PurchaseRequestsEditableList()
        {
            DataContext = new PurchaseRequestsEditableListViewModel(isSearchAllowed: true);
            InitializeComponent();
        }
    }
}
