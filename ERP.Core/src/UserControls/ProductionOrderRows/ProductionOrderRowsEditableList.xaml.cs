/*
 * Code-behind that only loads the XAML content, setting no DataContext of its own.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductionOrderRows
{
    public partial class ProductionOrderRowsEditableList : DynaUserControl
    {
        public ProductionOrderRowsEditableList()
        {
            InitializeComponent();
        }
    }
}
