/*
 * Code-behind for the driver advanced filter, which wraps the given generic driver filter view
 * model in a DriversAdvancedFilterViewModel used as DataContext.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.Drivers;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Drivers
{
    /// <summary>
    /// Logica di interazione per DriversAdvancedFilter.xaml
    /// </summary>
    public partial class DriversAdvancedFilter : UserControl, DynaUserControl
    {
        public DriversAdvancedFilter()
        {
            InitializeComponent();
        }

        public DriversAdvancedFilter(BaseFilterViewModel<DriverModel, Database.Driver> searchViewModel)
        {
            // Unlike the customer filter, the view model is passed on without a cast, so no null
            // arises here from a type mismatch.
            DataContext = new DriversAdvancedFilterViewModel (searchViewModel);
            InitializeComponent();
        }
    }
}
