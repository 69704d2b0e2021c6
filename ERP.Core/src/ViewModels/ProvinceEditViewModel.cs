/*
 * Backs the dialog that edits an existing province. The constructor loads the province with its
 * Region, initialises the view model, and seeds the selected country from the region. Changing
 * LoadedCountryId clears the cached regions and raises a notification, so the next read queries
 * regions of the new country. SaveAsync saves and refreshes the source list, while CancelAsync
 * reloads the entity from the database, discarding unsaved edits held in the context.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
	public class ProvinceEditViewModel : BaseEditViewModel<ProvinceModel, Province>
	{
		#region PRIVATE FIELDS

		private Dictionary<int, string> _countryComboItems;
		private int _loadedCountryId;
		private Dictionary<int, string> _regionComboItems;

		#endregion PRIVATE FIELDS

		#region PUBLIC PROPERTIES

		public Dictionary<int, string> CountryComboItems
		{
			get
			{
				if (_countryComboItems is null)
				{
					using (CountryModel countryModel = new CountryModel())
					{
						_countryComboItems = countryModel.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Name);
					}
				}

				return _countryComboItems;
			}
		}

		public int LoadedCountryId
		{
			get
			{
				return _loadedCountryId;
			}
			set
			{
				_loadedCountryId = value;
				// Clearing the cache forces a reload even when the new id equals the region's
				// country, a case where the getter's own check would keep the old list.
				_regionComboItems = null;
				NotifyPropertyChanged(nameof(RegionComboItems));
			}
		}

		public Dictionary<int, string> RegionComboItems
		{
			get
			{
				// With no region set, the comparison is against null, so the list is reloaded on
				// every read.
				if (_regionComboItems is null || LoadedCountryId != Model.Entity.Region?.CountryId)
				{
					using (RegionModel regionModel = new RegionModel())
					{
						_regionComboItems = regionModel.GetEntities(x => !x.IsDeleted && x.CountryId == LoadedCountryId).ToDictionary(x => x.Id, x => x.Name);
					}
				}

				return _regionComboItems;
			}
		}

		#endregion PUBLIC PROPERTIES

		#region CONSTRUCTORS

		public ProvinceEditViewModel(IEditableListViewModel<ProvinceModel, Province> editableListViewModel, int provinceId) : base(editableListViewModel, provinceId)
		{
			// The list names Region, the navigation read two lines below.
			Model = new ProvinceModel(provinceId, DbContext, new List<string>() { nameof(Model.Entity.Region) });
			InitializeViewModel();
			// The value is written to the field rather than the property, so no notification fires
			// during construction; it is 0 when the province has no region.
			_loadedCountryId = Model.Entity.Region?.CountryId ?? 0;
		}

		#endregion CONSTRUCTORS

		public override async Task<bool> SaveAsync()
		{
			Province entityEdited = Model.Save(DbContext);

			if (entityEdited is not null)
			{
				SourceEditableListViewModel.Filter();
				Window.Dispatcher.Invoke(() =>
				{
					Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label", null, null));
				});
				return true;
			}
			else
			{
				Window.Dispatcher.Invoke(() =>
				{
					Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "", null));
				});
				return false;
			}
		}

		public override async Task CancelAsync()
		{
			// Reload overwrites the tracked entity with database values; the dialog itself is not
			// closed here.
			DbContext.Entry(Model.Entity).Reload();
		}
	}
}
