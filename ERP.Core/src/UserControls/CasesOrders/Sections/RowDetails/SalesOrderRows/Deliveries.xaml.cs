/*
 * Code-behind for the deliveries control, a DynaUserControl. It only loads its markup, and its
 * data context comes from outside.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.CasesOrders.Sections.RowDetails.SalesOrderRows
{
    /// <summary>
    /// Interaction logic for Deliveries.xaml
    /// </summary>
    public partial class Deliveries : UserControl, DynaUserControl
    {
        public Deliveries()
        {
            InitializeComponent();
        }
    }
}
