/*
 * Wraps one Project together with the values of the field definitions belonging to its Iter, plus
 * several lazily created list view models. IterFields is loaded from App.DatabaseContext on first
 * read, one model per non-deleted definition, reusing the project's stored value or creating an
 * unsaved one. IterFieldGroups arranges those models into pages, groups and four columns for
 * display. When a saved project's IterId changes, the Iter's non-deleted activities are copied
 * into project rows, whose list saves each added row, and the cached fields are dropped so the
 * layout is rebuilt. SaveIterFields only queues new field entities on the shared context.
 */
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    public class ProjectModel : BaseModel<Project, IGenericTable<ITableField>> {

		/// <summary>
		/// Null means not loaded yet; the getter fills it through LoadOrCreateIterFields, and
		/// clearing it forces a reload on the next read.
		/// </summary>
		private ObservableCollection<IterFieldModel> _iterFields;

		private Dictionary<string, object> _iterFieldGroups;

		private ProjectRowsEditableListViewModel _projectRowsEditableListViewModel;

		private ProjectStatusEditableListViewModel _projectStatusEditableListViewModel;

		private ProjectResultsEditableListViewModel _projectResultsEditableListViewModel;

		private CommercialsEditableListViewModel _commercialsEditableListViewModel;

		public ObservableCollection<IterFieldModel> IterFields
		{
			get
			{
				if (_iterFields == null)
					LoadOrCreateIterFields();
				return _iterFields;
			}
			set
			{
				_iterFields = value;
			}
		}

		public Dictionary<string, object> IterFieldGroups
		{
			get
			{
				// Rebuilt from IterFields on every read. The result maps each page to a dictionary
				// of its groups, and each group to four column collections keyed First to Fourth;
				// a null Page or Group would make Dictionary.Add throw.
				_iterFieldGroups = new Dictionary<string, object>();
				var pages = IterFields.Select(x => x.FieldDefinition.Entity.Page).Distinct();
				foreach (var page in pages)
				{
					var groups = IterFields.Where(x => x.FieldDefinition.Entity.Page == page).Select(x => x.FieldDefinition.Entity.Group).Distinct();
					var groupsCollection = new Dictionary<string, object>();

					foreach (var group in groups)
					{
						var fieldGroupSequenceCollection = new Dictionary<string, ObservableCollection<IterFieldModel>>();
						// Columns follow (Sequence + 1) % 4: Sequence 0, 4, 8 land in First, 1, 5
						// in Second, 2, 6 in Third and 3, 7 in Fourth; for Sequence 5, 6 % 4 is 2,
						// so Second. C# keeps the sign of the dividend, so a Sequence of -2 or -3
						// gives a negative remainder and lands in no column.
						var iterFieldsFirst = IterFields.Where(x => x.FieldDefinition.Entity.Page == page
						&& x.FieldDefinition.Entity.Group == group
						&& (x.FieldDefinition.Entity.Sequence + 1) % 4 == 1);
						var iterFieldsSecond = IterFields.Where(x => x.FieldDefinition.Entity.Page == page
						 && x.FieldDefinition.Entity.Group == group
						&& (x.FieldDefinition.Entity.Sequence + 1) % 4 == 2);
						var iterFieldsThird = IterFields.Where(x => x.FieldDefinition.Entity.Page == page
						&& x.FieldDefinition.Entity.Group == group
						&& (x.FieldDefinition.Entity.Sequence + 1) % 4 == 3);
						var iterFieldsFourth = IterFields.Where(x => x.FieldDefinition.Entity.Page == page
						&& x.FieldDefinition.Entity.Group == group
						&& (x.FieldDefinition.Entity.Sequence + 1) % 4 == 0);
						var firstSequenceCollection = new ObservableCollection<IterFieldModel>();
						var secondSequenceCollection = new ObservableCollection<IterFieldModel>();
						var thirdSequenceCollection = new ObservableCollection<IterFieldModel>();
						var fourthSequenceCollection = new ObservableCollection<IterFieldModel>();

						// Fields sharing a Sequence collapse into one slot: the first of them
						// stands in the column, and its FieldsGroup is replaced by a new list
						// holding every field of that Sequence, itself included. Two fields with
						// Sequence 4 thus give one entry in First whose FieldsGroup has both.
						foreach (var sequence in iterFieldsFirst.GroupBy(x => x.FieldDefinition.Entity.Sequence))
						{
							var firstSequenceItem = sequence.First();
							firstSequenceItem.FieldsGroup = new List<IterFieldModel>();
							firstSequenceCollection.Add(firstSequenceItem);
							foreach (var item in sequence)
							{
								firstSequenceItem.FieldsGroup.Add(item);
							}
						}

						foreach (var sequence in iterFieldsSecond.GroupBy(x => x.FieldDefinition.Entity.Sequence))
						{
							var secondSequenceItem = sequence.First();
							secondSequenceItem.FieldsGroup = new List<IterFieldModel>();
							secondSequenceCollection.Add(secondSequenceItem);
							foreach (var item in sequence)
							{
								secondSequenceItem.FieldsGroup.Add(item);
							}
						}

						foreach (var sequence in iterFieldsThird.GroupBy(x => x.FieldDefinition.Entity.Sequence))
						{
							var thirdSequenceItem = sequence.First();
							thirdSequenceItem.FieldsGroup = new List<IterFieldModel>();
							thirdSequenceCollection.Add(thirdSequenceItem);
							foreach (var item in sequence)
							{
								thirdSequenceItem.FieldsGroup.Add(item);
							}
						}

						foreach (var sequence in iterFieldsFourth.GroupBy(x => x.FieldDefinition.Entity.Sequence))
						{
							var fourthSequenceItem = sequence.First();
							fourthSequenceItem.FieldsGroup = new List<IterFieldModel>();
							fourthSequenceCollection.Add(fourthSequenceItem);
							foreach (var item in sequence)
							{
								fourthSequenceItem.FieldsGroup.Add(item);
							}
						}

						// All four keys are present for every group, empty columns included.
						fieldGroupSequenceCollection.Add("First", firstSequenceCollection);
						fieldGroupSequenceCollection.Add("Second", secondSequenceCollection);
						fieldGroupSequenceCollection.Add("Third", thirdSequenceCollection);
						fieldGroupSequenceCollection.Add("Fourth", fourthSequenceCollection);

						groupsCollection.Add(group, fieldGroupSequenceCollection);
					}

					_iterFieldGroups.Add(page, groupsCollection);
				}
				return _iterFieldGroups;
			}
		}

		/// <summary>
		/// Definitions are read with IsDeleted false and the project's IterId, ordered by Sequence,
		/// so IterFields and the columns built from it keep that order. Each definition then costs
		/// one more query for this project's stored IterField. When none exists, a new one is
		/// linked to the definition and the project but not added to any context; SaveIterFields
		/// does that.
		/// </summary>
		public void LoadOrCreateIterFields()
		{
			var collection = new ObservableCollection<IterFieldModel>();
			var iterFieldDefinitions = App.DatabaseContext.IterFieldDefinitions.Where(x => !x.IsDeleted && x.IterId == Entity.IterId)
				.OrderBy(x => x.Sequence);
			foreach (var iterFieldDefinition in iterFieldDefinitions)
			{
				var iterField = App.DatabaseContext.IterFields.Where(x => !x.IsDeleted
				&& x.IterFieldDefinition.IterId == Entity.IterId
				&& x.ProjectId == Entity.Id
				&& x.IterFieldDefinitionId == iterFieldDefinition.Id).FirstOrDefault();
				if (iterField == null)
					iterField = new IterField()
					{
						IterFieldDefinition = iterFieldDefinition,
						IterFieldDefinitionId = iterFieldDefinition.Id,
						Project = Entity
					};
				collection.Add(new IterFieldModel(iterField));
			}
			_iterFields = collection;
		}

		/// <summary>
		/// Reads the backing field directly, so IterFields must have been loaded first, else the
		/// loop throws NullReferenceException. Fields with a nonzero Id are reloaded to drop
		/// unsaved edits; those with Id 0 are not reloaded and are replaced when the list is
		/// rebuilt.
		/// </summary>
		public void ResetIterFields()
		{
			foreach (var iterField in _iterFields)
			{
				if (iterField.Entity.Id != 0)
					App.DatabaseContext.Entry(iterField.Entity).Reload();
			}
			LoadOrCreateIterFields();
		}

		/// <summary>
		/// Reading IterFields loads the list if needed. Every field is pointed at this project, and
		/// only entities flagged IsNew are added to App.DatabaseContext; nothing is written until
		/// SaveChanges runs on that context.
		/// </summary>
		public void SaveIterFields()
		{
			if (IterFields != null)
			{
				foreach (IterFieldModel iterField in IterFields)
				{
					var entity = iterField.Entity;
					entity.Project = Entity;
					if (entity.IsNew)
						App.DatabaseContext.IterFields.Add(entity);
				}
			}
		}

		public TableModel TableModel => new TableModel(this.Table as Database.Table);

		public ProjectRowsEditableListViewModel ProjectRowsEditableListViewModel
		{
			get
			{
				if (_projectRowsEditableListViewModel == null)
				{
					// The filter refers to Entity.Id through the model, so only rows of this
					// project are listed.
					_projectRowsEditableListViewModel = new ProjectRowsEditableListViewModel(false)
					{
						Paginator =
						{
							QueryBuilder =
							{
								DefaultWhereExpressions = {
								x=> x.ProjectId == Entity.Id
								}
							}
						}
					};
					_projectRowsEditableListViewModel.BuildList(_projectRowsEditableListViewModel.ModelBuilder);
					// On Add, each new row is attached to the project. Unless it is the only row,
					// it is also linked through a ProjectRowHierarchy to the model at Count - 2,
					// the one before it when appended at the end. The shared context is then saved
					// once per event; Remove and other actions do nothing.
					_projectRowsEditableListViewModel.ModelsList.CollectionChanged += (sender, e) =>
					{
						switch (e.Action)
						{
							case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
								foreach (ProjectRowModel item in e.NewItems)
								{
									var entity = item.Entity;
									entity.Project = Entity;
									Entity.ProjectRows.Add(entity);
									if (_projectRowsEditableListViewModel.ModelsList.Count != 1)
									{
										var hierarchy = new ProjectRowHierarchy
										{
											ProjectRow = entity,
											FatherProjectRow = _projectRowsEditableListViewModel.ModelsList[_projectRowsEditableListViewModel.ModelsList.Count - 2].Entity
										};
										entity.ProjectRowHierarchies.Add(hierarchy);
									}
								}
								App.DatabaseContext.SaveChanges();
								break;
							case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
								break;
							default:
								break;
						}
					};
				}
				return _projectRowsEditableListViewModel;
			}
		}

		public ProjectStatusEditableListViewModel ProjectStatusEditableListViewModel
		{
			get
			{
				if (_projectStatusEditableListViewModel == null)
				{
					// Created on first access only; unlike the rows list, no filter, BuildList
					// call or collection handler is set up here.
					_projectStatusEditableListViewModel = new ProjectStatusEditableListViewModel(false);
				}
				return _projectStatusEditableListViewModel;
			}
		}

        public ProjectResultsEditableListViewModel ProjectResultsEditableListViewModel
        {
            get
            {
                if (_projectResultsEditableListViewModel == null)
				{
					_projectResultsEditableListViewModel = new ProjectResultsEditableListViewModel(false);
                }
                return _projectResultsEditableListViewModel;
            }
        }

        public CommercialsEditableListViewModel CommercialsEditableListViewModel
        {
            get
            {
                if (_commercialsEditableListViewModel == null)
				{
					_commercialsEditableListViewModel = new CommercialsEditableListViewModel(false);
                }
                return _commercialsEditableListViewModel;
            }
        }

        /// <summary>
        /// Goes through base() only: no creation dates are set and no PropertyChanged handler is
        /// attached, so changing IterId has no effect for models made this way.
        /// </summary>
        public ProjectModel() : base()
		{
		}
		public ProjectModel(Project entity = null) : base(entity ?? new Project())
		{
			// Only a new entity gets both dates set to now; a loaded project keeps its stored
			// values.
			if (Entity.IsNew)
			{
				Entity.CreationDate = DateTime.Now;
				Entity.RequestedEndDate = DateTime.Now;
			}
			Entity.PropertyChanged += OnEntityPropertyChanged;
		}

		public void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Acts only on IterId and only for a project that is not new. First throws
			// InvalidOperationException when no Iter has the new id.
			if (e.PropertyName == "IterId" && !Entity.IsNew)
			{
				var iter = App.DatabaseContext.Iters.Where(x => x.Id == Entity.IterId).First();

                foreach (var item in iter.Activities.Where(x => !x.IsDeleted))
                {
                    // Each non-deleted activity is copied into a new row, with its StatusId
                    // carried as ActivityStatusId and SolutionDescription set to an empty string.
                    var projectRowModel = new ProjectRowModel()
                    {
                        Entity = new ProjectRow
                        {
                            IterId = item.IterId,
                            Code = item.Code,
                            Title = item.Title,
                            EstimatedDuration = item.EstimatedDuration,
                            DepartmentId = item.DepartmentId,
                            EmployeeId = item.EmployeeId,
                            Description = item.Description,
                            SolutionDescription = "",
                            ActivityStatusId = item.StatusId
                        }
                    };
                    // Adding to ModelsList fires the Add handler set up in the rows list getter.
                    // Each copied row is attached to the project, chained after the previous row
                    // and saved, one SaveChanges per activity.
                    ProjectRowsEditableListViewModel.ModelsList.Add(projectRowModel);
                }

                // Dropping the cache and raising a change for IterFieldGroups makes a bound reader
                // call the getter again, which reloads IterFields for the new IterId.
                _iterFields = null;
				NotifyPropertyChanged("IterFieldGroups");
			}
		}

        /// <summary>
        /// Uses its own short-lived context per call with the given include paths, and returns a
        /// detached entity, or null when no project has the id.
        /// </summary>
        public override Project GetEntity(int id, IEnumerable<string> defaultIncludes = null)
		{
			using (ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				IQueryable<Project> query = databaseContext.Projects;
				if (defaultIncludes != null)
				{
					foreach (var item in defaultIncludes)
					{
						query = query.Include(item);
					}
				}

				return query.Where(x => x.Id == id)
					.AsNoTracking()
					.FirstOrDefault();
			}
		}

		/// <summary>
		/// ToList runs the query before the using block disposes the context.
		/// </summary>
		public override IEnumerable<Project> GetEntities(System.Linq.Expressions.Expression<Func<Project, bool>> predicate, IEnumerable<string> defaultIncludes = null)
		{
			using (ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				IQueryable<Project> query = databaseContext.Projects;
				if (defaultIncludes != null)
				{
					foreach (var item in defaultIncludes)
					{
						query = query.Include(item);
					}
				}

				return query.Where(predicate)
					.AsNoTracking()
					.ToList();
			}
		}

		public override Project Duplicate(ErpDatabaseContainer dbContext)
		{
			throw new NotImplementedException();
		}

		public override Project Duplicate(int id, ErpDatabaseContainer dbContext = null)
		{
			throw new NotImplementedException();
		}

		public override Project Duplicate(Project entity, ErpDatabaseContainer dbContext = null)
		{
			throw new NotImplementedException();
		}
	}
}
