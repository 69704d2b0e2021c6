/*
 * Builds and validates the extra, definition-driven field values shown for one entity record. The
 * constructor loads the table's non-deleted definitions into a list and pulls the record's stored
 * values into the context's Local cache. The AdditionalFields getter then lazily wraps one value
 * per definition, optionally filtered by a custom prefix. It reuses cached rows or creates new
 * tracked ones through GetOrCreateAdditionalField. A periodic validation tick validates each
 * wrapped field and raises change notifications for the error properties.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using FluentValidation.Results;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System;

namespace ERP.Core.ViewModels.AdditionalFields
{
	public class AdditionalFieldsViewModel<EntityClass, EntityModel> : BaseViewModel
		where EntityModel : BaseModel<EntityClass, IGenericTable<ITableField>>
		where EntityClass : BaseEntity
	{
		#region Internal Variables  

		private ObservableCollection<AdditionalFieldModel> _additionalFields;

		/// <summary>
		/// Appended to the custom prefix, and used to tell prefixed definitions apart from shared
		/// ones.
		/// </summary>
		private string _prefixSeparator;

		#endregion Internal Variables  

		#region Model Properties

		/// <summary>
		/// Counts loaded definitions after the constructor's removal, not entries in
		/// AdditionalFields, so with a custom prefix it can exceed the number of fields shown; it
		/// is 0 while no definitions are loaded.
		/// </summary>
		public int ElementsNumber
		{
			get
			{
				var result = loadedAdditionalFieldDefinitions;

				return result == null ? 0 : result.Count();
			}
		}

		private List<AdditionalFieldDefinition> loadedAdditionalFieldDefinitions { get; set; }

		private EntityModel Model { get; set; }

		private DbSet<AdditionalField> AdditionalFieldsSet { get; set; }

		private DbSet<AdditionalFieldDefinition> AdditionalFieldDefinitionsSet { get; set; }

		public bool HasErrors =>
			AdditionalFields.Any(x => x.HasErrors);

		/// <summary>
		/// Checked after PurgeGroup has run on prefixed entries, so it reflects the groups as
		/// shown.
		/// </summary>
		public bool HasGroups =>
			AdditionalFields.Any(x => !string.IsNullOrEmpty(x.Entity.AdditionalFieldDefinition.Group));

		public IEnumerable<ValidationFailure> Errors =>
			AdditionalFields.Where(x => x.Errors != null).SelectMany(x => x.Errors as ObservableCollection<ValidationFailure>);

		public ObservableCollection<AdditionalFieldModel> AdditionalFields
		{
			get
			{
				// Built once and cached, so later changes to CustomPrefix,
				// ShouldIgnoreCustomPrefix or OnValueChangedCallback do not reach an already built
				// list.
				if (_additionalFields == null && loadedAdditionalFieldDefinitions != null)
				{
					_additionalFields = new ObservableCollection<AdditionalFieldModel>();

					if (string.IsNullOrEmpty(CustomPrefix))
					{
						// Each loaded definition is looked up by its Sequence, in sequence
						// order, so only the definitions kept in the loaded list are shown.
						foreach (var loadedAdditionalFieldDefinition in loadedAdditionalFieldDefinitions.OrderBy(x => x.Sequence))
						{
							_additionalFields.Add(_getAdditionalFieldModel(loadedAdditionalFieldDefinition.Sequence));
						}
					}
					else
					{
						// With prefix "A" the constructor stores CustomPrefix "A@". A definition
						// named "A@Color" or grouped under "A@..." is shown, "B@Size" is skipped,
						// and an unprefixed "Weight" is also shown unless ShouldIgnoreCustomPrefix
						// is true.
						foreach (var loadedAdditionalFieldDefinition in loadedAdditionalFieldDefinitions.OrderBy(x => x.Sequence))
						{
							if (loadedAdditionalFieldDefinition.Name.Contains(CustomPrefix) || (loadedAdditionalFieldDefinition.Group != null && loadedAdditionalFieldDefinition.Group.Contains(CustomPrefix)))
							{
								var additionalFieldModel = _getAdditionalFieldModel(loadedAdditionalFieldDefinition.Name);

								additionalFieldModel.Entity.AdditionalFieldDefinition.PurgeGroup(CustomPrefix);

								_additionalFields.Add(additionalFieldModel);
							}

							// Adds shared definitions with no separator in their name or group.
							// CustomPrefix ends with the separator, so a definition taken by the
							// branch above never passes this one too, and nothing is added twice.
							if (!ShouldIgnoreCustomPrefix && !loadedAdditionalFieldDefinition.Name.Contains(_prefixSeparator))
							{
								if (loadedAdditionalFieldDefinition.Group == null || (loadedAdditionalFieldDefinition.Group != null && !loadedAdditionalFieldDefinition.Group.Contains(_prefixSeparator)))
								{
									var additionalFieldModel = _getAdditionalFieldModel(loadedAdditionalFieldDefinition.Name);

									_additionalFields.Add(additionalFieldModel);
								}
							}
						}
					}
				}

				return _additionalFields;
			}
		}

		public bool ViewMode { get; set; }

		public string CustomPrefix { get; set; }

		public bool ShouldIgnoreCustomPrefix { get; set; }

		/// <summary>
		/// Copied onto each field model as it is created, so it must be assigned before
		/// AdditionalFields is first read.
		/// </summary>
		public System.Action<AdditionalField> OnValueChangedCallback { get; set; }

		#endregion Model Properties

		#region Constructor

		public AdditionalFieldsViewModel(DbSet<AdditionalFieldDefinition> additionalFieldDefinitions, DbSet<AdditionalField> additionalFieldsSet, EntityModel model, bool viewMode = false, string customPrefix = null, bool shouldIgnoreCustomPrefix = false)
			: base(true)
		{
			// The prefix is stored with the separator appended, so AdditionalFields matches
			// "prefix@" rather than the bare prefix.
			_prefixSeparator = "@";

			if (!string.IsNullOrEmpty(customPrefix))
			{
				CustomPrefix = $"{customPrefix}{_prefixSeparator}";
			}

			AdditionalFieldDefinitionsSet = additionalFieldDefinitions;

			AdditionalFieldsSet = additionalFieldsSet;

			Model = model;

			ViewMode = viewMode;

			ShouldIgnoreCustomPrefix = shouldIgnoreCustomPrefix;

			// Materialised once; this list, not the set, drives ElementsNumber and the fields
			// shown.
			loadedAdditionalFieldDefinitions = AdditionalFieldDefinitionsSet
				.Where(x => x.TableId == Model.Table.Id && !x.IsDeleted)
				.ToList();

			// For this entity type one named definition is dropped from the list, so it is neither
			// counted nor shown, though its stored values are still loaded below.
			if (Model.Table.EntityName == "BomProject")
            {
				var instanceUuidField = loadedAdditionalFieldDefinitions
					.Where(x => x.Name == "dynapackio_uuid")
					.FirstOrDefault();

                if (instanceUuidField != null)
                {
                    loadedAdditionalFieldDefinitions.Remove(instanceUuidField);
                }
            }

			// Load puts this record's stored values, plus rows with RecordId -1 and Id 0, together
			// with their definitions, into the context's Local cache, where
			// GetOrCreateAdditionalField looks before creating rows.
			AdditionalFieldsSet
				.Where(x =>
					((x.RecordId == Model.Entity.Id) || (x.RecordId == -1 && x.Id == 0)) &&
					!x.IsDeleted &&
					x.AdditionalFieldDefinition.TableId == Model.Table.Id)
				.Include(x => x.AdditionalFieldDefinition)
				.Load();
		}

		#endregion Constructor

		#region Internal Methods

		private AdditionalFieldModel _getAdditionalFieldModel(int sequence)
		{
			var additionalFieldModel = new AdditionalFieldModel(GetOrCreateAdditionalField(AdditionalFieldsSet, AdditionalFieldDefinitionsSet, sequence, Model));

			additionalFieldModel.OnValueChangedCallback = OnValueChangedCallback;

			return additionalFieldModel;
		}

		/// <summary>
		/// Matches on table, definition sequence and non-deleted state, and on either the record id
		/// or the same entity object; the object match finds rows created earlier that still carry
		/// RecordId -1.
		/// </summary>
		public static AdditionalField GetOrCreateAdditionalField(DbSet<AdditionalField> additionalFieldsSet, DbSet<AdditionalFieldDefinition> additionalFieldDefinitionsSet, int sequence, EntityModel model)
		{
			if (additionalFieldsSet.Local.ToList().Any(x =>
				x.AdditionalFieldDefinition.TableId == model.Table.Id &&
				x.AdditionalFieldDefinition.Sequence == sequence &&
				(x.RecordId == model.Entity.Id || x.EntityObject == model.Entity) &&
				!x.IsDeleted))
			{
				return additionalFieldsSet.Local.ToList().First(x =>
					x.AdditionalFieldDefinition.TableId == model.Table.Id &&
					x.AdditionalFieldDefinition.Sequence == sequence &&
					(x.RecordId == model.Entity.Id || x.EntityObject == model.Entity)
					 && !x.IsDeleted);
			}

			// First throws when the table has no non-deleted definition with this sequence.
			var additionalFieldDefinition = additionalFieldDefinitionsSet
				.Where(x =>
					x.TableId == model.Table.Id &&
					x.Sequence == sequence &&
					!x.IsDeleted)
				.First();

			// A new row starts with RecordId -1 and is linked through EntityObject. A new entity
			// gets the definition's default value, while an existing entity gets "False" for field
			// types containing "bit" and null otherwise, so a missing checkbox value on an older
			// record reads as unchecked.
			var additionalField = new AdditionalField
			{
				RecordId = -1,

				AdditionalFieldDefinition = additionalFieldDefinition,

				EntityObject = model.Entity,
				AdditionalFieldDefinitionId = additionalFieldDefinition.Id,

				Value = model.Entity.IsNew ? additionalFieldDefinition.DefaultValue :
						additionalFieldDefinition.FieldType.Contains("bit") ? "False" : null
			};

			// Adding tracks the row in Local, so the next lookup for the same definition and
			// entity returns it instead of creating another.
			additionalFieldsSet.Add(additionalField);

			return additionalField;
		}

		private AdditionalFieldModel _getAdditionalFieldModel(string name)
		{
			var additionalFieldModel = new AdditionalFieldModel(GetOrCreateAdditionalField(AdditionalFieldsSet, AdditionalFieldDefinitionsSet, name, Model));

			additionalFieldModel.OnValueChangedCallback = OnValueChangedCallback;

			return additionalFieldModel;
		}

		/// <summary>
		/// Follows the sequence overload but is keyed by definition name, which the prefix
		/// filtering uses; its cached match checks table, name and record id or entity object.
		/// </summary>
		public static AdditionalField GetOrCreateAdditionalField(DbSet<AdditionalField> additionalFieldsSet, DbSet<AdditionalFieldDefinition> additionalFieldDefinitionsSet, string name, EntityModel model)
		{
			if (additionalFieldsSet.Local.ToList().Any(x =>
				x.AdditionalFieldDefinition.TableId == model.Table.Id &&
				x.AdditionalFieldDefinition.Name == name &&
				(x.RecordId == model.Entity.Id || x.EntityObject == model.Entity)))
			{
				return additionalFieldsSet.Local.ToList().First(x =>
					x.AdditionalFieldDefinition.TableId == model.Table.Id &&
					x.AdditionalFieldDefinition.Name == name &&
					(x.RecordId == model.Entity.Id || x.EntityObject == model.Entity));
			}

			var additionalFieldDefinition = additionalFieldDefinitionsSet
				.Where(x =>
					x.TableId == model.Table.Id &&
					x.Name == name &&
					!x.IsDeleted)
				.First();

			var additionalField = new AdditionalField
			{
				RecordId = -1,

				AdditionalFieldDefinition = additionalFieldDefinition,

				EntityObject = model.Entity,
				AdditionalFieldDefinitionId = additionalFieldDefinition.Id,
				Value = model.Entity.IsNew ? additionalFieldDefinition.DefaultValue :
						additionalFieldDefinition.FieldType.Contains("bit") ? "False" : null
			};

			additionalFieldsSet.Add(additionalField);

			return additionalField;
		}

		public override Task OnValidationTickElapsed()
		{
			// When the model opts out, only the base tick runs and no field is validated.
			if (!Model.ShouldValidateAdditionalFields())
			{
				return base.OnValidationTickElapsed();
			}

			// Reading AdditionalFields here may build the list on the first tick.
			foreach (var additionalField in AdditionalFields)
			{
				additionalField.Validate();
			}

			// Both are computed properties with no setter to raise a change, so they are
			// re-announced after validation.
			NotifyPropertyChanged(nameof(Errors));

			NotifyPropertyChanged(nameof(HasErrors));

			return base.OnValidationTickElapsed();
		}

		#endregion Internal Methods

		#region Handling events

		/// <summary>
		/// Left empty, so a culture change causes no refresh in this view model.
		/// </summary>
		protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
		{
		}

		#endregion Handling events
	}
}
