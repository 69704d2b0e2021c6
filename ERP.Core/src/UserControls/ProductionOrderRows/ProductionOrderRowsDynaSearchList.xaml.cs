using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductionOrderRows
{
    /// <summary>
    /// The production order rows' search list.
    /// </summary>
    public partial class ProductionOrderRowsDynaSearchList : UserControl, DynaUserControl
    {
        /// <summary>
        /// Leaves DataContext unset; the search list view model opening it hands itself in.
        /// </summary>
        public ProductionOrderRowsDynaSearchList()
        {
            InitializeComponent();
        }
    }
}
