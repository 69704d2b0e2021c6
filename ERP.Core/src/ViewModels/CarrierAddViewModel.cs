/*
 * Backs the dialog that creates a carrier. It exposes lookup lists for carrier types and vehicle
 * types, search lists for suppliers and cities, and inner editable lists for the carrier's drivers
 * and address books. Each of these is built lazily on first read and then cached. The inner lists
 * work on Model.Entity's collections and the dialog's DbContext, which is the same context
 * SaveAsync passes to Model.Save. After a successful save the source list is refreshed, a message
 * is queued on the window and the optional callback receives the carrier's id.
 */
using ERP.Core.ViewModels.AddressBooks;
using ERP.Core.ViewModels.CarriersDrivers;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.Models;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Domain;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// ViewModel for Add dialog Carrier Entity.
    /// </summary>
    public class CarrierAddViewModel : BaseAddViewModel<CarrierModel, Carrier>
    {
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        /// <summary>
        /// Created on first read with no preselected supplier, since a new carrier has none; the
        /// setter lets a caller replace the cached instance.
        /// </summary>
        public SuppliersSearchListViewModel SuppliersSearchListViewModel { get => _suppliersSearchListViewModel == null ? _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window) : _suppliersSearchListViewModel; set => _suppliersSearchListViewModel = value; }
        public int? SupplierId
        {
            get => Model.SupplierId;
            set
            {
                Model.SupplierId = value;
                //auto select the city
                if (!MathExtensions.IsNullOrZero(Model.Entity.CityId))
                {
                    // CityId is read only after Model.SupplierId has been assigned, so whatever
                    // city the entity holds at that point is selected in the city search list; a
                    // null or zero city skips the call and leaves the previous selection in place.
                    GeographicsSearchListViewModel.SetSelectedModel(Model.Entity.CityId.Value);
                }
                NotifyPropertyChanged(nameof(SupplierId));
            }
        }

        private GeographicsSearchListViewModel _geographicsSearchListViewModel;
        /// <summary>
        /// Also created lazily with no preselected city; SupplierId's setter reads this property,
        /// so the first supplier change can be what creates it.
        /// </summary>
        public GeographicsSearchListViewModel GeographicsSearchListViewModel { get => _geographicsSearchListViewModel == null ? _geographicsSearchListViewModel = new GeographicsSearchListViewModel(Window) : _geographicsSearchListViewModel; set => _geographicsSearchListViewModel = value; }


        private Dictionary<int, string> _carrierTypesComboItems;
        public Dictionary<int, string> CarrierTypesComboItems
        {
            get
            {
                if (_carrierTypesComboItems == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Opens its own short-lived context on the selected connection string
                        // rather than using the dialog's DbContext. It keeps only undeleted items
                        // of the combo box described as CarrierTypes and maps each item id to the
                        // text resolved from its resource key. The result is cached for the
                        // dialog's lifetime, so later changes to those items are not seen.
                        _carrierTypesComboItems = dbContext.ComboBoxItems.Where(x => !x.IsDeleted && x.ComboBox.Description == "CarrierTypes").ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
                    }
                }

                return _carrierTypesComboItems;
            }
        }

        private Dictionary<int, string> _vehicleTypesComboItems;
        public Dictionary<int, string> VehicleTypesComboItems
        {
            get
            {
                if (_vehicleTypesComboItems == null)
                {
                    using (var model = new VehicleTypeModel())
                    {
                        // Each text joins code and description, e.g. code TR and description Truck
                        // give "TR - Truck"; a null part concatenates as empty, so a null code
                        // yields " - Truck".
                        _vehicleTypesComboItems = model.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Val = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Val);
                    }
                }

                return _vehicleTypesComboItems;
            }
        }

        private CarriersDriversInnerEditableListViewModel _carriersDriversInnerEditableListViewModel;
        /// <summary>
        /// Shares Model, its CarrierDrivers collection and the dialog's DbContext, so driver rows
        /// edited here live in the context that SaveAsync hands to Model.Save.
        /// </summary>
        public CarriersDriversInnerEditableListViewModel CarriersDriversInnerEditableListViewModel { get => _carriersDriversInnerEditableListViewModel == null ? _carriersDriversInnerEditableListViewModel = new CarriersDriversInnerEditableListViewModel(Model, Model.Entity.CarrierDrivers, DbContext) : _carriersDriversInnerEditableListViewModel; }
        
        private AddressBooksInnerEditableListViewModel _addressBooksInnerEditableListViewModel;
        /// <summary>
        /// Works on the entity's AddressBooks in the same DbContext; nameof(Carrier) passes the
        /// literal text "Carrier".
        /// </summary>
        public AddressBooksInnerEditableListViewModel AddressBooksInnerEditableListViewModel { get => _addressBooksInnerEditableListViewModel == null ? _addressBooksInnerEditableListViewModel = new AddressBooksInnerEditableListViewModel(Model.Entity.AddressBooks, DbContext, nameof(Carrier)) : _addressBooksInnerEditableListViewModel; }
        /// <summary>
        /// Optional callback, null by default, that SaveAsync calls with the saved carrier's id so
        /// the code that opened the dialog can receive it.
        /// </summary>
        private Action<int> GetNewCarrierId { get; set; }

        public CarrierAddViewModel(IEditableListViewModel<CarrierModel, Carrier> editableListViewModel, CarrierModel entityModel, Action<int> getNewCarrierId = null) : base(editableListViewModel, entityModel)
        {
            GetNewCarrierId = getNewCarrierId;
        }
        /// <summary>
        /// Cancel UI Operations
        /// </summary>
        /// <returns></returns>
        public override async Task CancelAsync()
        {

        }

        /// <summary>
        /// Save entity<br />
        /// Return true if success otherwise false.
        /// </summary>
        /// <returns></returns>
        public override async Task<bool> SaveAsync()
        {
            // Model.Save returns the saved entity, or null when saving fails; the method contains
            // no await, so it runs to completion synchronously.
            var savedEntity = Model.Save(DbContext);
            if (savedEntity != null)
            {
                if (SourceEditableListViewModel != null)
                {
                    // Re-runs the source list's filter so the new carrier shows up there; the
                    // dialog can also be opened with no source list.
                    SourceEditableListViewModel.Filter();
                }
                // Dispatcher.Invoke runs the enqueue on the window's UI thread and waits for it to
                // finish.
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));

                // Called last, after the list refresh and the message, with Model.Entity.Id as it
                // stands once Save has returned.
                if (GetNewCarrierId != null) GetNewCarrierId(Model.Entity.Id);

                return true;
            }
            else
            {
                // On failure nothing is refreshed and the callback is not called.
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));
                return false;
            }
        }
    }
}
