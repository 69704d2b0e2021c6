using System.Windows.Controls;

namespace ERP.Core.UserControls.PurchaseOrderRowsReports.DynamicLists
{
    /// <summary>
    /// Lógica de interacción para PurchaseOrderRowsReportDynamicList.xaml.
    /// </summary>
    public partial class PurchaseOrderRowsReportDynamicList : DynaUserControl
    {
        /// <summary>
        /// Lógica de interacción para PurchaseOrderRowsReportDynamicList.xaml.
        /// </summary>
        public PurchaseOrderRowsReportDynamicList()
        {
            // InitializeComponent builds the totals card and the DynaGrid from the XAML; no
            // DataContext is set here, so bindings resolve against whatever the hosting view
            // assigns.
            InitializeComponent();
        }
    }
}
