/*
 * Backs the form for adding a bag-type quality: it marks the new entity as a bag quality, supplies
 * cached flute definition and paper type lookups and flags for four flute slots, and saves through
 * the model. Setting FluteId refreshes the flute flags. A successful save refilters the source
 * quality list, if one was given, and queues a message on the window.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ERP.Database;
using ERP.Core.Models;
using ERP.Domain.Utilities.MathExtensions;
using System.Linq.Dynamic.Core;
using System.ComponentModel.DataAnnotations;
using LinqKit;

namespace ERP.Core.ViewModels
{
	public class BagQualityAddViewModel : BaseAddViewModel<BagQualityModel, Quality>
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
						// Loaded on first read and cached afterwards; deleted rows are skipped and
						// a null Code becomes an empty string.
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
				// No flute chosen (null or zero) leaves all four slots false; otherwise the first
				// Flute.Length slots are true, so a length of 2 gives true, true, false, false.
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
				// Raises EnabledFlutes so bound flute controls re-read the slots for the new
				// definition.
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

		public BagQualityAddViewModel(IEditableListViewModel<BagQualityModel, Quality> editableListViewModel, BagQualityModel entityModel) :
			base(editableListViewModel, entityModel)
		{
			Model.Entity.Type = QualityType.BagQuality;
		}

		public BagQualityAddViewModel(IEditableListViewModel<QualityModel, Quality> editableListViewModel, BagQualityModel entityModel) :
			base(entityModel)
		{
			// Only this overload sets the list that SaveAsync refilters; the other constructor
			// leaves it null, so the refresh after saving is skipped.
			SourceEditableListViewModel = editableListViewModel;
			Model.Entity.Type = QualityType.BagQuality;
		}

		#endregion

		#region Public methods

		public override async Task CancelAsync()
		{
		}

		/// <summary> Kaydeder </summary>
		/// <returns> Kayıt Geçerliliği </returns>
		public override async Task<bool> SaveAsync()
		{
			// A null result means the save failed; both messages go through Dispatcher.Invoke so
			// they are enqueued on the window's UI thread.
			var editedEntity = Model.Save(DbContext);
			if (editedEntity != null)
			{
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

		public void UpdateEnableProperties()
		{
			NotifyPropertyChanged(nameof(EnabledFlutes));
		}

		#endregion
	}
}
