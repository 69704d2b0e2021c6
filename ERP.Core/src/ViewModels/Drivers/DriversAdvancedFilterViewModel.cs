/*
 * Advanced driver filter that adds the entries for a driver status combo box to its base filter.
 * The entries map the All, Active and Inactive values of DriversFilterViewModel.DriverStatus to
 * localized labels. The map is built on first read and then cached.
 */
using System.Collections.Generic;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels.Drivers
{
    /// <summary>
    /// View model filter to filter searchs of drivers
    /// </summary>
    public class DriversAdvancedFilterViewModel :
        BaseAdvancedFilterViewModel<DriverModel, Driver>
    {
        private Dictionary<DriversFilterViewModel.DriverStatus, string> _driverStatusComboItems;
        /// <summary>
        /// Get the list of driver status to put on search filter
        /// </summary>
        public Dictionary<DriversFilterViewModel.DriverStatus, string> DriverStatusComboItems
        {
            get
            {
                // Builds the map only once, and later reads return the same dictionary.
                if (_driverStatusComboItems == null)
                {
                    _driverStatusComboItems = new Dictionary<DriversFilterViewModel.DriverStatus, string>();
                    _driverStatusComboItems.Add(DriversFilterViewModel.DriverStatus.All, App.Resources.GetByKey("Entities.Drivers.Properties.ShowAll.Label"));
                    _driverStatusComboItems.Add(DriversFilterViewModel.DriverStatus.Active, App.Resources.GetByKey("Entities.QualityCatalog.Properties.OnlyShowActives.Label"));
                    _driverStatusComboItems.Add(DriversFilterViewModel.DriverStatus.Inactive, App.Resources.GetByKey("Entities.Drivers.Properties.OnlyShowInActives.Label"));
                }

                return _driverStatusComboItems;
            }
        }

        /// <summary>
        /// Hands the owning driver search filter view model to the base class.
        /// </summary>
        public DriversAdvancedFilterViewModel(BaseFilterViewModel<DriverModel, Driver> searchViewModel) : base(searchViewModel)
        {
        }
    }
}
