/*
 * Code-behind that gives the control a fresh view model as its data context, then builds the
 * content defined in markup.
 */
using System.Windows;
using ERP.Core.ViewModels.ProductTransactionStatusManagement;
using Microsoft.Web.WebView2.Core;
using Microsoft.Win32;

namespace ERP.Core.UserControls.ProductTransactionStatusManagement
{
    /// <summary>
    /// Interaction logic for ProductTransactionStatusManagement.xaml
    /// </summary>
    public partial class ProductTransactionStatusManagement
    {

        public ProductTransactionStatusManagement()
        {
            // This is set before InitializeComponent, so bindings created while the markup loads
            // already resolve against this view model.
            DataContext = new ProductTransactionStatusManagementViewModel();
            InitializeComponent();
        }
    }
}
