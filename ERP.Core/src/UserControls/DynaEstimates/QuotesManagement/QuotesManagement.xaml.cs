/*
 * Code-behind for the quotes management control; it only loads its XAML and sets no data context
 * of its own.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaEstimates.QuotesManagement
{
    /// <summary>
    /// Interação lógica para QuotesManagement.xam
    /// </summary>
    public partial class QuotesManagement : UserControl
    {
        public QuotesManagement()
        {
            InitializeComponent();
        }
    }
}
