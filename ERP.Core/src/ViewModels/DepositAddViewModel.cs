/*
 * Backs the form that creates a new deposit. It exposes lookup lists for the combo boxes and saves
 * through the base class's DbContext. Deposit types, counters and countries are read once and
 * cached. Regions, provinces and cities form a cascade driven by the LoadedCountryId,
 * LoadedRegionId and LoadedProvinceId setters, and each setter raises a change notification so the
 * bound combo re-reads its dependent list. SaveAsync persists the model, refreshes the source list
 * and reports the outcome in the window's message queue.
 */
using System.Collections.Generic;
using ERP.Core.ViewModels.AddressBooks;
using ERP.Core.ViewModels.Windows;
using ERP.Database;
using ERP.Core.Models;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
	public class DepositAddViewModel : BaseAddViewModel<DepositModel, Database.Deposit>
    {
		#region __ BIDING PROPERTIES __

					
		private Dictionary<int, string> _depositTypeComboItems;
		/// <summary>
		/// Built on first read from non-deleted combo box items whose parent combo box has the
		/// description DepositTypes, keyed by Id. Each label comes from App.Resources using the
		/// item's resource key, with its Name also passed.
		/// </summary>
		public Dictionary<int, string> DepositTypeComboItems
		{
			get
			{
				if(_depositTypeComboItems == null)
				{
					using (var comboBoxItemModel = new ComboBoxItemModel())
					{
						_depositTypeComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "DepositTypes")
							.ToDictionary( x => x.Id,x => App.Resources.GetByKey(x.NameResourceKey, x.Name));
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
				if(_counterComboItems == null)
				{
					using (var counterModel = new Models.CounterModel())
					{
						_counterComboItems = counterModel.GetEntities(x => !x.IsDeleted)
							.ToDictionary( x => x.Id,x => x.Description);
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
				if(_countryComboItems == null)
				{
					using (var countryModel = new Models.CountryModel())
					{
						_countryComboItems = countryModel.GetEntities(x => !x.IsDeleted)
							.ToDictionary( x => x.Id,x => x.Name);
					}
				}
				return _countryComboItems;
			}
		}	

		private int _loadedCountryId;
		/// <summary>
		/// Setting a country only notifies RegionComboItems and does not clear the cached list, so
		/// the getter's own comparison decides whether to query again.
		/// </summary>
		public int LoadedCountryId
		{
			get => _loadedCountryId;
			set 
			{
				_loadedCountryId = value;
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
				NotifyPropertyChanged(nameof(ProvinceComboItems));
			}
		}

		private Dictionary<int, string> _regionComboItems;
		public Dictionary<int, string> RegionComboItems
		{
			get
			{
				// Queries again when nothing is cached or the selected country differs from the
				// country of the deposit's current city. When the deposit has no city, the right
				// side is null, which never equals an int, so every read hits the database. With
				// LoadedCountryId still 0, the filter asks for regions of country 0.
				if(_regionComboItems == null || (LoadedCountryId != Model.Entity.City?.Province?.Region?.CountryId))
				{
					using (var regionModel = new Models.RegionModel())
					{
						_regionComboItems = regionModel.GetEntities(x => !x.IsDeleted && x.CountryId == LoadedCountryId)
							.ToDictionary( x => x.Id,x => x.Name);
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
				NotifyPropertyChanged(nameof(CityComboItems));
			}
		}

		private Dictionary<int, string> _provinceComboItems;
		public Dictionary<int, string> ProvinceComboItems
		{
			get
			{
				// Same rule one level down: reloads provinces of LoadedRegionId unless a list is
				// cached and the id matches the region of the province of the deposit's city.
				if(_provinceComboItems == null || (LoadedRegionId != Model.Entity.City?.Province?.RegionId))
				{
					using (var provinceModel = new Models.ProvinceModel())
					{
						_provinceComboItems = provinceModel.GetEntities(x => !x.IsDeleted && x.RegionId == LoadedRegionId)
							.ToDictionary( x => x.Id,x => x.Name);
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
				if(_cityComboItems == null || (LoadedProvinceId != Model.Entity.City?.ProvinceId))
				{
					using (var cityModel = new Models.CityModel())
					{
						_cityComboItems = cityModel.GetEntities(x => !x.IsDeleted && x.ProvinceId == LoadedProvinceId)
							.ToDictionary( x => x.Id,x => x.Name);
					}
				}
				return _cityComboItems;
			}
		}

		private AddressBooksInnerEditableListViewModel _addressBooksInnerEditableListViewModel;
		/// <summary>
		/// Created once over the deposit's AddressBooks collection, sharing this view model's
		/// DbContext and passing the owner type as the string Deposit.
		/// </summary>
		public AddressBooksInnerEditableListViewModel AddressBooksInnerEditableListViewModel
		{
			get
			{
				if(_addressBooksInnerEditableListViewModel == null)
				{
					_addressBooksInnerEditableListViewModel = new Core.ViewModels.AddressBooks.AddressBooksInnerEditableListViewModel(Model.Entity.AddressBooks, DbContext, nameof(Database.Deposit));
				}
				return _addressBooksInnerEditableListViewModel;
			}
		}

		public Interfaces.ViewModels.IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> DepositTypesComboBoxViewModel {get;set;}

		#endregion

		#region __ CONSTRUCTOR __
		public DepositAddViewModel(Interfaces.ViewModels.Lists.IEditableListViewModel<DepositModel, Database.Deposit> editableListViewModel, DepositModel entityModel) : base(editableListViewModel, entityModel)
		{
		}
		#endregion        

		#region __ METHODS __
		
		/// <summary>
		/// A null result from Model.Save counts as failure: the error text is enqueued and false is
		/// returned. On success the source list is filtered again so the new row can show, then the
		/// saved message is enqueued. Both messages go through Window.Dispatcher so the queue is
		/// touched on the window's thread.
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
			// Closes the dialog on the application's UI thread without saving anything.
			Application.Current.Dispatcher.Invoke(() => { CloseDialog(); });
		}

		#endregion

	}
}
