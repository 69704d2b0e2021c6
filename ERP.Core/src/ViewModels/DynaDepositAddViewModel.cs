/*
 * Backs the add and edit window for a deposit record. Lookup dictionaries mapping id to display
 * text are each queried once on first read and then cached. The deposit's address book, location
 * and loading-zone lists are built lazily over the entity's own collections and this view model's
 * DbContext. Country, region, province and city form a cascade: setting a Loaded…Id clears the
 * next level's cache and raises its change notification, and the next read queries that level
 * filtered by the new id. Saving goes through the model, then the source list is refiltered and a
 * message is queued on the window.
 */
using System.Linq;
using System.Threading.Tasks;

using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.ViewModels.AddressBooks;
using ERP.Core.ViewModels.DynaDepositLoadingZones;
using ERP.Database;
using ERP.Core.Models;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using System.Collections.Generic;
using System.Windows.Threading;

namespace ERP.Core.ViewModels
{
    public class DynaDepositAddViewModel : BaseAddViewModel<DepositModel, Database.Deposit>
    {
        #region Fields
        /// <summary>
        /// Each dictionary field stays null until its property is first read, and null is what
        /// makes the getter query the database.
        /// </summary>
        private Dictionary<int, string> _depositTypeComboItems;
        private Dictionary<int, string> _qualityDepositComboItems;
        private Dictionary<int, string> _counterComboItems;
        private Dictionary<int, string> _countryComboItems;
        /// <summary>
        /// Selected ids in the geographic cascade; each one filters the level below it.
        /// </summary>
        private int _loadedCountryId;
        private int _loadedRegionId;
        private Dictionary<int, string> _regionComboItems;
        private int _loadedProvinceId;
        private Dictionary<int, string> _provinceComboItems;
        private Dictionary<int, string> _cityComboItems;
        private Dictionary<int, string> _businessUnitsComboItems;
        private Dictionary<int, string> _seriesComboItems;
        private Dictionary<int, string> _transferTransactionTypesComboItems;
        private AddressBooksInnerEditableListViewModel _addressBooksInnerEditableListViewModel;
        private DynaDepositLocationsInnerEditableListViewModel _dynaDepositLocationsInnerEditableListViewModel;
        private DynaDepositLoadingZonesInnerEditableListViewModel _dynaDepositLoadingZonesInnerEditableListViewModel;
        private GeographicsSearchListViewModel _geographicsSearchListViewModel;
        #endregion
        #region Properties
        public Dictionary<int, string> DepositTypeComboItems
        {
            get
            {
                if (_depositTypeComboItems == null)
                {
                    using (var model = new ComboBoxItemModel())
                    {
                        // Picks items of the combo box described as DepositTypes and labels each
                        // through a resource lookup by its key, passing the stored Name along with
                        // the key.
                        _depositTypeComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "DepositTypes").ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
                    }
                }

                return _depositTypeComboItems;
            }
        }
        public Dictionary<int, string> QualityDepositComboItems
        {
            get
            {
                if (_qualityDepositComboItems == null)
                {
                    using (var model = new DepositModel())
                    {
                        // The quality type id comes from application settings, so the list holds
                        // only deposits of that configured type, shown as Code - Description.
                        var depositQualityTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositTypes:Quality");

                        _qualityDepositComboItems = model.GetEntities(x => !x.IsDeleted && x.DepositTypeId == depositQualityTypeId).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }

                return _qualityDepositComboItems;
            }
        }
        public Dictionary<int, string> CounterComboItems
        {
            get
            {
                if (_counterComboItems == null)
                {
                    using (var model = new CounterModel())
                    {
                        _counterComboItems = model.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _counterComboItems;
            }
        }
        public Dictionary<int, string> CountryComboItems
        {
            get
            {
                if (_countryComboItems == null)
                {
                    using (var model = new CountryModel())
                    {
                        _countryComboItems = model.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Name);
                    }
                }

                return _countryComboItems;
            }
        }
        /// <summary>
        /// Setting the country clears the cached region list and raises a change for it; the getter
        /// reloads it, because a change notification alone does not rebuild the cached dictionary.
        /// </summary>
        public int LoadedCountryId
        {
            get { return _loadedCountryId; }
            set { _loadedCountryId = value; _regionComboItems = null; NotifyPropertyChanged(nameof(RegionComboItems)); }
        }
        /// <summary>
        /// Same pattern one level down: changing the region drops only the cached province list,
        /// and the city cache is cleared separately by LoadedProvinceId.
        /// </summary>
        public int LoadedRegionId
        {
            get { return _loadedRegionId; }
            set { _loadedRegionId = value; _provinceComboItems = null; NotifyPropertyChanged(nameof(ProvinceComboItems)); }
        }
        public Dictionary<int, string> RegionComboItems
        {
            get
            {
                // The list is also requeried whenever the selected country differs from the
                // country of the entity's current city. For example, with the city in country 5
                // and LoadedCountryId 7, every read queries the regions of country 7, while with
                // LoadedCountryId 5 the cached list is reused. If the entity has no city, the
                // null-propagated value is null, which never equals an int, so each read
                // requeries.
                if (_regionComboItems == null || LoadedCountryId != Model.Entity.City?.Province?.Region?.CountryId)
                {
                    using (var model = new RegionModel())
                    {
                        _regionComboItems = model.GetEntities(x => !x.IsDeleted && x.CountryId == LoadedCountryId).ToDictionary(x => x.Id, x => x.Name);
                    }
                }

                return _regionComboItems;
            }
        }
        public int LoadedProvinceId
        {
            get { return _loadedProvinceId; }
            set { _loadedProvinceId = value; _cityComboItems = null; NotifyPropertyChanged(nameof(CityComboItems)); }
        }
        public Dictionary<int, string> ProvinceComboItems
        {
            get
            {
                // Same reload rule as regions, compared against the region of the entity's city's
                // province.
                if (_provinceComboItems == null || LoadedRegionId != Model.Entity.City?.Province?.RegionId)
                {
                    using (var model = new ProvinceModel())
                    {
                        _provinceComboItems = model.GetEntities(x => !x.IsDeleted && x.RegionId == LoadedRegionId).ToDictionary(x => x.Id, x => x.Name);
                    }
                }

                return _provinceComboItems;
            }
        }
        public Dictionary<int, string> CityComboItems
        {
            get
            {
                // Same reload rule, compared against the province of the entity's current city.
                if (_cityComboItems == null || LoadedProvinceId != Model.Entity.City?.ProvinceId)
                {
                    using (var model = new CityModel())
                    {
                        _cityComboItems = model.GetEntities(x => !x.IsDeleted && x.ProvinceId == LoadedProvinceId).ToDictionary(x => x.Id, x => x.Name);
                    }
                }

                return _cityComboItems;
            }
        }
        public Dictionary<int, string> BusinessUnitsComboItems
        {
            get
            {
                if (_businessUnitsComboItems == null)
                {
                    using (var model = new BusinessUnitModel())
                    {
                        // Each row is projected to Code - Description before the dictionary is
                        // built; ToDictionary throws if two rows share an Id.
                        _businessUnitsComboItems = model.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Description = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _businessUnitsComboItems;
            }
        }
        public Dictionary<int, string> SeriesComboItems
        {
            get
            {
                if (_seriesComboItems == null)
                {
                    using (var model = new SeriesModel())
                    {
                        _seriesComboItems = model.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Description = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Description);

                    }
                }

                return _seriesComboItems;
            }
        }
        /// <summary>
        /// Shows or hides the series selector; it reads SeriesHelpers.HasSeries on every access
        /// instead of caching the value.
        /// </summary>
        public bool IsSeriesComboItemsVisible { get { return SeriesHelpers.HasSeries; } }
        public Dictionary<int, string> TransferTransactionTypesComboItems
        {
            get
            {
                if (_transferTransactionTypesComboItems == null)
                {
                    using (var model = new TransactionTypeModel())
                    {
                        // Keeps only transaction types that have the outbound treatment and the
                        // deposit account type, both taken from constants on
                        // DynaTransactionTypeModel.
                        _transferTransactionTypesComboItems = model.GetEntities(x => x.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId && x.AccountTypeId == DynaTransactionTypeModel.DepositAccountTypeId && !x.IsDeleted).ToDictionary(x => x.Id, y => y.Description);
                    }
                }

                return _transferTransactionTypesComboItems;
            }
        }
        public AddressBooksInnerEditableListViewModel AddressBooksInnerEditableListViewModel
        {
            get
            {
                if (_addressBooksInnerEditableListViewModel == null)
                {
                    // Created over the entity's AddressBooks collection and this view model's
                    // DbContext, so Model.Entity must be set before the first read; nameof passes
                    // the string Deposit.
                    _addressBooksInnerEditableListViewModel = new AddressBooksInnerEditableListViewModel(Model.Entity.AddressBooks, DbContext, nameof(Database.Deposit));
                }

                return _addressBooksInnerEditableListViewModel;
            }
        }
        public DynaDepositLocationsInnerEditableListViewModel DynaDepositLocationsInnerEditableListViewModel
        {
            get
            {
                if (_dynaDepositLocationsInnerEditableListViewModel == null)
                {
                    // Also receives the entity itself and whatever Window holds at creation time;
                    // OnAfterWindowLoaded assigns Window again afterwards.
                    _dynaDepositLocationsInnerEditableListViewModel = new DynaDepositLocationsInnerEditableListViewModel(Model.Entity.DepositLocations, DbContext, Model.Entity, Window);
                }

                return _dynaDepositLocationsInnerEditableListViewModel;
            }
        }
        public DynaDepositLoadingZonesInnerEditableListViewModel DynaDepositLoadingZonesInnerEditableListViewModel
        {
            get
            {
                if (_dynaDepositLoadingZonesInnerEditableListViewModel == null)
                {
                    // Built like the locations list, from the entity's DepositLoadingZones, the
                    // shared DbContext and the entity, but without a window.
                    _dynaDepositLoadingZonesInnerEditableListViewModel = new DynaDepositLoadingZonesInnerEditableListViewModel(Model.Entity.DepositLoadingZones, DbContext, Model.Entity);
                }

                return _dynaDepositLoadingZonesInnerEditableListViewModel;
            }
        }
        public GeographicsSearchListViewModel GeographicsSearchListViewModel
        {
            get
            {
                if (_geographicsSearchListViewModel == null)
                {
                    // Seeded with the entity's CityId as it is at first read; the setter lets
                    // callers replace the instance.
                    _geographicsSearchListViewModel = new GeographicsSearchListViewModel(Model.Entity.CityId, Window);
                }

                return _geographicsSearchListViewModel;
            }
            set { _geographicsSearchListViewModel = value; }
        }
        #endregion
        #region Constructor
        public DynaDepositAddViewModel(IEditableListViewModel<DepositModel, Database.Deposit> editableListViewModel, DepositModel entityModel) : base(editableListViewModel, entityModel)
        {
            // SaveAsync calls Filter on this list after a successful save.
            SourceEditableListViewModel = editableListViewModel;
        }
        #endregion
        #region Event handlers
        public override void OnAfterWindowLoaded()
        {
            // Reading the property creates the locations list if it does not exist yet, and
            // assigning Window hands it the loaded window before the base handler runs.
            DynaDepositLocationsInnerEditableListViewModel.Window = Window;

            base.OnAfterWindowLoaded();
        }
        #endregion
        #region Methods
        /// <summary>
        /// Contains no await, so the save and the notifications run synchronously and the returned
        /// task is already complete. A null result from Model.Save selects the error branch and a
        /// false return.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            var savedDeposit = Model.Save(DbContext);

            if (savedDeposit != null)
            {
                // Refilters the source list so the added or edited deposit shows up there.
                SourceEditableListViewModel.Filter();

                // Dispatcher.Invoke runs the enqueue on the window's UI thread and blocks until it
                // finishes, so the message can be queued even from another thread.
                Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")); });

                return true;
            }
            else
            {
                Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")); });

                return false;
            }
        }
        #endregion
    }
}
