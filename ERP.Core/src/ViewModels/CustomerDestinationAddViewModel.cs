/*
 * Backs the form that adds or edits one customer destination held in a parent inner editable list.
 * Lookup lists and child lists are built on the first property read and then cached in a field.
 * The combo dictionaries load non-deleted rows through short-lived model objects. Changing the
 * city clears the cached transport areas, so the next read queries them again. Saving calls
 * SetCode, puts the entity into the source list's parent collection if it is absent, and raises a
 * change notification on that list. Dispose releases the child view models that were created.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.ViewModels.DestinationTimetables;
using ERP.Core.ViewModels.AddressBooks;

namespace ERP.Core.ViewModels
{
    public class CustomerDestinationAddViewModel : BaseAddViewModel<CustomerDestinationModel, CustomerDestination>
    {
        #region Fields
        /// <summary>
        /// Built on first read from the destination's city id at that moment; later city changes do
        /// not rebuild it.
        /// </summary>
        private GeographicsSearchListViewModel _geographicsSearchListViewModel;

        private PalletTypesSearchListViewModel _palletTypesSearchListViewModel;

        /// <summary>
        /// A null dictionary means the list has not been loaded yet; each getter fills its field
        /// once and then returns the cached instance.
        /// </summary>
        private Dictionary<int, string> _salesAgentComboItems;
        private Dictionary<int, string> _palletServicesComboItems;
        private Dictionary<int, string> _transportAreaComboItems;
        private Dictionary<int, string> _vehicleTypesComboItems;
        private Dictionary<int, string> _vehicleUnloadTypesComboItems;
        private Dictionary<int, string> _wrappingTypesComboItems;
        private Dictionary<int, string> _strappingTypesComboItems;

        private AddressBooksInnerEditableListViewModel _addressBooksInnerEditableListViewModel;
        private DestinationTimetablesInnerEditableListViewModel _destinationTimetablesInnerEditableListViewModel;
        /// <summary>
        /// Set to true only by SaveAsync and never reset in this class.
        /// </summary>
        public bool HasSaved;
        /// <summary>
        /// Lets Dispose run its cleanup only once.
        /// </summary>
        private bool disposedValue;
        #endregion

        #region Attributes

        /// <summary>
        /// The setter drops the cached transport areas and notifies TransportAreaComboItems, so the
        /// binding reads that getter again and gets a list filtered by the new city. Only
        /// TransportAreaComboItems is notified, not this property.
        /// </summary>
        public int CustomerDestinationCityId
        {
            get
            {
                return Model.Entity.Destination.CityId;
            }
            set
            {
                    Model.Entity.Destination.CityId = value;
                    _transportAreaComboItems = null;
                    NotifyPropertyChanged(nameof(TransportAreaComboItems));
            }
        }

        /// <summary>
        /// Clearing the flag also nulls WrappingTypeId, so an unwrapped destination keeps no
        /// wrapping type. Setting it to true leaves any existing type unchanged.
        /// </summary>
        public bool IsPalletWrapped
        {
            get
            {
                return Model.Entity.Destination.IsPalletWrapped;
            }
            set
            {
                Model.Entity.Destination.IsPalletWrapped = value;
                if(!value)
                    Model.Entity.Destination.WrappingTypeId = null;
                NotifyPropertyChanged(nameof(IsPalletWrapped));
            }
        }

        /// <summary>
        /// Follows the same rule as IsPalletWrapped: false nulls StrappingTypeId, and true keeps
        /// it.
        /// </summary>
        public bool IsPalletStrapped
        {
            get
            {
                return Model.Entity.Destination.IsPalletStrapped;
            }
            set
            {
                Model.Entity.Destination.IsPalletStrapped = value;
                if (!value)
                    Model.Entity.Destination.StrappingTypeId = null;
                NotifyPropertyChanged(nameof(IsPalletStrapped));
            }
        }

        /// <summary>
        /// Built lazily with the current city id and window. The setter can replace the cached
        /// instance.
        /// </summary>
        public GeographicsSearchListViewModel GeographicsSearchListViewModel
        {
            get
            {
                if (_geographicsSearchListViewModel == null)
                    _geographicsSearchListViewModel = new GeographicsSearchListViewModel(Model.Entity.Destination.CityId, Window);
                return _geographicsSearchListViewModel;
            }

            set
            {
                _geographicsSearchListViewModel = value;
            }
        }

        /// <summary>
        /// GetValueOrDefault passes 0 when the destination has no pallet type yet.
        /// </summary>
        public PalletTypesSearchListViewModel PalletTypesSearchListViewModel
        {
            get
            {
                if (_palletTypesSearchListViewModel == null)
                    _palletTypesSearchListViewModel = new PalletTypesSearchListViewModel(Model.Entity.Destination.PalletTypeId.GetValueOrDefault(), Window);
                return _palletTypesSearchListViewModel;
            }
        }

    
        /// <summary>
        /// Each entry is keyed by Id and labelled "Code - Description". For example, code "A1" with
        /// description "North" gives "A1 - North". The model object is disposed as soon as the
        /// dictionary is built.
        /// </summary>
        public Dictionary<int, string> SalesAgentComboItems
        {
            get
            {
                if (_salesAgentComboItems == null)
                    using (SalesAgentModel salesAgentModel = new SalesAgentModel())
                        _salesAgentComboItems = salesAgentModel.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => string.Concat(x.Code, " - ", x.Description));
                return _salesAgentComboItems;
            }
        }

        /// <summary>
        /// Keeps only items whose parent ComboBox description is "PalletServices". The "ComboBox"
        /// navigation is included, and each label is the resource text looked up by the item's
        /// NameResourceKey.
        /// </summary>
        public Dictionary<int, string> PalletServiceComboItems
        {
            get
            {
                if (_palletServicesComboItems == null)
                    using (ComboBoxItemModel comboBoxModel = new ComboBoxItemModel())
                    {
                        _palletServicesComboItems = comboBoxModel.GetEntities(x => !x.IsDeleted
                        && x.ComboBox.Description == "PalletServices",
                            new List<string> { "ComboBox" }).
                        Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey, null, null) }).
                        ToDictionary(x => x.Key, x => x.Value);
                    }
                return _palletServicesComboItems;
            }
        }
        /// <summary>
        /// If any non-deleted transport area belongs to the current city, only those areas are
        /// listed. Otherwise every non-deleted area is listed. For example, a city with no areas of
        /// its own gets the full list rather than an empty one. The existence check queries
        /// DbContext directly, and the load goes through the model.
        /// </summary>
        public Dictionary<int, string> TransportAreaComboItems
        {
            get
            {
                if (_transportAreaComboItems == null)
                    using (TransportAreaModel transportAreaModel = new TransportAreaModel())
                    {
                        if(DbContext.TransportAreas.Any(x => x.CityId == CustomerDestinationCityId && !x.IsDeleted))
                            _transportAreaComboItems = transportAreaModel.GetEntities(x => !x.IsDeleted && x.CityId == CustomerDestinationCityId).ToDictionary(x => x.Id, x => x.Description);
                        else
                            _transportAreaComboItems = transportAreaModel.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Description);
                    }
                return _transportAreaComboItems;
            }
        }

        /// <summary>
        /// Builds the same "Code - Description" labels as the other lookups, going through an
        /// anonymous key/value projection.
        /// </summary>
        public Dictionary<int, string> VehicleTypesComboItems
        {
            get
            {
                if (_vehicleTypesComboItems == null)
                    using (VehicleTypeModel vehicleTypeModel = new VehicleTypeModel())
                        _vehicleTypesComboItems = vehicleTypeModel.GetEntities(x => !x.IsDeleted).
                        Select(x => new { Key = x.Id, Value = string.Concat(x.Code, " - ", x.Description) })
                        .ToDictionary(x => x.Key, x => x.Value);
                return _vehicleTypesComboItems;
            }
        }

        /// <summary>
        /// Keeps only items under the "VehicleUnloadTypes" combo. A null resource text becomes an
        /// empty string, so every key gets a non-null label.
        /// </summary>
        public Dictionary<int, string> VehicleUnloadTypesComboItems
        {
            get
            {
                if (_vehicleUnloadTypesComboItems == null)
                    using (ComboBoxItemModel comboBoxModel = new ComboBoxItemModel())
                    {
                        _vehicleUnloadTypesComboItems = comboBoxModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "VehicleUnloadTypes").Select(x => new { Key = x.Id, Value = App.Resources.GetByKey(x.NameResourceKey, null, null) ?? "" }).ToDictionary(x => x.Key, x => x.Value);
                    }
                return _vehicleUnloadTypesComboItems;
            }
        }


        /// <summary>
        /// Non-deleted wrapping types, labelled "Code - Description" and keyed by Id.
        /// </summary>
        public Dictionary<int, string> WrappingTypesComboItems
        {
            get
            {
                if (_wrappingTypesComboItems == null)
                    using (WrappingTypeModel wrappingTypeModel = new WrappingTypeModel())
                        _wrappingTypesComboItems = wrappingTypeModel.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => string.Concat(x.Code, " - ", x.Description));
                return _wrappingTypesComboItems;
            }
        }

        /// <summary>
        /// Non-deleted strapping types, labelled in the same "Code - Description" format.
        /// </summary>
        public Dictionary<int, string> StrappingTypesComboItems
        {
            get
            {
                if (_strappingTypesComboItems == null)
                    using (StrappingTypeModel strappingTypeModel = new StrappingTypeModel(null))
                        _strappingTypesComboItems = strappingTypeModel.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => string.Concat(x.Code, " - ", x.Description));
                return _strappingTypesComboItems;
            }
        }

        /// <summary>
        /// Wraps the destination's own AddressBooks collection and shares the source inner list's
        /// DbContext, passing "Customer" as the third argument.
        /// </summary>
        public AddressBooksInnerEditableListViewModel AddressBooksInnerEditableListViewModel
        {
            get
            {
                if (_addressBooksInnerEditableListViewModel == null)
                    _addressBooksInnerEditableListViewModel = new AddressBooksInnerEditableListViewModel(Model.Entity.Destination.AddressBooks,
                        SourceInnerEditableListViewModel.DbContext, "Customer");
                return _addressBooksInnerEditableListViewModel;
            }
        }

        /// <summary>
        /// Wraps the destination's DestinationTimetables collection and uses this view model's
        /// DbContext.
        /// </summary>
        public DestinationTimetablesInnerEditableListViewModel DestinationTimetablesInnerEditableListViewModel
        {
            get
            {
                if (_destinationTimetablesInnerEditableListViewModel == null)
                    _destinationTimetablesInnerEditableListViewModel = new DestinationTimetablesInnerEditableListViewModel(Model.Entity.Destination.DestinationTimetables, DbContext);
                return _destinationTimetablesInnerEditableListViewModel;
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Opens the form from a top-level editable list. All setup is done by the base class.
        /// </summary>
        public CustomerDestinationAddViewModel(IEditableListViewModel<CustomerDestinationModel, CustomerDestination> editableListViewModel, CustomerDestinationModel entityModel) : base(editableListViewModel, entityModel)
       {
        }

        /// <summary>
        /// Opens the form from an inner editable list. All setup is done by the base class.
        /// </summary>
        public CustomerDestinationAddViewModel(BaseInnerEditableListViewModel<CustomerDestinationModel, CustomerDestination> innerEditableListViewModel, CustomerDestinationModel entityModel) : base(innerEditableListViewModel, entityModel)
        {
        }
        #endregion

        #region Methods       

        /// <summary>
        /// Empty override: cancelling rolls nothing back in this class.
        /// </summary>
        public async override Task CancelAsync()
        {
        }

        /// <summary>
        /// SetCode runs before the entity is placed in the collection. The Contains check stops a
        /// duplicate entry when an entity that is already listed is saved again, so saving the same
        /// destination twice still leaves one entry. Notifying ModelsList makes the parent list
        /// refresh. The method always returns true.
        /// </summary>
        public async override Task<bool> SaveAsync()
        {
            Model.SetCode();
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            }
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
            HasSaved = true;
            return true;
        }
        #endregion

        /// <summary>
        /// base.Dispose runs first. disposedValue is set whether or not disposing is true, so a
        /// second call skips the cleanup. Child view models are disposed only if they were created.
        /// The dictionaries are simply set to null.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);            
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (_geographicsSearchListViewModel != null)
                    {
                        _geographicsSearchListViewModel.Dispose();
                        _geographicsSearchListViewModel = null;
                    }
                    if (_palletServicesComboItems != null)
                    {                        
                        _palletServicesComboItems = null;
                    }
                    if (_transportAreaComboItems != null)
                    {
                        _transportAreaComboItems = null;
                    }
                    if (_vehicleTypesComboItems != null)
                    {
                        _vehicleTypesComboItems = null;
                    }
                    if (_addressBooksInnerEditableListViewModel != null)
                    {
                        _addressBooksInnerEditableListViewModel.Dispose();
                        _addressBooksInnerEditableListViewModel = null;
                    }
                    if (_destinationTimetablesInnerEditableListViewModel != null)
                    {
                        _destinationTimetablesInnerEditableListViewModel.Dispose();
                        _destinationTimetablesInnerEditableListViewModel = null;
                    }

                }
            }
            disposedValue = true;
        }
    }
}
