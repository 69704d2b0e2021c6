/*
 * Hosts the advanced filter for the prototypes view, wrapping the caller's filter view model over
 * PrototypeItem rows in a PrototypesViewAdvancedFilterViewModel used as DataContext.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.Prototypes;
using ERP.Database.Views;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Prototypes
{
    /// <summary>
    /// Lógica de interacción para PrototypesViewAdvancedFilter.xaml
    /// </summary>
    public partial class PrototypesViewAdvancedFilter : UserControl, DynaUserControl
    {
        /// <summary>
        /// Leaves DataContext unset, so bindings use the context inherited from the element tree.
        /// </summary>
        public PrototypesViewAdvancedFilter()
        {
            InitializeComponent();
        }

        public PrototypesViewAdvancedFilter(BaseViewFilterViewModel<PrototypeItem> filterViewModel)
        {
            DataContext = new PrototypesViewAdvancedFilterViewModel(filterViewModel);

            InitializeComponent();
        }
    }
}
