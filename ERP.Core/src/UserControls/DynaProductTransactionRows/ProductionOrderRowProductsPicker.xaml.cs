/*
 * Picker for the products of one production order row, whose view model reads through the database
 * context it is given.
 */
using ERP.Core.ViewModels.DynaProductTransactionRows;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaProductTransactionRows
{
    public partial class ProductionOrderRowProductsPicker : UserControl
    {
        public ProductionOrderRowProductsPicker()
        {
            this.InitializeComponent();
        }

        public ProductionOrderRowProductsPicker(int productionOrderRowId, ErpDatabaseContainer dbContext)
        {
            // Both the row id and the context go to the view model before the XAML loads, so
            // bindings resolve against it.
            this.DataContext = new ProductionOrderRowProductsPickerViewModel(productionOrderRowId, dbContext);
            
            this.InitializeComponent();
        }
    }
}
