/*
 * Loads the markup only. Unlike its neighbours it derives from plain UserControl, and it sets no
 * DataContext.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactions
{
    /// <summary>
    /// Interaction logic for ProductTransactionsDynaSearchList.xaml
    /// </summary>
    public partial class ProductTransactionsDynaSearchList : UserControl
    {
        public ProductTransactionsDynaSearchList()
        {
            InitializeComponent();
        }
    }
}
