/*
 * Wraps one carrier–driver model as an item of an editable list and lazily supplies a driver
 * search list that is seeded with the model's current driver.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.CarriersDrivers;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class CarriersDriversCollectionItemViewModel : BaseCollectionItemViewModel<CarrierDriverModel, CarrierDriver>
    {
        private DriversSearchListViewModel _driversSearchListViewModel;
        public DriversSearchListViewModel DriversSearchListViewModel
        {
            get
            {
                // The search list is created on first read and then reused, so a later change to
                // DriverId does not re-seed it.
                if (_driversSearchListViewModel == null)
                {
                    // A missing DriverId is passed as its type's default value, because
                    // GetValueOrDefault replaces null with that default.
                    _driversSearchListViewModel = new DriversSearchListViewModel(Model.Entity.DriverId.GetValueOrDefault(), Window);
                    _driversSearchListViewModel.isAddEnabled = true;
                }
                return _driversSearchListViewModel;
            }
        }
        public CarriersDriversCollectionItemViewModel(CarrierDriverModel model, DynaWindow window, ErpDatabaseContainer dbContext, CarriersDriversInnerEditableListViewModel carriersDriversInnerEditableListViewModel) : base(model, window, dbContext, carriersDriversInnerEditableListViewModel)
        {
        }
    }
}
