/*
 * Code-behind for a production order row's finals control, which has no parameterless constructor,
 * so it must be created with a row id.
 */
namespace ERP.Core.UserControls.ProductionOrderRowFinals
{
    using ERP.Core.ViewModels.ProductionOrderRowFinals;
    using System.Windows.Controls;

    public partial class ProductionOrderRowFinals : UserControl
    {
        public ProductionOrderRowFinals(int productionOrderRowId)
        {
            // The row id goes to the view model, which becomes the data context before the XAML
            // loads.
            this.DataContext = new ProductionOrderRowFinalsViewModel(productionOrderRowId);

            this.InitializeComponent();
        }
    }
}
