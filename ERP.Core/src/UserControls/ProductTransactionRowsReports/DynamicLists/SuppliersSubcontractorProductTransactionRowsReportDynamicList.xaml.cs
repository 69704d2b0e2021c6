using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactionRowsReports.DynamicLists
{
    /// <summary>
    /// The rows of the report, one line per movement row; its data context is the list of rows.
    /// </summary>
    public partial class SuppliersSubcontractorProductTransactionRowsReportDynamicList : UserControl, DynaUserControl
    {
        public SuppliersSubcontractorProductTransactionRowsReportDynamicList()
        {
            InitializeComponent();
        }
    }
}
