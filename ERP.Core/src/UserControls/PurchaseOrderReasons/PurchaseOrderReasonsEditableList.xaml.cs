/*
 * Editable purchase order reasons list that creates its own view model, passing true, and makes it
 * the DataContext before the XAML is built.
 */
namespace ERP.Core.UserControls.PurchaseOrderReasons
{
    using System.Windows;
    using System.Windows.Controls;
    using ERP.Core.Interfaces;
    using ERP.Core.ViewModels;

    /// <summary>
    /// Interaction logic for PurchaseOrderReasonsEditableList.xaml
    /// </summary>
    public partial class PurchaseOrderReasonsEditableList : UserControl, DynaUserControl
    {
        public PurchaseOrderReasonsEditableList()
        {
            DataContext = new PurchaseOrderReasonsEditableListViewModel(true);
            InitializeComponent();            
        }
    }
}
