/*
 * Backs the carriers view's advanced filter with two data sources: a vehicle type lookup read from
 * the database and a supplier search list. Each is created on its first read and kept for the life
 * of this view model.
 */
using System.Collections.Generic;
using System.Linq;
using ERP.Core.ViewModels.SuppliersView;
using ERP.Database;

namespace ERP.Core.ViewModels.Carriers
{
    public class CarriersViewAdvancedFilterViewModel : BaseViewAdvancedFilterViewModel<Database.Views.CarrierItem>
    {
        #region Class Variables

        private Dictionary<int, string> _vehicleTypeComboItems;
        private SuppliersDynaSearchListViewModel _suppliersDynaSearchListViewModel;

        #endregion Class variables




        #region Class Properties

        public Dictionary<int, string> VehicleTypeComboItems
        {
            get
            {
                // The lookup is loaded once, using a short-lived context on the selected
                // connection string, and deleted types are left out. Keys are vehicle type ids and
                // values are their descriptions. Later reads return the cached dictionary, so
                // types added afterwards appear only in a new instance.
                if (_vehicleTypeComboItems == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        _vehicleTypeComboItems = dbContext.VehicleTypes.Where(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _vehicleTypeComboItems;
            }
        }

        public SuppliersDynaSearchListViewModel SuppliersDynaSearchListViewModel
        {
            get
            {
                if (_suppliersDynaSearchListViewModel == null)
                {
                    // The search list is created with a null argument on first access and reused
                    // on every later read.
                    _suppliersDynaSearchListViewModel = new SuppliersDynaSearchListViewModel(null);
                }
                return _suppliersDynaSearchListViewModel;
            }

        }
        #endregion Class Properties

        #region Class Constructors

        public CarriersViewAdvancedFilterViewModel(BaseViewFilterViewModel<Database.Views.CarrierItem> filterViewModel) : base(filterViewModel)
        {
        }

        #endregion Class Constructors

    }
}
