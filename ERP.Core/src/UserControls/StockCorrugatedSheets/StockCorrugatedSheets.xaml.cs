/*
 * Code-behind for a XAML-defined user control that implements DynaUserControl; the constructor
 * only loads its markup via InitializeComponent, with no other logic.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.StockCorrugatedSheets
{
    /// <summary>
    /// Interaction logic for StockCorrugatedSheets.xaml
    /// </summary>
    public partial class StockCorrugatedSheets : UserControl, DynaUserControl
    {
        public StockCorrugatedSheets()
        {
            InitializeComponent();
        }
    }
}
