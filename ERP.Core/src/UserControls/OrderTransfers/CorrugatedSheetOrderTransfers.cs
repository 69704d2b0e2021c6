/*
 * With ids, passes the production order row and the product to a new transfers view model, with
 * the third argument always true, and makes it the data context.
 */
using ERP.Core.Interfaces;
using ERP.Core.ViewModels;
using System.Windows.Controls;
using Grid = System.Windows.Controls.Grid;

namespace ERP.Core.UserControls.OrderTransfers
{
    /// <summary>
    /// Logica di interazione per CorrugatedSheetOrderTransfers.xaml
    /// </summary>
    public partial class CorrugatedSheetOrderTransfers : UserControl, DynaUserControl
    {
        public CorrugatedSheetOrderTransfers(int productionOrderRowId, int productId)
        {
            DataContext = new CorrugatedSheetOrderTransfersViewModel(productionOrderRowId, productId, true);

            InitializeComponent();
        }

        /// <summary>
        /// Sets no data context; bindings use the inherited or assigned one.
        /// </summary>
        public CorrugatedSheetOrderTransfers()
        {
            InitializeComponent();
        }
    }
}
