/*
 * Wraps a generic BomItem view filter in a BOM-specific advanced filter view model and binds the
 * control to it; a parameterless constructor exists for use without one.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database.Views;

namespace ERP.Core.UserControls.Boms
{
    /// <summary>
    /// Lógica de interacción para BomsViewAdvancedFilter.xaml
    /// </summary>
    public partial class BomsViewAdvancedFilter : UserControl, DynaUserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public BomsViewAdvancedFilter()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public BomsViewAdvancedFilter(BaseViewFilterViewModel<BomItem> searchViewModel)
        {
            // The as-cast yields null when searchViewModel is not a BomsViewFilterViewModel, and
            // that null is what BomsViewAdvancedFilterViewModel then receives.
            this.DataContext = new BomsViewAdvancedFilterViewModel(searchViewModel as BomsViewFilterViewModel);

            this.InitializeComponent();
        }
    }
}
