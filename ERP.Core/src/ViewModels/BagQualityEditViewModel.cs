/*
 * Backs the form for editing an existing bag quality loaded by id, with the same cached flute
 * definition and paper type lookups, flute slot flags and save flow as the add form. It also
 * refuses deletion while any bill-of-materials detail still references the quality as its request
 * or production quality. The quality list that opened the form is refiltered after each successful
 * save.
 */
using ERP.Database;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.Models;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels
{
	public class BagQualityEditViewModel : BaseEditViewModel<BagQualityModel, Quality>
	{
		#region Members

		private Dictionary<int, string> _fluteDefinitionsComboItems;
		private Dictionary<int, string> _paperTypesComboItems;
		private IEditableListViewModel<QualityModel, Quality> _sourceEditableListViewModel;

		#endregion

		#region Properties

		public Dictionary<int, string> FluteDefinitionsComboItems
		{
			get
			{
				if (_fluteDefinitionsComboItems == null)
				{
					using (var model = new FluteDefinitionModel())
					{
						// Cached after the first read; deleted rows are excluded and a null Code
						// shows as an empty string.
						_fluteDefinitionsComboItems = model.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code ?? "");
					}
				}

				return _fluteDefinitionsComboItems;
			}
		}

		public Dictionary<int, string> PaperTypesComboItems
		{
			get
			{
				if (_paperTypesComboItems == null)
				{
					using (var model = new PaperTypeModel())
					{
						_paperTypesComboItems = model.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code ?? "");
					}
				}

				return _paperTypesComboItems;
			}
		}

		public bool[] EnabledFlutes
		{
			get
			{
				var enabledFlutes = new bool[4];
				// All four slots are false when FluteId is null or zero; otherwise the first
				// Flute.Length slots are true, e.g. a length of 3 gives true, true, true, false.
				if (Model.Entity.FluteId.IsNullOrZero())
					return enabledFlutes;
				for (var i = 0; i < Model.FluteDefinition.Flute.Length; i++)
					enabledFlutes[i] = true;
				return enabledFlutes;
			}
		}

		public int? FluteId
		{
			get => Model.FluteId;
			set
			{
				Model.FluteId = value;
				UpdateEnableProperties();
				NotifyPropertyChanged();
			}
		}

		public IEditableListViewModel<QualityModel, Quality> SourceEditableListViewModel
		{
			get => _sourceEditableListViewModel;
			set
			{
				_sourceEditableListViewModel = value;
				NotifyPropertyChanged();
			}
		}

		#endregion

		#region Constructors

		public BagQualityEditViewModel(IEditableListViewModel<QualityModel, Quality> editableListViewModel, int qualityId) :
			base(qualityId)
		{
			SourceEditableListViewModel = editableListViewModel;

			// Loads the record with this view model's DbContext, the same context SaveAsync later
			// passes to Model.Save.
			Model = new BagQualityModel(qualityId, DbContext);

			InitializeViewModel();
		}
		#endregion

		#region Public Methods

		/// <summary> Kaydeder </summary>
		/// <returns> Kayıt Geçerliliği </returns>
		public override async Task<bool> SaveAsync()
		{
			var editedEntity = Model.Save(DbContext);
			if (editedEntity != null)
			{
				// Refreshes the list that opened the form so it shows the saved values; skipped
				// when no list was given.
				SourceEditableListViewModel?.Filter();

				Window.Dispatcher.Invoke(() =>
				{
					Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
				});
				return true;
			}

			Window.Dispatcher.Invoke(() =>
			{
				Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
			});

			return false;
		}

		/// <summary> Silinebilir mi? </summary>
		public override bool CanDelete() => !DbContext.BomDetails.Any(x => x.RequestQualityId == Model.Entity.Id || x.ProductionQualityId == Model.Entity.Id);

		public void UpdateEnableProperties()
		{
			// Called from the FluteId setter so bound flute controls re-read EnabledFlutes.
			NotifyPropertyChanged(nameof(EnabledFlutes));
		}
		#endregion
	}
}
