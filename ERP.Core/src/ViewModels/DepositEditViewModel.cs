/*
 * Backs the form that edits an existing deposit. It loads the deposit by id with its city,
 * province, region and address books, then offers cached lookup lists for deposit types, counters
 * and countries, plus a region, province and city cascade. Each Loaded…Id setter clears the
 * dependent cached list and raises a change notification, so the bound combo re-reads it and the
 * getter queries for the new parent id. SaveAsync persists through the shared DbContext, refreshes
 * the source list and enqueues a result message, while CancelAsync closes the dialog.
 */
using System.Collections.Generic;
using ERP.Core.ViewModels.AddressBooks;
using ERP.Core.ViewModels.Windows;
using ERP.Database;
using ERP.Core.Models;
using Humanizer;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{	
    public class DepositEditViewModel : BaseEditViewModel<DepositModel, Database.Deposit>
    {
        #region __ BIDING PROPERTIES __

        private Dictionary<int, string> _depositTypeComboItems;
        /// <summary>
        /// Filled once from non-deleted DepositTypes combo box items, keyed by Id and labelled
        /// through App.Resources from each item's resource key.
        /// </summary>
        public Dictionary<int, string> DepositTypeComboItems
        {
            get
            {
                if (_depositTypeComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        _depositTypeComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "DepositTypes")
                            .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
                    }
                }
                return _depositTypeComboItems;
            }
        }

        private Dictionary<int, string> _counterComboItems;
        public Dictionary<int, string> CounterComboItems
        {
            get
            {
                if (_counterComboItems == null)
                {
                    using (var counterModel = new Models.CounterModel())
                    {
                        _counterComboItems = counterModel.GetEntities(x => !x.IsDeleted)
                            .ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _counterComboItems;
            }
        }

        private Dictionary<int, string> _countryComboItems;
        public Dictionary<int, string> CountryComboItems
        {
            get
            {
                if (_countryComboItems == null)
                {
                    using (var countryModel = new Models.CountryModel())
                    {
                        _countryComboItems = countryModel.GetEntities(x => !x.IsDeleted)
                            .ToDictionary(x => x.Id, x => x.Name);
                    }
                }
                return _countryComboItems;
            }
        }

        private int _loadedCountryId;
        /// <summary>
        /// Clearing _regionComboItems before notifying forces RegionComboItems to query again for
        /// the new country. This happens even when the id matches the deposit's current country and
        /// the getter's comparison alone would keep the old list.
        /// </summary>
        public int LoadedCountryId
        {
            get => _loadedCountryId;
            set
            {
                _loadedCountryId = value;
                _regionComboItems = null;
                NotifyPropertyChanged(nameof(RegionComboItems));
            }
        }

        private int _loadedRegionId;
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

        private Dictionary<int, string> _regionComboItems;
        public Dictionary<int, string> RegionComboItems
        {
            get
            {
                // Example: for a deposit whose city lies in country 1, with LoadedCountryId 1, the
                // cached list is kept. After the user picks country 2, the setter has cleared the
                // cache, and because 2 differs from 1, each further read queries regions of
                // country 2 again until the selection returns to 1.
                if (_regionComboItems == null || (LoadedCountryId != Model.Entity.City?.Province?.Region?.CountryId))
                {
                    using (var regionModel = new Models.RegionModel())
                    {
                        _regionComboItems = regionModel.GetEntities(x => !x.IsDeleted && x.CountryId == LoadedCountryId)
                            .ToDictionary(x => x.Id, x => x.Name);
                    }
                }
                return _regionComboItems;
            }
        }

        private int _loadedProvinceId;
        public int LoadedProvinceId
        {
            get => _loadedProvinceId;
            set
            {
                _loadedProvinceId = value;
                _cityComboItems = null;
                NotifyPropertyChanged(nameof(CityComboItems));
            }
        }

        private Dictionary<int, string> _provinceComboItems;
        public Dictionary<int, string> ProvinceComboItems
        {
            get
            {
                // Reloads provinces of LoadedRegionId when the cache is empty or the id differs
                // from the region of the province of the deposit's city.
                if (_provinceComboItems == null || (LoadedRegionId != Model.Entity.City?.Province?.RegionId))
                {
                    using (var provinceModel = new Models.ProvinceModel())
                    {
                        _provinceComboItems = provinceModel.GetEntities(x => !x.IsDeleted && x.RegionId == LoadedRegionId)
                            .ToDictionary(x => x.Id, x => x.Name);
                    }
                }
                return _provinceComboItems;
            }
        }

        private Dictionary<int, string> _cityComboItems;
        public Dictionary<int, string> CityComboItems
        {
            get
            {
                if (_cityComboItems == null || (LoadedProvinceId != Model.Entity.City?.ProvinceId))
                {
                    using (var cityModel = new Models.CityModel())
                    {
                        _cityComboItems = cityModel.GetEntities(x => !x.IsDeleted && x.ProvinceId == LoadedProvinceId)
                            .ToDictionary(x => x.Id, x => x.Name);
                    }
                }
                return _cityComboItems;
            }
        }

        private AddressBooksInnerEditableListViewModel _addressBooksInnerEditableListViewModel;
        /// <summary>
        /// Created once over the deposit's AddressBooks, which the constructor loads together with
        /// their details. It shares this view model's DbContext and passes the owner type as the
        /// string Deposit.
        /// </summary>
        public AddressBooksInnerEditableListViewModel AddressBooksInnerEditableListViewModel
        {
            get
            {
                if (_addressBooksInnerEditableListViewModel == null)
                {
                    _addressBooksInnerEditableListViewModel = new Core.ViewModels.AddressBooks.AddressBooksInnerEditableListViewModel(Model.Entity.AddressBooks, DbContext, nameof(Database.Deposit));
                }
                return _addressBooksInnerEditableListViewModel;
            }
        }

		public Interfaces.ViewModels.IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> DepositTypesComboBoxViewModel {get;set;}

        #endregion

        #region __ CONSTRUCTOR __

        public DepositEditViewModel(Interfaces.ViewModels.Lists.IEditableListViewModel<DepositModel, Database.Deposit> editableListViewModel, int depositId) : base(editableListViewModel, depositId)
        {
            // These include paths load City.Province.Region and the address book details with the
            // deposit, and the cascade getters and the address book list read them.
            var includes = new List<string> { "City.Province.Region", "AddressBooks.AddressBookDetails"};

            Model = new DepositModel(depositId, DbContext, includes);

            InitializeViewModel();

            // Seeds the cascade from the deposit's city, province first and country last; each
            // setter clears and notifies its child list. Example: a city in province 7, region 3,
            // country 1 gives 7, 3 and 1. A deposit without a city gets 0 for all three, so the
            // lists query for parent id 0.
            LoadedProvinceId = Model.Entity.City?.ProvinceId ?? 0;
            LoadedRegionId = Model.Entity.City?.Province?.RegionId ?? 0;
            LoadedCountryId = Model.Entity.City?.Province?.Region?.CountryId ?? 0;
        }
        #endregion

        #region __ METHODS __

        /// <summary>
        /// A null result from Model.Save means failure: the error text is enqueued and false is
        /// returned. On success the source list is filtered again to show the changes, then the
        /// saved message is enqueued; both go through the window's dispatcher.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            var entity = Model.Save(DbContext);

            if (entity != null)
			{
                SourceEditableListViewModel.Filter();

                Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")); }); 
                return true;
            }

            Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")); }); 
            return false;
        }
        
        public override async Task CancelAsync()
        {
            // Closes the dialog on the application's UI thread; this method does not save pending
            // edits.
            Application.Current.Dispatcher.Invoke(() => { CloseDialog(); });
		}

		#endregion

	}
}
