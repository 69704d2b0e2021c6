/*
 * Advanced filter control for material pickings that wraps an existing production order row filter
 * view model.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;

namespace ERP.Core.UserControls.MaterialPickings
{
    /// <summary>
    ///     Lógica de interacción para MaterialPickingsAdvancedFilter.xaml
    /// </summary>
    public partial class MaterialPickingsAdvancedFilter : UserControl, DynaUserControl
    {
        /// <summary>
        /// Without a filter view model, no DataContext is set and bindings get no source from here.
        /// </summary>
        public MaterialPickingsAdvancedFilter()
        {
            InitializeComponent();
        }

        public MaterialPickingsAdvancedFilter(BaseFilterViewModel<ProductionOrderRowModel, ProductionOrderRow> filterViewModel)
        {
            // The caller's filter view model is wrapped rather than replaced, so filter changes
            // act on that shared instance.
            DataContext = new MaterialPickingsAdvancedFilterViewModel(filterViewModel);

            InitializeComponent();
        }
    }
}
