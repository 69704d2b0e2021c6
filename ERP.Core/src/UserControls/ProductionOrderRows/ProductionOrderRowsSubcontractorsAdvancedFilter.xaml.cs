/*
 * Code-behind whose full constructor wraps a filter view model over ProductionOrderRowModel and
 * Database.ProductionOrderRow in a new ProductionOrderRowsSubcontractorsAdvancedFilterViewModel
 * used as DataContext, while the parameterless constructor only loads XAML and keeps any inherited
 * DataContext.
 */
using System.Windows.Controls;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.ProductionOrderRows
{
    public partial class ProductionOrderRowsSubcontractorsAdvancedFilter : DynaUserControl
    {
        public ProductionOrderRowsSubcontractorsAdvancedFilter()
        {
            InitializeComponent();
        }

        public ProductionOrderRowsSubcontractorsAdvancedFilter(
            BaseFilterViewModel<Core.Models.ProductionOrderRowModel, Database.ProductionOrderRow> searchViewModel)
        {
            DataContext = new ProductionOrderRowsSubcontractorsAdvancedFilterViewModel(searchViewModel);
            InitializeComponent();
        }
    }
}
