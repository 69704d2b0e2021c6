/*
 * Shows pallets for one or more production order rows, optionally narrowed to a product. Both
 * constructors pass these inputs to a ProductionOrderRowPalletsViewModel, which becomes the data
 * context.
 */
using ERP.Core.ViewModels.Orders;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace ERP.Core.UserControls.Pallets
{
    /// <summary>
    /// Interaction logic for ProductionOrderRowPallets.xaml
    /// </summary>
    public partial class ProductionOrderRowPallets : UserControl
    {
        public ProductionOrderRowPallets(List<int> productionOrderRowIds, int? productId = null)
        {
            // This is set before InitializeComponent so the view model is already in place when
            // the markup's bindings attach.
            DataContext = new ProductionOrderRowPalletsViewModel(productionOrderRowIds, productId);
            InitializeComponent();
        }
        public ProductionOrderRowPallets(int productionOrderRowId, int? productId = null)
        {
            // The single row id is wrapped in a one-element list, so id 7 becomes [7], and the
            // view model receives the same input shape as the list constructor.
            DataContext = new ProductionOrderRowPalletsViewModel(new List<int> { productionOrderRowId }, productId);
            InitializeComponent();
        }
    }
}
