/*
 * Dialog for closing production and sales. The constructor wraps the given production order row
 * collection in a new view model and then loads the XAML.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using ERP.Core.ViewModels.ProductionManager;

namespace ERP.Core.UserControls.ProductionManager
{
    /// <summary>
    /// Logica di interazione per ProductionManagerCloseProdSales.xaml
    /// </summary>
    public partial class ProductionManagerCloseProdSales : UserControl, DynaUserControl
    {
        public ProductionManagerCloseProdSales(IEnumerable<ProductionOrderRowManagement> sourceCollection)
        {
            // Set before InitializeComponent so bindings see the collection-backed view model on
            // load.
            this.DataContext = new ProductionManagerCloseProdSalesViewModel(sourceCollection);
            InitializeComponent();            
        }        
    }
}
