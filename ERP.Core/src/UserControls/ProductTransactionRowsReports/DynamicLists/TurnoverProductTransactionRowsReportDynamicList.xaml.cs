/*
 * WPF code-behind whose only work is loading its XAML layout when an instance is created.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactionRowsReports.DynamicLists
{
    /// <summary>
    /// Lógica de interacción para TurnoverProductTransactionRowsReportDynamicList.xaml
    /// </summary>
    public partial class TurnoverProductTransactionRowsReportDynamicList : UserControl, DynaUserControl
    {
        public TurnoverProductTransactionRowsReportDynamicList()
        {
            // Builds the declared visual tree.
            InitializeComponent();
        }
    }
}
