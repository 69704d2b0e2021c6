/*
 * A WPF user control that implements DynaUserControl and whose constructor builds its own view
 * model.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.ConsignmentStocks
{
    /// <summary>
    /// Interação lógica para ConsignmentStockAdd.xaml
    /// </summary>
    public partial class ConsignmentStockAdd : UserControl, DynaUserControl
    {
        public ConsignmentStockAdd()
        {
            // The view model is set before InitializeComponent so that bindings created from the
            // markup find it; both constructor arguments are passed as null.
            this.DataContext = new ViewModels.ConsignmentStockAddViewModel(null, null);
            InitializeComponent();
        }
    }
}
