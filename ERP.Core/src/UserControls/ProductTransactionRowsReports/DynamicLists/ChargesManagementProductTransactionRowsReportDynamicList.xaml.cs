/*
 * Code-behind for a WPF user control that takes part in the DynaUserControl contract while leaving
 * all layout to its XAML.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactionRowsReports.DynamicLists
{
    /// <summary>
    /// Lógica de interacción para ChargesManagementProductTransactionRowsReportDynamicList.xaml
    /// </summary>
    public partial class ChargesManagementProductTransactionRowsReportDynamicList : UserControl, DynaUserControl
    {
        public ChargesManagementProductTransactionRowsReportDynamicList()
        {
            // Loads the XAML-defined visual tree.
            InitializeComponent();
        }
    }
}
