/*
 * Code-behind for the price selection control. It only loads its markup, and its data context
 * comes from the hosting element.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.CasesOrders.Sections.RowDetails.SalesOrderRows
{
    /// <summary>
    /// Interaction logic for PriceSelection.xaml
    /// </summary>
    public partial class PriceSelection : UserControl
    {
        public PriceSelection()
        {
            InitializeComponent();
        }
    }
}
