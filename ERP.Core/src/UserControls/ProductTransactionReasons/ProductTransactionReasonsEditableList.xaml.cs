/*
 * Editable list of product transaction reasons. It always builds its own view model, passing true
 * to its constructor, and sets that view model as the data context before the markup loads.
 */
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactionReasons
{
    /// <summary>
    /// Interaction logic for ProductTransactionReasonsEditableList.xaml
    /// </summary>
    public partial class ProductTransactionReasonsEditableList : UserControl, DynaUserControl
    {
        public ProductTransactionReasonsEditableList()
        {
            DataContext = new ProductTransactionReasonsEditableListViewModel(true);
            InitializeComponent();
        }
    }
}
