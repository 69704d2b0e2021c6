/*
 * Code-behind whose constructor only calls InitializeComponent to build the markup-defined
 * content, setting no data context of its own.
 */
using ERP.Core.ViewModels.Suppliers;
using System.Windows;

namespace ERP.Core.UserControls.ProductTransactionStatusManagement
{
    /// <summary>
    /// Interaction logic for InvoiceStatusManagementList.xaml
    /// </summary>
    public partial class InvoiceStatusManagementList
    {
        public InvoiceStatusManagementList()
        {
            InitializeComponent();
        }
    }
}
