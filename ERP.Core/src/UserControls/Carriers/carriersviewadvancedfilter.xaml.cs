/*
 * Advanced filter panel for the carrier view: it can only be built from an existing
 * BaseViewFilterViewModel of CarrierItem, which it wraps in a CarriersViewAdvancedFilterViewModel
 * used as DataContext.
 */
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.Carriers;
using ERP.Database.Views;

namespace ERP.Core.UserControls.Carriers
{
    /// <summary>
    /// Logica di interazione per CarriersViewAdvancedFilter.xaml
    /// </summary>
    public partial class CarriersViewAdvancedFilter : DynaUserControl
    {
        public CarriersViewAdvancedFilter(BaseViewFilterViewModel<CarrierItem> baseViewFilterViewModel)
        {
            DataContext = new CarriersViewAdvancedFilterViewModel(baseViewFilterViewModel);
            InitializeComponent();
        }
    }
}
