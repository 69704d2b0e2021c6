/*
 * Search list for product transaction reasons. It builds no view model, so its bindings rely on a
 * data context that is inherited or set by the caller.
 */
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactionReasons
{
    /// <summary>
    /// Interaction logic for ProductTransactionReasonsDynaSearchList.xaml
    /// </summary>
    public partial class ProductTransactionReasonsDynaSearchList : UserControl
    {
        public ProductTransactionReasonsDynaSearchList()
        {
            InitializeComponent();
        }
    }
}
