/*
 * Code-behind for a user control that only loads its XAML markup and sets no view model.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.Invoices
{
    /// <summary>
    /// Interaction logic for InvoiceWindowActions.xaml
    /// </summary>
    public partial class InvoiceWindowActions : UserControl
    {
        public InvoiceWindowActions()
        {
            InitializeComponent();
        }
    }
}
