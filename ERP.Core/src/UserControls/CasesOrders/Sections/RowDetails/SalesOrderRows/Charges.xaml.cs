/*
 * Code-behind for the charges control, a DynaUserControl. It only loads its markup, and its data
 * context comes from outside.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.CasesOrders.Sections.RowDetails.SalesOrderRows
{
    /// <summary>
    /// Interaction logic for Charges.xaml
    /// </summary>
    public partial class Charges : UserControl, DynaUserControl
    {
        public Charges()
        {
            InitializeComponent();
        }
    }
}
