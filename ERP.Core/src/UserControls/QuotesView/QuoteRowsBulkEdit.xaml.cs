using System.Windows.Controls;

namespace ERP.Core.UserControls.QuotesView
{
    /// <summary>
    /// Interaction logic for QuoteRowsBulkEdit.xaml
    /// </summary>
    public partial class QuoteRowsBulkEdit : UserControl
    {
        /// <summary>
        /// Sets no DataContext; the bulk editor binds to whatever the host supplies.
        /// </summary>
        public QuoteRowsBulkEdit()
        {
            InitializeComponent();
        }
    }
}
