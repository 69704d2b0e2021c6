/*
 * Code-behind for the conversion-final control; it only loads the XAML and sets no DataContext.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductionOrderRowFinals
{
    /// <summary>
    /// Interaction logic for ConversionFinal.xaml
    /// </summary>
    public partial class ConversionFinal : UserControl
    {
        public ConversionFinal()
        {
            InitializeComponent();
        }
    }
}
