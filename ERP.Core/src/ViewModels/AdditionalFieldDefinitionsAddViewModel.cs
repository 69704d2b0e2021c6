/*
 * Drives the form that adds an additional field definition. Choosing a table through TableId also
 * sets the new definition's Sequence to one past the highest Sequence among that table's
 * non-deleted definitions, which places it last. The type combo is built lazily from the sqlTypes
 * enum names with localized labels, and the table picker is created on first access. Saving first
 * derives the field type on the model and then saves through the shared DbContext. On success it
 * refreshes the source list and posts a success message on the window's dispatcher; otherwise it
 * posts an error.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Tables;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ERP.Core.ViewModels
{
	public class AdditionalFieldDefinitionsAddViewModel : BaseAddViewModel<AdditionalFieldDefinitionModel, AdditionalFieldDefinition>
	{
		#region Private Members
		private Dictionary<string, string> _additionalFieldDefinitionsTypesComboItems;
		private TablesSearchListViewModel _tablesSearchListViewModel;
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
				Model.Entity.TableId = value;
				// Zero means no table is chosen, so the current Sequence is left unchanged.
				if (Model.Entity.TableId != 0)
				{
					// DefaultIfEmpty(-1) lets a table with no live definitions yield Sequence 0.
					// For example, existing sequences 0, 1 and 4 give a max of 4, so the new
					// Sequence is 5.
					int max = (from x in DbContext.AdditionalFieldDefinitions
							   where x.TableId == Model.Entity.TableId && !x.IsDeleted
							   select x.Sequence).DefaultIfEmpty(-1).Max();

					Model.Entity.Sequence = max + 1;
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
					// Each key is an enum name and its value is the label found under a key built
					// from that name. The result is cached after the first read.
					_additionalFieldDefinitionsTypesComboItems = Enum.GetNames(typeof(sqlTypes))
						.Select(x => new { Key = x, Value = App.Resources.GetByKey($"Entities.Default.Types.{x}.Label") })
						.ToDictionary(x => x.Key, x => x.Value);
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
					_tablesSearchListViewModel = new TablesSearchListViewModel(Window);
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

		public AdditionalFieldDefinitionsAddViewModel(
			IEditableListViewModel<AdditionalFieldDefinitionModel, AdditionalFieldDefinition> editableListViewModel,
			AdditionalFieldDefinitionModel entityModel) : 
			base(editableListViewModel, 
				entityModel)
		{
			SourceEditableListViewModel = editableListViewModel;
		}
		#endregion

		#region Command Methods

		#endregion

		#region Commands

		#endregion

		#region Public Methods
		public override async System.Threading.Tasks.Task<bool> SaveAsync()
		{
			// Runs before Save so the stored entity carries the derived type.
			Model.setAdditionalFieldDefinitionFieldType();

			var returnedAdditionalFieldDefinition = Model.Save(DbContext);

			if (returnedAdditionalFieldDefinition != null)
			{
				// Refreshing the source list makes the saved definition show up in it.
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

		#region Private Methods

		#endregion
	}
}
