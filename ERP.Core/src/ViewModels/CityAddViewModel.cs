/*
 * Backs the city add form. It exposes combo box sources for countries, regions, provinces and
 * vehicle types, each loaded on first read from its model and cached. The region list is narrowed
 * by LoadedCountryId and the province list by LoadedRegionId; setting either id raises change
 * notification for the dependent list, so the view reads it again and gets fresh data. Saving
 * writes the model to the database, refreshes the source list and shows a result message on the
 * window's dispatcher.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls;
using ERP.Database;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// City add form view model.
    /// </summary>
    public class CityAddViewModel : BaseAddViewModel<CityModel, City>
    {
        private Dictionary<int, string> _countryComboItems;
        /// <summary>
        /// These stay 0 until the view sets them, so region and province queries run before that
        /// match only rows whose parent id is 0.
        /// </summary>
        private int _loadedCountryId;
        private int _loadedRegionId;
        private Dictionary<int, string> _regionComboItems;
        private Dictionary<int, string> _provinceComboItems;
        private Dictionary<int, string> _vehicleTypesComboItems;

        /// <summary>
        /// Gets country combo items.
        /// </summary>
        public Dictionary<int, string> CountryComboItems
        {
            get
            {
                if (this._countryComboItems is null)
                {
                    using CountryModel countryModel = new();

                    // ToDictionary loads the rows while the using-scoped model is still alive; a
                    // deferred query would run only after the model was disposed.
                    this._countryComboItems = countryModel.GetEntities(entity => !entity.IsDeleted).ToDictionary(entity => entity.Id, entity => entity.Name);
                }
                return this._countryComboItems;
            }
        }
        
        /// <summary>
        /// Gets last loaded country id.
        /// </summary>
        public int LoadedCountryId { get => _loadedCountryId; set { this._loadedCountryId = value; this.NotifyPropertyChanged("RegionComboItems"); } }

         /// <summary>
        /// Gets last loaded region id.
        /// </summary>
        public int LoadedRegionId { get => _loadedRegionId; set { this._loadedRegionId = value; this.NotifyPropertyChanged("ProvinceComboItems"); } }

        /// <summary>
        /// Gets region combo items.
        /// </summary>
        public Dictionary<int, string> RegionComboItems
        {
            get
            {
                // The cache is kept only while LoadedCountryId equals the country of the entity's
                // current province. When the entity has no province, the nullable comparison is
                // never equal, so the list is queried on every read.
                if (this._regionComboItems is null || this.LoadedCountryId != (this.Model.Entity.Province?.Region?.CountryId))
                {
                    using RegionModel regionModel = new();

                    this._regionComboItems = regionModel.GetEntities(entity => !entity.IsDeleted && entity.CountryId == this.LoadedCountryId).ToDictionary(entity => entity.Id, entity => entity.Name);
                }
                return this._regionComboItems;
            }
        }

        /// <summary>
        /// Gets province combo items.
        /// </summary>
        public Dictionary<int, string> ProvinceComboItems
        {
            get
            {
                // Same rule as the region list, keyed on the entity province's RegionId instead of
                // the country.
                if (this._provinceComboItems is null || this.LoadedRegionId != (this.Model.Entity.Province?.RegionId))
                {
                    using ProvinceModel provinceModel = new();

                    this._provinceComboItems = provinceModel.GetEntities(entity => !entity.IsDeleted && entity.RegionId == this.LoadedRegionId).ToDictionary(entity => entity.Id, entity => entity.Name);
                }
                return this._provinceComboItems;
            }
        }

        /// <summary>
        /// Gets vehicle type combo items.
        /// </summary>
        public Dictionary<int, string> VehicleTypesComboItems
        {
            get
            {
                if (this._vehicleTypesComboItems is null)
                {
                    using VehicleTypeModel vehicleTypeModel = new();

                    // Each label joins code and description; code "A1" with description "Van"
                    // becomes "A1 - Van".
                    this._vehicleTypesComboItems = vehicleTypeModel.GetEntities(entity => !entity.IsDeleted).Select(x => new { Key = x.Id, Value = $"{x.Code} - {x.Description}" }).ToDictionary(x => x.Key, x => x.Value);
                }
                return this._vehicleTypesComboItems;
            }
        }

        /// <summary>
        /// Constructor method for CityAddViewModel class.
        /// </summary>
        /// <param name="editableListViewModel"></param>
        /// <param name="entityModel"></param>
        public CityAddViewModel(IEditableListViewModel<CityModel, City> editableListViewModel, CityModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        /// <summary>
        /// Method that proceeds to close the add form dialog.
        /// </summary>
        public override async Task CancelAsync()
        {
            // CloseDialog runs on the application dispatcher so the dialog is closed from the UI
            // thread.
            Application.Current.Dispatcher.Invoke(() => { this.CloseDialog(); });
        }

        /// <summary>
        /// Method that accepts changes and creates a new entity instance in database.
        /// </summary>
        /// <returns>Awaitable task for saving user changes.</returns>
        public override async Task<bool> SaveAsync()
        {
            // A null result means the save failed, which routes to the error message below.
            City entity = this.Model.Save(DbContext);
            
            if(entity is not null)
            {
                // Filtering reloads the owning list from the database so the new city shows up
                // there.
                this.SourceEditableListViewModel.Filter();

                Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label", null, null)); });
                return true;
            }
            
            Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "", null)); });
            return false;
        }
    }
}
