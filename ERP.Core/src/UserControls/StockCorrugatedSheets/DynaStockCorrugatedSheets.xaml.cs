/*
 * Code-behind for a XAML-defined user control that also implements DynaUserControl; the
 * constructor only builds the declared markup through InitializeComponent.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.StockCorrugatedSheets
{
    /// <summary>
    /// Interaction logic for DynaStockCorrugatedSheets.xaml
    /// </summary>
    public partial class DynaStockCorrugatedSheets : UserControl, DynaUserControl
    {
        public DynaStockCorrugatedSheets()
        {
            InitializeComponent();
        }
    }
}
