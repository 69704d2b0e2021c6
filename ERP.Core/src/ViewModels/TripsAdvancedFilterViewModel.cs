/*
 * Supplies a trip search filter with lazily built pickers for carriers, customers, customer
 * destinations and suppliers, plus cached deposit and trip status lists for its combo boxes. Each
 * picker and each list is built the first time its property is read, then reused for the life of
 * the filter. The pickers are given this filter's Window at that first read. The IsFromPickings
 * flag changes the status list, so it only takes effect if it is set before that list is first
 * read.
 */
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Advanced search filters for trips, also used from pickings.
    /// </summary>
    public class TripsAdvancedFilterViewModel : BaseAdvancedFilterViewModel<TripModel, Trip>
    {
        #region constructors 

        public TripsAdvancedFilterViewModel(BaseFilterViewModel<TripModel, Trip> searchViewModel, bool isFromPickings = false) 
            : base(searchViewModel)
        {
            // Must be set before TripStatusComboItems is first read, because that list is cached.
            IsFromPickings = isFromPickings;
        }

        #endregion

        #region view models 

        private CarriersSearchListViewModel _carriersSearchListViewModel;
        public CarriersSearchListViewModel CarriersSearchListViewModel
        {
            get
            {

                if (_carriersSearchListViewModel == null)
                {
                    // Unlike the pickers on the trip editor, this one starts with no carrier
                    // selected and has no add handler.
                    _carriersSearchListViewModel = new CarriersSearchListViewModel(this.Window);
                }
                return _carriersSearchListViewModel;
            }
        }

        private CustomersSearchListViewModel _customersSearchListViewModel;
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {

                if (_customersSearchListViewModel == null)
                {
                    _customersSearchListViewModel = new CustomersSearchListViewModel(this.Window);
                }
                return _customersSearchListViewModel;
            }
            // The setter replaces the cached picker without raising a change notification, so a
            // bound view keeps the old instance until it reads the property again.
            set
            {
                _customersSearchListViewModel = value;
            }
        }

        private CustomersDestinationsSearchListViewModel _customersDestinationsSearchListViewModel;
        public CustomersDestinationsSearchListViewModel CustomersDestinationsSearchListViewModel
        {
            get
            {

                if (_customersDestinationsSearchListViewModel == null)
                {
                    // There is no setter here, so this picker can only be the lazily built
                    // instance.
                    _customersDestinationsSearchListViewModel = new CustomersDestinationsSearchListViewModel(this.Window);
                }
                return _customersDestinationsSearchListViewModel;
            }
        }



        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {

                if (_suppliersSearchListViewModel == null)
                {
                    // Suppliers follow the same pattern as customers: built on first read,
                    // replaceable through the setter without a notification.
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(this.Window);
                }
                return _suppliersSearchListViewModel;
            }
            set
            {
                _suppliersSearchListViewModel = value;
            }
        }
        #endregion

        #region properties 

        /// <summary>
        /// A public field rather than a property, so bindings get no change notice. Setting it
        /// after TripStatusComboItems is cached changes nothing.
        /// </summary>
        public bool IsFromPickings;

        private Dictionary<int, string> _depositComboItems;
        public Dictionary<int, string> DepositComboItems
        {
            get
            {
                if (_depositComboItems == null)
                {
                    using (DepositModel depositModel = new DepositModel())
                    {
                        // Every non-deleted deposit, keyed by id and shown by description. No
                        // includes are needed because only scalar columns are read.
                        _depositComboItems = depositModel.GetEntities(x => !x.IsDeleted, null)
                                                                 .ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _depositComboItems;
            }
        }

        private Dictionary<int, string> _tripStatusComboItems;
        public Dictionary<int, string> TripStatusComboItems
        {
            get
            {
                if (_tripStatusComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // The "Chiuso" status is matched by name and left out from pickings, so
                        // closed trips cannot be chosen there.
                        if (IsFromPickings)
                        {
                            // Matches on the exact stored name. A status renamed in the combo box
                            // data would no longer be left out.
                            _tripStatusComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "TripStatus" && x.Name != "Chiuso", new List<string>() { "ComboBox" })
                                                                 .Select(x => new { Key = x.Id, Value = x.Name })
                                                                 .ToDictionary(x => x.Key, x => x.Value);
                        }
                        else
                        {
                            // Outside pickings, this is the same list the trip editor builds:
                            // every non-deleted "TripStatus" item, keyed by the id that a trip's
                            // StatusId holds.
                            _tripStatusComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "TripStatus", new List<string>() { "ComboBox" })
                                                                 .Select(x => new { Key = x.Id, Value = x.Name })
                                                                 .ToDictionary(x => x.Key, x => x.Value);
                        }
                    }
                }
                // Returns the cached list. Later changes to IsFromPickings or to the status data
                // only appear in a new filter instance.
                return _tripStatusComboItems;
            }
        }

        #endregion

        #region events handlers 

        /// <summary>
        /// Overridden with an empty body, so culture changes do not reload the cached combo lists.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, System.ComponentModel.PropertyChangedEventArgs args)
        {
            
        }
        
        #endregion
    }
}
