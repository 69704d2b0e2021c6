/*
 * Backs the dialog that adds a province, supplying country and region lists for its combo boxes.
 * Countries are loaded once on first read and then cached. Regions are loaded for LoadedCountryId,
 * and setting that property raises a change notification for RegionComboItems so bindings read the
 * list again. SaveAsync saves through the model with the base DbContext and refreshes the source
 * list only on success; either outcome shows a snackbar message on the window.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
	public class ProvinceAddViewModel : BaseAddViewModel<ProvinceModel, Province>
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
					// The model is disposed as soon as the dictionary has been built.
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
				NotifyPropertyChanged(nameof(RegionComboItems));
			}
		}

		public Dictionary<int, string> RegionComboItems
		{
			get
			{
				// The list is reloaded when it is empty or when LoadedCountryId differs from the
				// entity's region country. A province with no region compares against null, so the
				// list is reloaded on every read.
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

		public ProvinceAddViewModel(IEditableListViewModel<ProvinceModel, Province> editableListViewModel, ProvinceModel entityModel) : base(editableListViewModel, entityModel)
		{
		}

		#endregion CONSTRUCTORS

		public override async Task CancelAsync()
		{
			// Cancel only closes the dialog; nothing in the context is rolled back here.
			Application.Current.Dispatcher.Invoke(() =>
			{
				CloseDialog();
			});
		}

		public override async Task<bool> SaveAsync()
		{
			Province entityAdded = Model.Save(DbContext);

			// A null result from Save counts as failure.
			if (entityAdded is not null)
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
	}
}
