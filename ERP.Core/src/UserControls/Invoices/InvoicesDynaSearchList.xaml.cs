/*
 * Code-behind that loads the XAML layout; it assigns no DataContext, so bindings depend on the
 * markup or the containing element.
 */
using ERP.Core.ViewModels.Invoices;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Invoices
{
    /// <summary>
    ///     Interaction logic for InvoicesDynaSearchList.xaml
    /// </summary>
    public partial class InvoicesDynaSearchList : UserControl
    {
        public InvoicesDynaSearchList()
        {
            InitializeComponent();
        }
    }
}
