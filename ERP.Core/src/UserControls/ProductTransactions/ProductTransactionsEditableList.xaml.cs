/*
 * Sets a new ProductTransactionsEditableListViewModel, constructed with true, as DataContext
 * before loading the markup, so each instance gets its own list view model.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactions
{
    /// <summary>
    /// Interaction logic for ProductTransactionsEditableList.xaml
    /// </summary>
    public partial class ProductTransactionsEditableList : DynaUserControl
    {
        public ProductTransactionsEditableList()
        {
            DataContext = new ViewModels.ProductTransactionsEditableListViewModel(true);
            InitializeComponent();
        }
    }
}
