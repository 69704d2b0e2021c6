/*
 * Supplies the advanced trip filter with its lookup sources. Four search-list view models, for
 * customers, customer destinations, carriers and suppliers, are each created on first read and
 * bound to Window. Two id-to-text dictionaries, for trip statuses and deposits, are each queried
 * once and cached. The status dictionary depends on IsFromTripPickingsCustom, which the
 * constructor sets from its argument; because the result is cached, changing the flag after the
 * first read does not change the items.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.SuppliersView;
using ERP.Database;
using ERP.Database.Views;
using System.Data.Entity;
using ERP.Core.ViewModels.CustomersDestinations;

namespace ERP.Core.ViewModels.TripViews
{
    public class TripsViewAdvancedFilterViewModel : BaseViewAdvancedFilterViewModel<TripItem>
    {
        private CustomersDynaSearchListViewModel _customersSearchListViewModel;
        /// <summary>
        /// Created on first read with CanAddPermission turned off, as the supplier list is; the
        /// destination and carrier lists keep their default. Assigning null through the setter
        /// makes the next read build a new instance.
        /// </summary>
        public CustomersDynaSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    _customersSearchListViewModel = new CustomersDynaSearchListViewModel(Window);
                    _customersSearchListViewModel.CanAddPermission = false;
                }
                return _customersSearchListViewModel;
            }
            set => _customersSearchListViewModel = value;
        }

        private CustomersDestinationsDynaSearchListViewModel _customersDestinationsSearchListViewModel;
        /// <summary>
        /// Created on first read with Window; no permission setting is changed here.
        /// </summary>
        public CustomersDestinationsDynaSearchListViewModel CustomersDestinationsSearchListViewModel
        {
            get
            {
                if (_customersDestinationsSearchListViewModel == null)
                {
                    _customersDestinationsSearchListViewModel = new CustomersDestinationsDynaSearchListViewModel(Window);
                }
                return _customersDestinationsSearchListViewModel;
            }
            set => _customersDestinationsSearchListViewModel = value;
        }

        private CarriersSearchListViewModel _carriersSearchListViewModel;
        /// <summary>
        /// Follows the same create-on-first-read pattern, using the carrier search view model.
        /// </summary>
        public CarriersSearchListViewModel CarriersSearchListViewModel
        {
            get
            {
                if (_carriersSearchListViewModel == null)
                {
                    _carriersSearchListViewModel = new CarriersSearchListViewModel(Window);
                }
                return _carriersSearchListViewModel;
            }
            set => _carriersSearchListViewModel = value;
        }

        private SuppliersDynaSearchListViewModel _suppliersSearchListViewModel;
        /// <summary>
        /// Created on first read with CanAddPermission turned off. A value assigned through the
        /// setter is returned as is.
        /// </summary>
        public SuppliersDynaSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    _suppliersSearchListViewModel = new SuppliersDynaSearchListViewModel(Window);
                    _suppliersSearchListViewModel.CanAddPermission = false;
                }
                return _suppliersSearchListViewModel;
            }
            set => _suppliersSearchListViewModel = value;
        }

        private Dictionary<int, string> _tripStatusComboItems;
        /// <summary>
        /// Maps each non-deleted item of the "TripStatus" combo box to the text found under its
        /// NameResourceKey. ComboBoxItemModel is disposed after the query, and with no setter the
        /// dictionary lasts for the life of this instance.
        /// </summary>
        public Dictionary<int, string> TripStatusComboItems
        {
            get
            {
                if (_tripStatusComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // For the picking view, only the scheduled and picking statuses from
                        // TripModel are offered; otherwise every status is.
                        if (IsFromTripPickingsCustom == true)
                        {
                            // The "ComboBox" include lets the filter read ComboBox.Description.
                            // ToDictionary throws if two items share an Id.
                            _tripStatusComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "TripStatus" && (x.Id == TripModel.ScheduledStatusId || x.Id == TripModel.PickingStatusId), new List<string>() { "ComboBox" })
                            .Select(x => new { x.Id, Description = App.Resources.GetByKey(x.NameResourceKey) })
                            .ToDictionary(x => x.Id, x => x.Description);
                        }
                        else
                        {
                            _tripStatusComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "TripStatus", new List<string>() { "ComboBox" })
                            .Select(x => new { x.Id, Description = App.Resources.GetByKey(x.NameResourceKey) })
                            .ToDictionary(x => x.Id, x => x.Description);
                        }
                    }
                        
                }

                return _tripStatusComboItems;
            }
        }

        private Dictionary<int, string> _depositComboItems;
        /// <summary>
        /// Maps every non-deleted deposit Id to its Description. It is queried once through a
        /// DepositModel that is then disposed, and the result is cached.
        /// </summary>
        public Dictionary<int, string> DepositComboItems
        {
            get
            {
                if (_depositComboItems == null)
                {
                    using (var depositModel = new DepositModel())
                    {
                        _depositComboItems = depositModel.GetEntities(x => !x.IsDeleted)
                        .ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _depositComboItems;
            }
        }

        public bool IsFromTripPickingsCustom { get; set; }
        /// <summary>
        /// The base constructor runs before IsFromTripPickingsCustom is assigned, so the flag is
        /// false while it runs.
        /// </summary>
        public TripsViewAdvancedFilterViewModel(BaseViewFilterViewModel<TripItem> filterViewModel, bool isFromTripPickingsCustom = false) : base(filterViewModel) {
            IsFromTripPickingsCustom = isFromTripPickingsCustom;
        }
    }
}
