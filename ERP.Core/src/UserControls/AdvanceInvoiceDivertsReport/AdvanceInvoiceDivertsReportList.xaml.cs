/*
 * Code-behind that only builds the report list's XAML and sets no DataContext, so its bindings use
 * the one inherited from the parent.
 */
using ERP.Core.UserControls.Styles.Components.Grids;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.AdvanceInvoiceDivertsReport
{
    public partial class AdvanceInvoiceDivertsReportList : UserControl
    {
        public AdvanceInvoiceDivertsReportList()
        {
            InitializeComponent();
        }
    }
}
