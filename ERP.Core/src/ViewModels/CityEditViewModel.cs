/*
 * Edits one city in a form whose country, region and province pickers cascade: picking a country
 * refills the region list, and picking a region refills the province list. Each picker list is an
 * id-to-name dictionary of non-deleted rows, built on first read and cached in a field until a
 * setter nulls it. The constructor loads the city, then seeds the chosen country and region ids
 * from the city's current province. Saving writes through the model and re-filters the list that
 * opened the dialog; cancelling reloads the entity from the database.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class CityEditViewModel : BaseEditViewModel<CityModel, City>
    {

        /// <summary>
        /// Built on first read and kept for the view model's lifetime, so countries added later are
        /// not seen.
        /// </summary>
        private Dictionary<int, string> _countryComboItems = null;
        public Dictionary<int, string> CountryComboItems
        {
            get
            {
                if (_countryComboItems == null)
                {
                    using (var viewModel = new CountryModel())
                    {
                        _countryComboItems = viewModel.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Name);
                    }
                }
                return _countryComboItems;
            }
        }

        private int _loadedCountryId = 0;
        public int LoadedCountryId
        {
            get => _loadedCountryId;
            // Changing the country drops the cached region list and raises its change, so the
            // getter reloads it.
            set
            {
                _loadedCountryId = value;
                _regionComboItems = null;
                NotifyPropertyChanged(nameof(RegionComboItems));
            }
        }

        private int _loadedRegionId = 0;
        public int LoadedRegionId
        {
            get => _loadedRegionId;
            set
            {
                _loadedRegionId = value;
                _provinceComboItems = null;
                NotifyPropertyChanged(nameof(ProvinceComboItems));
            }
        }

        private Dictionary<int, string> _regionComboItems = null;
        public Dictionary<int, string> RegionComboItems
        {
            get
            {
                // Besides an empty cache, the list is rebuilt whenever the chosen country differs
                // from the country of the city's saved province. For example, a city in a province
                // of country 3 with country 5 picked reloads on every read until the province
                // changes; with country 3 picked, the cached list is reused.
                if (_regionComboItems == null || LoadedCountryId != Model.Entity.Province?.Region?.CountryId)
                {
                    using (var viewModel = new RegionModel())
                    {
                        _regionComboItems = viewModel.GetEntities(x => !x.IsDeleted && x.CountryId == LoadedCountryId).ToDictionary(x => x.Id, x => x.Name);
                    }                    
                }
                
                return _regionComboItems;
            }
        }

        private Dictionary<int, string> _provinceComboItems = null;
        public Dictionary<int, string> ProvinceComboItems
        {
            get
            {
                // The same rule one level down: the list is rebuilt when empty or when the chosen
                // region differs from the saved province's region.
                if (_provinceComboItems == null || LoadedRegionId != Model.Entity.Province?.RegionId)
                {
                    using (var viewModel = new ProvinceModel())
                    {
                        _provinceComboItems = viewModel.GetEntities(x => !x.IsDeleted && x.RegionId == LoadedRegionId).ToDictionary(x => x.Id, x => x.Name);
                    }                    
                }
                return _provinceComboItems;
            }
        }

        private Dictionary<int, string> _vehicleTypesComboItems = null;
        public Dictionary<int, string> VehicleTypesComboItems
        {
            get
            {
                if (_vehicleTypesComboItems == null)
                {
                    using (var viewModel = new VehicleTypeModel())
                    {
                        _vehicleTypesComboItems = viewModel.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = $"{x.Code} - {x.Description}" }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _vehicleTypesComboItems;
            }
        }

        public CityEditViewModel(IEditableListViewModel<CityModel, City> editableListViewModel, int cityId)
            : base(editableListViewModel, cityId)
        {
            // The include path names the Province, Region, Country chain that the id seeding below
            // and the region and province getters read through.
            Model = new CityModel(cityId, DbContext, new List<string>() { "Province.Region.Country" });

            InitializeViewModel();

            // The backing fields are set directly, so the setters do not clear caches or raise
            // changes during construction; a city without a province starts at 0 for both ids, and
            // the lists are then filtered on id 0.
            _loadedCountryId = Model.Entity.Province?.Region?.CountryId ?? 0;
            _loadedRegionId = Model.Entity.Province?.RegionId ?? 0;
        }

        public override async Task<bool> SaveAsync()
        {
            // A null result from Save counts as failure; on success the source list is re-filtered
            // so that it shows the saved values.
            var savedModel = Model.Save(DbContext);
            if (savedModel != null)
            {
                SourceEditableListViewModel.Filter();
                Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")); });
                
                return true;
            }

            Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", string.Empty)); });

            return false;
        }

        public override async Task CancelAsync()
        {
            // Reloading overwrites the tracked entity's values with the stored ones, discarding
            // unsaved edits made through the form.
            DbContext.Entry(Model.Entity).Reload();
        }
    }
}
