/*
 * Backs the dialog that edits an existing carrier. The constructor loads the carrier by id into a
 * CarrierModel on the dialog's DbContext, eagerly including its drivers and its address books with
 * their details, and only then calls InitializeViewModel. Lookup lists and the inner driver and
 * address-book lists are created lazily from that loaded entity and cached. The supplier and city
 * search lists start with the entity's current supplier and city selected. SaveAsync saves through
 * the same context and refreshes the source list, while CancelAsync reloads the carrier from the
 * database.
 */
using ERP.Core.ViewModels.AddressBooks;
using ERP.Core.ViewModels.CarriersDrivers;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.Models;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Domain;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// ViewModel for Edit dialog Carrier Entity.
    /// </summary>
    public class CarrierEditViewModel : BaseEditViewModel<CarrierModel, Carrier>
    {
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        /// <summary>
        /// Preselects the carrier's current supplier; a null SupplierId becomes 0 through
        /// GetValueOrDefault.
        /// </summary>
        public SuppliersSearchListViewModel SuppliersSearchListViewModel { get => _suppliersSearchListViewModel == null ? _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Model.Entity.SupplierId.GetValueOrDefault(), Window) : _suppliersSearchListViewModel; set => _suppliersSearchListViewModel = value; }
        public int? SupplierId
        {
            get => Model.SupplierId; 
            set
            {
                Model.SupplierId = value;
                //auto select the city
                if (!MathExtensions.IsNullOrZero(Model.Entity.CityId))
                {
                    // CityId is read after the model has taken the new supplier, so the city the
                    // entity holds at that point is selected; a null or zero city skips the call
                    // and keeps the previous selection.
                    GeographicsSearchListViewModel.SetSelectedModel(Model.Entity.CityId.Value);
                }
                NotifyPropertyChanged(nameof(SupplierId));
            }
        }

        private GeographicsSearchListViewModel _geographicsSearchListViewModel;
        /// <summary>
        /// Preselects the entity's current city, or 0 when it has none; SupplierId's setter may be
        /// the first reader and so the one that creates it.
        /// </summary>
        public GeographicsSearchListViewModel GeographicsSearchListViewModel { get => _geographicsSearchListViewModel == null ? _geographicsSearchListViewModel = new GeographicsSearchListViewModel(Model.Entity.CityId.GetValueOrDefault(), Window) : _geographicsSearchListViewModel; set => _geographicsSearchListViewModel = value; }
        

        private Dictionary<int, string> _carrierTypesComboItems;
        public Dictionary<int, string> CarrierTypesComboItems
        {
            get
            {
                if(_carrierTypesComboItems == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Uses its own short-lived context on the selected connection string,
                        // independent of the dialog's DbContext. It is loaded once and cached,
                        // mapping each undeleted CarrierTypes item id to its localized text.
                        _carrierTypesComboItems = dbContext.ComboBoxItems.Where(x => !x.IsDeleted && x.ComboBox.Description == "CarrierTypes").ToDictionary(x=>x.Id, x=>App.Resources.GetByKey(x.NameResourceKey));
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
                        // Code and description are joined with " - ", e.g. code 7 and description
                        // Van give "7 - Van".
                        _vehicleTypesComboItems = model.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Val = x.Code + " - " + x.Description}).ToDictionary(x => x.Key, x => x.Val);
                    }
                }

                return _vehicleTypesComboItems;
            }
        }
        private Dictionary<int, string> _suppliersComboItems;
        public Dictionary<int, string> SuppliersComboItems
        {
            get
            {
                if (_suppliersComboItems == null)
                {
                    using (var model = new SupplierModel())
                    {
                        // A null name becomes an empty string, so each undeleted supplier still
                        // gets an entry keyed by its id. The model can be disposed right away
                        // because ToDictionary has already enumerated the query.
                        _suppliersComboItems = model.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Val = x.Name1 ?? "" }).ToDictionary(x => x.Key, x => x.Val);
                    }
                }

                return _suppliersComboItems;
            }
        }

        private CarriersDriversInnerEditableListViewModel _carriersDriversInnerEditableListViewModel;
        /// <summary>
        /// Built from the CarrierDrivers collection that the constructor's include list loads, and
        /// from the dialog's DbContext.
        /// </summary>
        public CarriersDriversInnerEditableListViewModel CarriersDriversInnerEditableListViewModel { get => _carriersDriversInnerEditableListViewModel == null ? _carriersDriversInnerEditableListViewModel = new CarriersDriversInnerEditableListViewModel(Model, Model.Entity.CarrierDrivers, DbContext) : _carriersDriversInnerEditableListViewModel; }
        
        private AddressBooksInnerEditableListViewModel _addressBooksInnerEditableListViewModel;
        /// <summary>
        /// Uses the address books loaded together with their details; nameof(Carrier) passes the
        /// literal text "Carrier".
        /// </summary>
        public AddressBooksInnerEditableListViewModel AddressBooksInnerEditableListViewModel { get => _addressBooksInnerEditableListViewModel == null ? _addressBooksInnerEditableListViewModel = new AddressBooksInnerEditableListViewModel(Model.Entity.AddressBooks, DbContext, nameof(Carrier)) : _addressBooksInnerEditableListViewModel; }
        

        public CarrierEditViewModel(IEditableListViewModel<CarrierModel, Carrier> editableListViewModel, int carrierId) : base(editableListViewModel, carrierId)
        {
            // Model is assigned here, after the base constructor has run, and every lazy property
            // above dereferences Model.Entity, so none of them may be read before this line. The
            // include paths evaluate to "CarrierDrivers" and "AddressBooks.AddressBookDetails", so
            // drivers and each address book's details load with the carrier.
            Model = new CarrierModel(carrierId, DbContext, new List<string>() { nameof(Model.Entity.CarrierDrivers), nameof(Model.Entity.AddressBooks) + "." + nameof(AddressBook.AddressBookDetails) });
            // Runs only once Model exists, so initialization sees the loaded carrier.
            InitializeViewModel();
        }

        /// <summary>
        /// Save entity<br />
        /// Return true if success otherwise false.
        /// </summary>
        /// <returns></returns>
        public override async Task<bool> SaveAsync()
        {
            // Returns the saved entity or null on failure; no await is used, so the work completes
            // synchronously.
            var savedEntity = Model.Save(DbContext);
            if (savedEntity != null)
            {
                if (SourceEditableListViewModel != null)
                {
                    SourceEditableListViewModel.Filter();
                }
                // The message is enqueued on the window's UI thread through Dispatcher.Invoke.
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));
                return true;
            }
            else
            {
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));
                return false;
            }
        }

        /// <summary>
        /// Discard changes by reloading the entity from the database
        /// </summary>
        /// <returns></returns>
        public override async Task CancelAsync()
        {
            // Reloads only the carrier's own entry, overwriting its unsaved values with the
            // database values; the inner driver and address-book lists are not reloaded by this
            // call.
            await DbContext.Entry(Model.Entity).ReloadAsync();
        }
    }
}
