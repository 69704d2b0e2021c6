/*
 * Code-behind for the sales conditions control, a DynaUserControl. It only loads its markup, and
 * its data context comes from outside.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.CasesOrders.Sections.RowDetails.SalesOrderRows
{
    /// <summary>
    /// Interaction logic for SalesConditions.xaml
    /// </summary>
    public partial class SalesConditions : UserControl, DynaUserControl
    {
        public SalesConditions()
        {
            InitializeComponent();
        }
    }
}
