/*
 * Code-behind for the corrugator final control, which only loads its XAML.
 */
namespace ERP.Core.UserControls.ProductionOrderRowFinals
{
    public partial class CorrugatorFinal : System.Windows.Controls.UserControl
    {
        public CorrugatorFinal()
        {
            this.InitializeComponent();
        }
    }
}
