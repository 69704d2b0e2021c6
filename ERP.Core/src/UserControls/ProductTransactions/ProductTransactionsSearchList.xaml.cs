/*
 * Search-list control for product transactions, whose constructor builds its view model from a
 * transaction id and an optional hosting window.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactions
{
    /// <summary>
    /// Logica di interazione per ProductTransactionsSearchList.xaml
    /// </summary>
    public partial class ProductTransactionsSearchList : UserControl, DynaUserControl
    {
        /// <summary>
        /// Leaves DataContext unset, so the control takes any DataContext inherited from its
        /// parent.
        /// </summary>
        public ProductTransactionsSearchList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The window is optional and is handed to the view model as given, including null.
        /// </summary>
        public ProductTransactionsSearchList(int productTransactionId, ApplicationFunctionalities.Templates.Windows.DynaWindow dynaWindow = null)
        {
            DataContext = new ProductTransactionsSearchListViewModel(productTransactionId, dynaWindow);

            InitializeComponent();
        }
    }
}
