/*
 * A WPF filter control for MaterialPickingItem rows whose DataContext wraps a caller-supplied
 * filter view model.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.MaterialPickings;
using ERP.Database;
using ERP.Database.Views;
using System.Windows.Controls;

namespace ERP.Core.UserControls.MaterialPickings
{
    /// <summary>
    /// Logica di interazione per MaterialPickingsViewAdvancedFilter.xaml
    /// </summary>
    public partial class MaterialPickingsViewAdvancedFilter : UserControl
    {
        public MaterialPickingsViewAdvancedFilter()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The shared filter view model is passed into a new
        /// MaterialPickingsViewAdvancedFilterViewModel, which becomes the DataContext before the
        /// XAML loads and binds.
        /// </summary>
        public MaterialPickingsViewAdvancedFilter(BaseViewFilterViewModel<MaterialPickingItem> filterViewModel)
        {
            DataContext = new MaterialPickingsViewAdvancedFilterViewModel(filterViewModel);
            InitializeComponent();
        }
    }
}
