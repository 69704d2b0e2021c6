/*
 * Loads the markup only. No DataContext is set here, so it must come from elsewhere, such as
 * inheritance from the parent.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactions
{
    /// <summary>
    /// Interaction logic for ProductTransactionAdd.xaml
    /// </summary>
    public partial class ProductTransactionAdd : DynaUserControl
    {
        public ProductTransactionAdd()
        {
            InitializeComponent();
        }
    }
}
