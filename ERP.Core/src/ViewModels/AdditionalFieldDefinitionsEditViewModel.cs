/*
 * Edits a stored additional field definition. The constructor loads it with its Table and
 * AdditionalFields, records its table and sequence, and only then initializes the view model.
 * Setting TableId works out a new sequence from the database, or restores the stored one when the
 * original table is picked again. SaveAsync sets the field type, saves through the shared context,
 * refreshes the source list on success and queues a result message on the window's dispatcher.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Tables;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels
{
	/// <summary>
	/// Edit form for an existing additional field definition.
	/// </summary>
	public class AdditionalFieldDefinitionsEditViewModel : BaseEditViewModel<AdditionalFieldDefinitionModel, AdditionalFieldDefinition>
	{
		#region Private Members
		private Dictionary<string, string> _additionalFieldDefinitionsTypesComboItems;
		private TablesSearchListViewModel _tablesSearchListViewModel;
		/// <summary>
		/// These are set once in the constructor, so switching to another table and back gives the
		/// stored sequence again instead of a new one.
		/// </summary>
		private int _originalTableId;
		private int _originalSequence;
		#endregion

		#region Public Getters And Setters
		public int TableId
		{
			get
			{
				return Model.Entity.TableId;
			}
			set
			{
				// A zero value that differs from the original table leaves the sequence as it was.
				Model.Entity.TableId = value;
				// Choosing another table gives a new sequence; picking the original table again
				// keeps the definition's original sequence.
				if (Model.Entity.TableId == _originalTableId)
				{
					Model.Entity.Sequence = _originalSequence;
				}
				else if (Model.Entity.TableId != 0)
				{
					// Only non-deleted definitions of the chosen table count, and
					// DefaultIfEmpty(-1) gives 0 to the first. Example: sequences 0 and 2 give 3.
					int highestSequence = DbContext.AdditionalFieldDefinitions
						.Where(x => x.TableId == Model.Entity.TableId && !x.IsDeleted)
						.Select(x => x.Sequence)
						.DefaultIfEmpty(-1)
						.Max();

					Model.Entity.Sequence = highestSequence + 1;
				}
				NotifyPropertyChanged("TableId");
			}
		}

		public Dictionary<string, string> AdditionalFieldDefinitionsTypesComboItems
		{
			get
			{
				if (_additionalFieldDefinitionsTypesComboItems == null)
				{
					// The keys are the sqlTypes enum names and the values are their localized
					// labels, built once per instance.
					_additionalFieldDefinitionsTypesComboItems = Enum.GetNames(typeof(sqlTypes))
						.Select(typeName => new { Key = typeName, Value = App.Resources.GetByKey("Entities.Default.Types." + typeName + ".Label") })
						.ToDictionary(item => item.Key, item => item.Value);
				}
				return _additionalFieldDefinitionsTypesComboItems;
			}
		}

		public TablesSearchListViewModel TablesSearchListViewModel
		{
			get
			{
				if (_tablesSearchListViewModel == null)
				{
					// The search list is opened on the table that is currently chosen.
					_tablesSearchListViewModel = new TablesSearchListViewModel(Model.Entity.TableId, Window);
				}
				return _tablesSearchListViewModel;
			}
			set
			{
				_tablesSearchListViewModel = value;
			}
		}
		#endregion

		#region Constructor

		public AdditionalFieldDefinitionsEditViewModel(
			IEditableListViewModel<AdditionalFieldDefinitionModel, AdditionalFieldDefinition> editableListViewModel,
			int additionalFieldDefinitionId) :
			base(editableListViewModel,
				additionalFieldDefinitionId)
		{
			// Table and AdditionalFields are loaded along with the definition. The view model is
			// initialized only after Model is set, because the base constructor runs first.
			var includes = new List<string> { "Table", "AdditionalFields" };
			Model = new AdditionalFieldDefinitionModel(additionalFieldDefinitionId, DbContext, includes);
			_originalTableId = Model.Entity.TableId;
			_originalSequence = Model.Entity.Sequence;
			InitializeViewModel();
		}
		#endregion

		#region Public Methods
		public override async System.Threading.Tasks.Task<bool> SaveAsync()
		{
			Model.setAdditionalFieldDefinitionFieldType();

			var savedDefinition = Model.Save(DbContext);

			// A null result from Save counts as failure, so the list is filtered again only after
			// a save that returned an entity.
			if (savedDefinition != null)
			{
				SourceEditableListViewModel.Filter();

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
		#endregion
	}
}
