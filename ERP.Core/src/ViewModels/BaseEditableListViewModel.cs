/*
 * Provides the shared base for list screens that show entities of one type as models and let the
 * user add, edit, view, delete, duplicate, filter, sort, page, export and annotate them. Each
 * action is a lazily created DelegateCommand whose execute and can-execute delegates route to
 * virtual methods and hooks, gated by permission flags that SetPermissions fills. Rows are loaded
 * through the Paginator's query builder, either synchronously into ModelsList or asynchronously
 * into ModelsListAsync, with ModelBuilder turning each entity into a model. Guest where
 * expressions restrict rows for external users and are merged into the paginator's defaults when
 * it is assigned. ClearCommands sets CanDispose, which stops the command getters from building new
 * commands, and nulls the commands it names.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Models;
using ERP.Domain.Interfaces.Paginator;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Utilities.Reflection;
using MaterialDesignThemes.Wpf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Controls;
using Window = System.Windows.Window;
using Page = ERP.Domain.Components.Paginator.Page;

namespace ERP.Core.ViewModels
{
	/// <summary>
	/// EntityModel wraps one Entity; a derived class supplies ModelBuilder, Add, Edit and Delete,
	/// and may override the virtual hooks and properties.
	/// </summary>
	public abstract class BaseEditableListViewModel<EntityModel, Entity> : BaseViewModel, IEditableListViewModel<EntityModel, Entity>
		where EntityModel : BaseModel<Entity, IGenericTable<ITableField>>
		where Entity : BaseEntity
	{
		/// <summary>
		/// The flag decides whether the list builders page through the Paginator or enumerate the
		/// whole query; it overwrites the property's initializer.
		/// </summary>
		public BaseEditableListViewModel(bool shouldPaginate) : base(true)
		{
			this.ApplicationFunctionalityString = "EditableList";
			this.ShouldPaginate = shouldPaginate;
		}

		/// <summary>
		/// The entity's set on the shared context, which the lists build their queries on.
		/// </summary>
		public static System.Data.Entity.DbSet<Entity> DbSet => BaseModel<Entity, IGenericTable<ITableField>>.DbSet;

		/// <summary>
		/// Filter, Sort and ChangePage pass this method as the onResult delegate that turns each
		/// loaded entity into a list row.
		/// </summary>
		public abstract EntityModel ModelBuilder(Entity entity = null);
		/// <summary>
		/// Add receives the AddCommand parameter as is; Edit is reached through EditCommandAction
		/// when CanEditPermission is set and BeforeEdit agrees, and Delete through
		/// DeleteCommandAction once BeforeDelete agrees and the user confirms.
		/// </summary>
		public abstract void Add(object param);
		public abstract void Edit(EntityModel model);
		public abstract void Delete(EntityModel model);

		private UserControl _editableListActions;
		public virtual UserControl EditableListActions
		{
			get
			{
				// The default actions control is created on first read; a derived class can
				// replace it through the setter, which notifies bindings.
				if (_editableListActions == null) { _editableListActions = new UserControls.ApplicationFunctionalities.Templates.EditableListActions(); }
				return _editableListActions;
			}
			set
			{
				_editableListActions = value;
				NotifyPropertyChanged("EditableListActions");
			}
		}

		private UserControl _editableListSelectableActions;
		public virtual UserControl EditableListSelectableActions
		{
			get
			{
				if (_editableListSelectableActions == null)
				{
					_editableListSelectableActions = new UserControls.ApplicationFunctionalities.Templates.EditableListSelectableActions();
				}

				return _editableListSelectableActions;
			}
			set
			{
				_editableListSelectableActions = value;
				NotifyPropertyChanged(nameof(EditableListSelectableActions));
			}
		}

		private DelegateCommand _clearFilterCommand;
		public DelegateCommand ClearFilterCommand
		{
			get
			{
				// CanDispose is set by ClearCommands; after that this getter returns null instead
				// of building a new command, so a binding that re-reads the property after the
				// setter's notification cannot bring the command back. Each lazily created command
				// below uses the same guard.
				if (_clearFilterCommand == null && !CanDispose)
				{
					_clearFilterCommand = new DelegateCommand(new Action<object>(param => this.ClearFilter(param)),
						x => CanClearFilter(x));
				}
				return _clearFilterCommand;
			}
			set
			{
				_clearFilterCommand = value;
				NotifyPropertyChanged(nameof(ClearFilterCommand));
			}
		}

		private DelegateCommand _addCommand;
		public DelegateCommand AddCommand
		{
			get
			{
				if (_addCommand == null && !CanDispose)
				{
					// Execution goes through AddCommandAction to the abstract Add; can-execute
					// asks CanAdd, which by default returns CanAddPermission.
					_addCommand = new DelegateCommand(new Action<object>(param => AddCommandAction(param)),
						x => this.CanAdd(x));
				}
				return _addCommand;
			}
			set
			{
				_addCommand = value;
				NotifyPropertyChanged(nameof(AddCommand));
			}
		}

		/// <summary>
		/// The command a frame may bind to put the focus back on the list; released with the
		/// other commands.
		/// </summary>
		public DelegateCommand SetFocusCommand { get; set; }

		private DelegateCommand _undockCommand;
		public DelegateCommand UndockCommand
		{
			get
			{
				if (_undockCommand == null && !CanDispose)
				{
					// Both delegates end in members that do nothing special here: CanUndock always
					// allows, and UndockEditableList is empty unless overridden.
					_undockCommand = new DelegateCommand(new Action<object>(param => UndockCommandAction(param)),
						x => this.CanUndock(x));
				}
				return _undockCommand;
			}
			set
			{
				_undockCommand = value;
				NotifyPropertyChanged(nameof(UndockCommand));
			}
		}

		public bool IsUndockable { get; set; } = true;

		/// <summary>
		/// When false, the list builders enumerate Paginator.QueryBuilder.Query in full instead of
		/// calling Paginate.
		/// </summary>
		public bool ShouldPaginate { get; set; } = true;
		public bool ShouldFilter { get; set; } = true;

		private DelegateCommand _editCommand;
		public DelegateCommand EditCommand
		{
			get
			{
				if (_editCommand == null && !CanDispose)
				{
					// The parameter is cast with as, so anything that is not an EntityModel
					// arrives as null and CanEdit then returns false.
					_editCommand = new DelegateCommand(param => EditCommandAction(param as EntityModel),
						x => CanEdit(x as EntityModel));
				}
				return _editCommand;
			}
			set
			{
				_editCommand = value;
				NotifyPropertyChanged(nameof(EditCommand));
			}
		}

		private DelegateCommand _deleteCommand;
		public DelegateCommand DeleteCommand
		{
			get
			{
				if (_deleteCommand == null && !CanDispose)
				{
					// CanDelete ignores the model and checks only CanDeletePermission, which is
					// false until SetPermissions sets it.
					_deleteCommand = new DelegateCommand(param => DeleteCommandAction(param as EntityModel),
						x => CanDelete(x as EntityModel));
				}
				return _deleteCommand;
			}
			set
			{
				_deleteCommand = value;
				NotifyPropertyChanged(nameof(DeleteCommand));
			}
		}

		private DelegateCommand _filterCommand;
		public DelegateCommand FilterCommand
		{
			get
			{
				if (_filterCommand == null && !CanDispose)
				{
					// The command parameter is ignored; Filter rebuilds from the FilterViewModel's
					// current values.
					_filterCommand = new DelegateCommand(new Action<object>(param => Filter()),
						x => CanFilter());
				}
				return _filterCommand;
			}
			set
			{
				_filterCommand = value;
				NotifyPropertyChanged(nameof(FilterCommand));
			}
		}

		private DelegateCommand _duplicateCommand;
		/// <summary>
		/// Lets a derived class switch duplication off regardless of permission; CanDuplicate needs
		/// both this field and CanDuplicatePermission to be true.
		/// </summary>
		protected bool canDuplicate = true;
		public DelegateCommand DuplicateCommand
		{
			get
			{
				if (_duplicateCommand == null && !CanDispose)
				{
					_duplicateCommand = new DelegateCommand(new Action<object>(param => DuplicateCommandAction(param as EntityModel)),
						x => CanDuplicate(x as EntityModel));
				}
				return _duplicateCommand;
			}
			set
			{
				_duplicateCommand = value;
				NotifyPropertyChanged(nameof(DuplicateCommand));
			}
		}

		private DelegateCommand _changePageCommand;
		public DelegateCommand ChangePageCommand
		{
			get
			{
				if (_changePageCommand == null && !CanDispose)
				{
					// A parameter that is not a Page becomes null, and ChangePage then reloads
					// without moving, because the builders only set CurrentPage for a non-null
					// page.
					_changePageCommand = new DelegateCommand(new Action<object>(param => ChangePage(param as Page)),
						x => this.CanChangePage(x as Page));
				}
				return _changePageCommand;
			}
			set
			{
				_changePageCommand = value;
				NotifyPropertyChanged(nameof(ChangePageCommand));
			}
		}

		private DelegateCommand _sortCommand;
		public DelegateCommand SortCommand
		{
			get
			{
				if (_sortCommand == null && !CanDispose)
				{
					// Sort marks the clicked field's direction on the paginator's sorter before
					// reloading.
					_sortCommand = new DelegateCommand(new Action<object>(param => Sort(param as ERP.Domain.Components.Sorter.SortableField<Entity>)),
						x => this.CanSort(x as ERP.Domain.Components.Sorter.SortableField<Entity>));
				}
				return _sortCommand;
			}
			set
			{
				_sortCommand = value;
				NotifyPropertyChanged(nameof(SortCommand));
			}
		}

		private DelegateCommand _openNotesCommand;
		public DelegateCommand OpenNotesCommand
		{
			get
			{
				if (_openNotesCommand == null && !CanDispose)
				{
					// CanOpenNotes disables the command when no model is passed or the model's
					// AreNotesSupported is false.
					_openNotesCommand = new DelegateCommand(new Action<object>(param => OpenNotesCommandAction(param as EntityModel)),
						x => this.CanOpenNotes(x as EntityModel));
				}
				return _openNotesCommand;
			}
			set
			{
				_openNotesCommand = value;
				NotifyPropertyChanged(nameof(OpenNotesCommand));
			}
		}

		private DelegateCommand _exportCommand;

		public DelegateCommand ExportCommand
		{
			get
			{
				if (_exportCommand == null && !CanDispose)
				{
					// Enabled only while IsExportEnabled holds, that is while an export view model
					// is set and Excel export is permitted.
					_exportCommand = new DelegateCommand(new Action<object>(param => Export()),
						x => CanExport());
				}
				return _exportCommand;
			}
			set
			{
				_exportCommand = null;
				NotifyPropertyChanged("ExportCommand");
			}
		}
		public DelegateCommand ViewCommand => throw new NotImplementedException();

		/// <summary>
		/// Stays null until a derived class assigns it; while null, IsExportEnabled is false and
		/// the export command stays disabled.
		/// </summary>
		private DynaExportViewModel<EntityModel, Entity> _dynaExportViewModel;

		public DynaExportViewModel<EntityModel, Entity> DynaExportViewModel
		{
			get { return _dynaExportViewModel; }
			set
			{
				_dynaExportViewModel = value;
				NotifyPropertyChanged("DynaExportViewModel");
			}
		}

		public virtual bool IsExportEnabled
		{
			get
			{
				return DynaExportViewModel != null && CanExportExcelPermission;
			}
		}

		/// <summary>
		/// Set from the asynchronous result in OnModelsListAsyncResult; the synchronous BuildList
		/// does not update it.
		/// </summary>
		private bool _hasElements;
		public bool HasElements
		{
			get { return _hasElements; }
			set
			{
				_hasElements = value;
				NotifyPropertyChanged(nameof(HasElements));
			}
		}

		private bool _isSelectable;
		public bool IsSelectable
		{
			get { return _isSelectable; }
			set
			{
				_isSelectable = value;
				NotifyPropertyChanged(nameof(IsSelectable));
			}
		}

		/// <summary>
		/// Reading this creates the default selectable actions control if none exists yet; it is
		/// true once that control has a DataContext.
		/// </summary>
		public bool IsSelectableEnabled => EditableListSelectableActions.DataContext != null;

		/// <summary>
		/// True only after the asynchronous load finished without error and returned at least one
		/// model.
		/// </summary>
		public bool CanExportOrderStatuses => ModelsListAsync.IsSuccessfullyCompleted && ModelsListAsync.Result != null && ModelsListAsync.Result.Any();

		private IFilterModel<Entity, IGenericTable<ITableField>> _filterModel;

		public virtual IFilterModel<Entity, IGenericTable<ITableField>> FilterModel
		{
			get
			{
				if (_filterModel == null)
				{
					// Builds the filter model by reflection: for an entity type named Order it
					// creates ERP.Core.Models.OrderModel from the ERP.Core assembly, passing one
					// constructor argument that is null (new object[1] holds a single null), and
					// reads that model's FilterModel property. The as cast leaves the field null
					// if the property has another type, and the next read then tries again.
					Type type = typeof(Entity);
					var entity = Activator.CreateInstance("ERP.Database", type.FullName).Unwrap();
					var model = Activator.CreateInstance(Type.GetType($"ERP.Core.Models.{type.Name}Model, ERP.Core"), new object[1]);
					_filterModel = model.GetType().GetProperty("FilterModel")
						.GetValue(model) as IFilterModel<Entity, IGenericTable<ITableField>>;
				}
				return _filterModel;
			}
			set
			{
				_filterModel = value;
				NotifyPropertyChanged(nameof(FilterModel));
			}
		}

		/// <summary>
		/// The list-building methods here read Paginator.QueryBuilder, not this property.
		/// </summary>
		public IQueryBuilder<Entity> QueryBuilder { get; set; }

		private IPaginator<Entity> _paginator;
		public IPaginator<Entity> Paginator
		{
			get { return _paginator; }
			set
			{
				_paginator = value;
				// On assignment the guest restrictions for the signed-in external user are
				// appended to the new paginator's default where expressions and its cache is
				// refreshed, so later queries carry them; assigning null only clears the field.
				// Each assignment appends again without checking what the defaults already hold,
				// and no change notification is raised here.
				if (value != null)
				{
					Paginator.QueryBuilder.DefaultWhereExpressions.AddRange(GuestDefaultWhereExpressions);
					Paginator.QueryBuilder.UpdateCache();
				}
			}
		}

		/// <summary>
		/// Filled by the synchronous BuildList; the asynchronous path never touches it and exposes
		/// its rows through ModelsListAsync.Result instead.
		/// </summary>
		private System.Collections.ObjectModel.ObservableCollection<EntityModel> _modelsList;
		public System.Collections.ObjectModel.ObservableCollection<EntityModel> ModelsList
		{
			get { return _modelsList; }
			set
			{
				_modelsList = value;
				NotifyPropertyChanged(nameof(ModelsList));
			}
		}

		private NotifyTaskCompletion<System.Collections.ObjectModel.ObservableCollection<EntityModel>> _modelsListAsync;
		public NotifyTaskCompletion<System.Collections.ObjectModel.ObservableCollection<EntityModel>> ModelsListAsync
		{
			get { return _modelsListAsync; }
			set
			{
				_modelsListAsync = value;
				NotifyPropertyChanged(nameof(ModelsListAsync));
			}
		}

		private EntityModel _selectedModel;
		public EntityModel SelectedModel
		{
			get { return _selectedModel; }
			set
			{
				_selectedModel = value;
				// The hook runs after the field changes but before the notification, so an
				// override sees the new selection and bindings refresh after its work.
				OnSelectedModelSet();
				NotifyPropertyChanged(nameof(SelectedModel));
			}
		}

		private bool _isFiltering;
		public bool IsFiltering
		{
			get { return _isFiltering; }
			set
			{
				_isFiltering = value;
				NotifyPropertyChanged(nameof(IsFiltering));
			}
		}

		public virtual void OnModelsListAsyncResult()
		{
			// Runs once the asynchronous load succeeds. Sort's can-execute state is re-queried;
			// reading SortCommand builds the command if it does not exist yet and CanDispose is
			// false. Result is never null here, because _buildListAsync returns its collection
			// even after an exception.
			if (SortCommand != null)
			{
				SortCommand.RaiseCanExecuteChanged();
			}

			HasElements = ModelsListAsync.Result.Any();
		}

		private List<AddType> _addTypes;
		public virtual List<AddType> AddTypes
		{
			get
			{
				// Built on first read with a single default entry labelled from the
				// Default.Tooltips.Add.Text resource; derived classes can override the property.
				if (_addTypes == null)
				{
					_addTypes = new List<AddType>()
					{
						new AddType(App.Resources.GetByKey("Default.Tooltips.Add.Text"),null,null)
					};
				}
				return _addTypes;
			}
		}

		private BaseFilterViewModel<EntityModel, Entity> _filterViewModel;
		public BaseFilterViewModel<EntityModel, Entity> FilterViewModel
		{
			get { return _filterViewModel; }
			set
			{
				_filterViewModel = value;
				NotifyPropertyChanged(nameof(FilterViewModel));
			}
		}

		public void BuildList(Func<Entity, EntityModel> onResult,
			Page page = null,
			List<Expression<Func<Entity, bool>>> whereExpressions = null,
			List<Expression<Func<Entity, object>>> orderAscExpressions = null,
			List<Expression<Func<Entity, object>>> orderDescExpressions = null
			)
		{
			// A new empty collection replaces the old one before loading, and IsLoading on the
			// current window's view model brackets the load; both changes happen within this one
			// synchronous call.
			ModelsList = new System.Collections.ObjectModel.ObservableCollection<EntityModel>();
			if (CurrentWindow != null && CurrentWindow.DataContext != null)
			{
				(CurrentWindow.DataContext as BaseViewModel).IsLoading = true;
			}
			_buildList(onResult, page, whereExpressions, orderAscExpressions, orderDescExpressions);
			if (CurrentWindow != null && CurrentWindow.DataContext != null)
			{
				(CurrentWindow.DataContext as BaseViewModel).IsLoading = false;
			}
		}

		public void BuildList(Func<Entity, EntityModel> onResult)
		{
			// Passing nulls keeps the query builder's where and order expressions and the current
			// page as they are.
			BuildList(onResult, null, null, null, null);
		}

		public void BuildListAsync(Func<Entity, EntityModel> onResult,
			Page page = null,
			List<Expression<Func<Entity, bool>>> whereExpressions = null,
			List<Expression<Func<Entity, object>>> orderAscExpressions = null,
			List<Expression<Func<Entity, object>>> orderDescExpressions = null
			)
		{
			// Models from the previous asynchronous result are disposed before a new load replaces
			// it; ModelsList is not touched.
			if (_modelsListAsync != null && _modelsListAsync.Result != null)
			{
				foreach (var model in _modelsListAsync.Result)
				{
					model.Dispose();
				}
			}
			ModelsListAsync = new NotifyTaskCompletion<System.Collections.ObjectModel.ObservableCollection<EntityModel>>(
				_buildListAsync(onResult, page, whereExpressions, orderAscExpressions, orderDescExpressions));
			// The handler is attached after the wrapper is built; _buildListAsync yields at its
			// first await, so its query work runs after this point. It calls
			// OnModelsListAsyncResult only when the task completes without error, and each reload
			// attaches its handler to its own new wrapper.
			ModelsListAsync.PropertyChanged += (sender, e) =>
			{
				if (e.PropertyName == "IsSuccessfullyCompleted" && ModelsListAsync.IsSuccessfullyCompleted)
				{
					OnModelsListAsyncResult();
				}
			};
		}

		public void BuildListAsync(Func<Entity, EntityModel> onResult)
		{
			// Reloads with the query builder's current expressions and page.
			BuildListAsync(onResult, null, null, null, null);
		}

		// Filters for External modules
		// ================================
		public string GuestSalesAgent1Path = string.Empty;
		public string GuestSalesAgent2Path = string.Empty;
		public string GuestCommercial1Path = string.Empty;
		public string GuestCommercial2Path = string.Empty;
		public string GuestCommercial3Path = string.Empty;
		public string GuestCustomerPath = string.Empty;

		/// <summary>
		/// Each Guest path field names a path on Entity that is compared with the signed-in
		/// external user's Id. The paths are read only when the expressions below are first built,
		/// so they must be set before the Paginator is assigned; later changes do not reach the
		/// cached list.
		/// </summary>
		private List<Expression<Func<Entity, bool>>> _guestDefaultWhereExpressions;

		public virtual List<Expression<Func<Entity, bool>>> GuestDefaultWhereExpressions
		{
			get
			{
				// Built once and cached. For a sales agent with Id 7 and both agent paths set, two
				// comparisons of those paths with 7 are combined by ExpressionMethods.Or into one
				// lambda; a commercial gets up to three paths combined the same way, and a
				// customer one comparison on GuestCustomerPath. Empty paths add nothing, so an
				// external user with no matching paths gets an empty list and no restriction.
				if (_guestDefaultWhereExpressions == null)
				{
					_guestDefaultWhereExpressions = new List<Expression<Func<Entity, bool>>>();
					var externalUser = SessionHandler.GetUserType();
					if (externalUser != null)
					{
						var salesAgent = externalUser as SalesAgent;
						if (salesAgent != null)
						{
							if (!string.IsNullOrEmpty(GuestSalesAgent1Path) ||
								!string.IsNullOrEmpty(GuestSalesAgent2Path))
							{
								ParameterExpression p = ExpressionMethods.Parameter(typeof(Entity));
								List<BinaryExpression> binaryExpressions = new List<BinaryExpression>();
								if (!string.IsNullOrEmpty(GuestSalesAgent1Path))
								{
									binaryExpressions.Add(ExpressionMethods.Equals(p, GuestSalesAgent1Path ?? "", salesAgent.Id));
								}
								if (!string.IsNullOrEmpty(GuestSalesAgent2Path))
								{
									binaryExpressions.Add(ExpressionMethods.Equals(p, GuestSalesAgent2Path ?? "", salesAgent.Id));
								}
								BinaryExpression preExpression;
								// With a single path no Or is needed; that comparison becomes the
								// lambda body directly.
								if (binaryExpressions.Count > 1)
								{
									preExpression = ExpressionMethods.Or(binaryExpressions);
								}
								else
								{
									preExpression = binaryExpressions.First();
								}
								var expressions = ExpressionMethods.Lambda(preExpression, p);
								_guestDefaultWhereExpressions.Add(expressions as Expression<Func<Entity, bool>>);
							}
						}
						var commercial = externalUser as Commercial;
						if (commercial != null)
						{
							if (!string.IsNullOrEmpty(GuestCommercial1Path) ||
								!string.IsNullOrEmpty(GuestCommercial2Path) ||
								!string.IsNullOrEmpty(GuestCommercial3Path))
							{
								ParameterExpression p = ExpressionMethods.Parameter(typeof(Entity));
								List<BinaryExpression> binaryExpressions = new List<BinaryExpression>();
								if (!string.IsNullOrEmpty(GuestCommercial1Path))
								{
									binaryExpressions.Add(ExpressionMethods.Equals(p, GuestCommercial1Path ?? "", commercial.Id));
								}
								if (!string.IsNullOrEmpty(GuestCommercial2Path))
								{
									binaryExpressions.Add(ExpressionMethods.Equals(p, GuestCommercial2Path ?? "", commercial.Id));
								}
								if (!string.IsNullOrEmpty(GuestCommercial3Path))
								{
									binaryExpressions.Add(ExpressionMethods.Equals(p, GuestCommercial3Path ?? "", commercial.Id));
								}
								BinaryExpression preExpression;
								if (binaryExpressions.Count > 1)
								{
									preExpression = ExpressionMethods.Or(binaryExpressions);
								}
								else
								{
									preExpression = binaryExpressions.First();
								}
								var expressions = ExpressionMethods.Lambda(preExpression, p);
								_guestDefaultWhereExpressions.Add(expressions as Expression<Func<Entity, bool>>);
							}
						}
						var customer = externalUser as Customer;
						if (customer != null)
						{
							if (!string.IsNullOrEmpty(GuestCustomerPath))
							{
								ParameterExpression p = ExpressionMethods.Parameter(typeof(Entity));
								BinaryExpression preExpression = ExpressionMethods.Equals(p, GuestCustomerPath ?? "", customer.Id);
								var expressions = ExpressionMethods.Lambda(preExpression, p);
								_guestDefaultWhereExpressions.Add(expressions as Expression<Func<Entity, bool>>);
							}
						}
					}
					else
					{
						// When SessionHandler reports no user type, the one expression added is
						// false for every entity, so any query applying these defaults returns no
						// rows.
						_guestDefaultWhereExpressions.Add(x => false);
					}
				}
				return _guestDefaultWhereExpressions;
			}
		}

		private void _buildList(Func<Entity, EntityModel> onResult,
			Page page = null,
			List<Expression<Func<Entity, bool>>> whereExpressions = null,
			List<Expression<Func<Entity, object>>> orderAscExpressions = null,
			List<Expression<Func<Entity, object>>> orderDescExpressions = null
			)
		{
			try
			{

				// Each argument replaces the matching query builder part only when it is not null;
				// null keeps what the builder already holds. Only a where change calls
				// UpdateCache; order lists are assigned without it.
				if (whereExpressions != null)
				{
					Paginator.QueryBuilder.WhereExpressions = whereExpressions;
					Paginator.QueryBuilder.UpdateCache();
				}
				if (orderAscExpressions != null)
				{
					Paginator.QueryBuilder.OrderAscExpressions = orderAscExpressions;
				}
				if (orderDescExpressions != null)
				{
					Paginator.QueryBuilder.OrderDescExpressions = orderDescExpressions;
				}
				if (page != null)
				{
					// The page is set before the query runs, so Paginate works from the requested
					// page.
					Paginator.CurrentPage = page;
				}

				// With ShouldPaginate false the full query is enumerated, so every matching row is
				// turned into a model.
				var entities = ShouldPaginate ?
					Paginator.Paginate() :
					this.Paginator.QueryBuilder.Query;

				if (ModelsList == null)
				{
					ModelsList = new System.Collections.ObjectModel.ObservableCollection<EntityModel>();
				}
				this.ModelsList.Clear();

				foreach (var entity in entities)
				{
					ModelsList.Add(onResult(entity));
				}
				// Paginator has no notification from the code shown during a load, so this raise
				// is what refreshes bindings on it afterwards.
				NotifyPropertyChanged(nameof(ModelsList));
				NotifyPropertyChanged(nameof(Paginator));
			}
			catch (Exception ex)
			{
				// Any failure, including one thrown by onResult, is shown as an error notification
				// with the exception message; models added before it stay in the list.
				ERP.Domain.Components.NotificationAlert.NotificationAlertManager.Send(string.Empty, ex.Message, global::Notification.Wpf.NotificationType.Error);
			}
		}

		private async Task<System.Collections.ObjectModel.ObservableCollection<EntityModel>> _buildListAsync(
			Func<Entity, EntityModel> onResult,
			Page page = null,
			List<Expression<Func<Entity, bool>>> whereExpressions = null,
			List<Expression<Func<Entity, object>>> orderAscExpressions = null,
			List<Expression<Func<Entity, object>>> orderDescExpressions = null
			)
		{
			// The delay makes the method return to BuildListAsync at this await, so the caller
			// gets the task before any query runs; the rest resumes on the captured
			// synchronization context.
			await Task.Delay(200);
			// Each call fills its own new collection, so the previous result is neither cleared
			// nor reused.
			System.Collections.ObjectModel.ObservableCollection<EntityModel> Collection = new System.Collections.ObjectModel.ObservableCollection<EntityModel>();
			try
			{
				if (whereExpressions != null)
				{
					Paginator.QueryBuilder.WhereExpressions = whereExpressions;
					Paginator.QueryBuilder.UpdateCache();
				}
				if (orderAscExpressions != null)
				{
					Paginator.QueryBuilder.OrderAscExpressions = orderAscExpressions;
				}
				if (orderDescExpressions != null)
				{
					Paginator.QueryBuilder.OrderDescExpressions = orderDescExpressions;
				}
				if (page != null)
				{
					Paginator.CurrentPage = page;
				}

				var entities = ShouldPaginate ?
					Paginator.Paginate() :
					this.Paginator.QueryBuilder.Query;

				foreach (var entity in entities)
				{
					Collection.Add(onResult(entity));
				}

				// An exception in the try block is shown to the user, and whatever was collected
				// so far is returned.
				NotifyPropertyChanged("Paginator");

				return Collection;
			}
			catch (Exception ex)
			{
				ERP.Domain.Components.NotificationAlert.NotificationAlertManager.Send(string.Empty, ex.Message, global::Notification.Wpf.NotificationType.Error);
			}
			return Collection;
		}

		public string ApplicationFunctionalityString = "";

		/// <summary>
		/// These permissions default to allowed; CanDeletePermission and CanDuplicatePermission,
		/// declared further down, default to false until SetPermissions runs.
		/// </summary>
		public bool CanExportExcelPermission { get; set; } = true;
		public bool CanViewPermission { get; set; } = true;
		public bool CanExportCrystalPermission { get; set; } = true;
		public bool CanAddPermission { get; set; } = true;
		public bool CanEditPermission { get; set; } = true;

		/// <summary>
		/// Parameter order is edit, add, view, Excel export, Crystal export, duplicate, delete,
		/// which differs from the order of the assignments below, so positional callers must follow
		/// the parameter list.
		/// </summary>
		public void SetPermissions(bool canEditPermission, bool canAddPermission, bool canViewPermission, bool canExportExcelPermission, bool canExportCrystalPermission, bool canDuplicatePermission, bool canDeletePermission)
		{
			CanAddPermission = canAddPermission;
			CanEditPermission = canEditPermission;
			CanViewPermission = canViewPermission;
			CanExportExcelPermission = canExportExcelPermission;
			CanExportCrystalPermission = canExportCrystalPermission;
			CanDuplicatePermission = canDuplicatePermission;
			CanDeletePermission = canDeletePermission;
		}

		public virtual bool CanAdd(object param)
		{
			return CanAddPermission;
		}

		public void AddCommandAction(object param)
		{
			Add(param);
		}

		public virtual void AfterAdd(object param) { }

		/// <summary>
		/// Either permission enables the command, because EditCommandAction falls back to View when
		/// only viewing is allowed: with CanEditPermission false and CanViewPermission true the
		/// command is enabled and opens View.
		/// </summary>
		public virtual bool CanEdit(EntityModel model)
		{
			if (model == null)
				return false;
			return CanEditPermission || CanViewPermission;
		}

		public void EditCommandAction(EntityModel entityModel)
		{
			// Edit permission takes precedence; BeforeEdit returning false skips both Edit and
			// AfterEdit, and with neither permission nothing happens.
			if (CanEditPermission)
			{
				if (!BeforeEdit())
				{
					return;
				}
				Edit(entityModel);
				AfterEdit();
			}
			else if (CanViewPermission)
			{
				View(entityModel);
			}
		}

		public virtual bool BeforeEdit() { return true; }
		public virtual void AfterEdit() { }

		public bool CanDeletePermission { get; set; }

		public virtual bool CanDelete(EntityModel model)
		{
			return CanDeletePermission;
		}

		public async void DeleteCommandAction(EntityModel entityModel)
		{
			if (!BeforeDelete())
			{
				return;
			}

			// The method is async void, so the command's invoker does not wait for the dialog to
			// close.
			var confirmDeletion = await DialogsManager.PromptDeletionDialog(CurrentWindow);

			if (confirmDeletion)
			{
				Delete(entityModel);
			}
			// AfterDelete runs whether or not the user confirmed, but not when BeforeDelete
			// cancels.
			AfterDelete();
		}

		public virtual bool BeforeDelete() { return true; }
		public virtual void AfterDelete() { }

		public bool CanDuplicatePermission { get; set; }
		public bool CanDuplicate(EntityModel model)
		{
			return (canDuplicate && CanDuplicatePermission);
		}

		public async void DuplicateCommandAction(EntityModel entityModel)
		{
			// Permission is checked by CanDuplicate before the command runs; after duplication the
			// list is not reloaded here.
			var confirmDuplicated = await DialogsManager.PromptDuplicateDialog(CurrentWindow);

			if (confirmDuplicated)
			{
				Duplicate(entityModel);
			}
		}

		public void Duplicate(EntityModel model)
		{
			// The model duplicates itself against this view model's DbContext.
			model.Duplicate(DbContext);
		}

		public bool CanFilter()
		{
			return true;
		}

		public virtual async Task FilterAsync()
		{
			Filter();
		}

		public virtual void Filter()
		{
			if (Paginator != null)
			{
				// The query builder is reset before the new where list is built. FilterViewModel
				// supplies the base list and must be set whenever Paginator is; the custom
				// expressions are appended to it.
				Paginator.QueryBuilder.ResetDefaults();
				List<Expression<Func<Entity, bool>>> whereExpressions = FilterViewModel.GetWhereExpressions();
				List<Expression<Func<Entity, bool>>> customExpressions = this.GetCustomWhereExpressions();
				whereExpressions.AddRange(customExpressions);
				// A page number that does not parse leaves numPage at 0, so the current page is
				// kept. If the current page lies beyond the page count the list restarts at the
				// first page: with 3 pages and current page 5, 3 < 5 selects FirstPage.
				int.TryParse(Paginator.CurrentPage.Number, out int numPage);
				Page newPage;
				if (Paginator.PagesCount < numPage)
				{
					newPage = Domain.Components.Paginator.Page.FirstPage;
				}
				else
				{
					newPage = this.Paginator.CurrentPage;
				}
				// The merged list replaces the builder's where expressions; the order expressions
				// stay as they were.
				this.BuildListAsync(ModelBuilder, newPage, whereExpressions);
			}
		}
		/// <summary>
		/// Expressions returned here are appended to the filter view model's on every Filter run;
		/// the default adds none.
		/// </summary>
		public virtual List<Expression<Func<Entity, bool>>> GetCustomWhereExpressions()
		{
			return new List<Expression<Func<Entity, bool>>>();
		}

		private bool CanClearFilter(object param)
		{
			return true;
		}

		public virtual void ClearFilter(object param)
		{
			// Setting null makes the next FilterModel read build a fresh instance by reflection;
			// the list itself is not reloaded here.
			FilterModel = null;
		}

		public bool CanSort(ERP.Domain.Components.Sorter.SortableField<Entity> sortableField)
		{
			return true;
		}

		public virtual void Sort(ERP.Domain.Components.Sorter.SortableField<Entity> sortableField)
		{
			// The clicked field and true are handed to the sorter; the reload passes no
			// expressions, so the current filter and page are kept.
			this.Paginator.Sorter.SetSortableFieldsDirection(sortableField, true);
			this.BuildListAsync(ModelBuilder);
		}

		public bool CanChangePage(Domain.Components.Paginator.Page page)
		{
			return true;
		}

		public virtual void ChangePage(Domain.Components.Paginator.Page page)
		{
			BuildListAsync(ModelBuilder, page);
		}

		public bool CanExport()
		{
			return IsExportEnabled;
		}

		public virtual void Export()
		{
			// The export window gets the shared DynaExportViewModel and is opened as a dialog,
			// passing this view model's Window and a fixed title.
			DynaExportWindow window = new DynaExportWindow(DynaExportViewModel);
			WindowsManager.OpenWindowDialog(window, Window, "EXPORT EXCEL");
		}

		public void OpenNotes(EntityModel model)
		{
			// Notes for the given model are read from the context's NoteUsages and Notes sets; the
			// false and null arguments are passed unchanged.
			NotesViewModel<Entity, EntityModel> notesViewModel = new NotesViewModel<Entity, EntityModel>(this.DbContext.NoteUsages, this.DbContext.Notes, model, false, null);
			NotesWindow window = new NotesWindow(notesViewModel);
			WindowsManager.OpenWindowDialog(window, Window, App.Resources.GetByKey("Default.Tooltips.Notes.Text"));
		}

		public void OpenNotesCommandAction(EntityModel model)
		{
			// A false BeforeOpenNotes skips both opening and AfterOpenNotes; in this class it
			// always returns true.
			if (!BeforeOpenNotes(model))
			{
				return;
			}

			OpenNotes(model);

			AfterOpenNotes(model);
		}

		public bool CanOpenNotes(EntityModel model)
		{
			return model != null && model.AreNotesSupported;
		}

		public bool BeforeOpenNotes(EntityModel model) { return true; }
		public void AfterOpenNotes(EntityModel model) { }

		public bool CanUndock(object param)
		{
			return true;
		}

		public void UndockCommandAction(object param)
		{
			// Delegates to UndockEditableList, which is empty unless a derived class overrides it.
			UndockEditableList(param);
		}

		public virtual void UndockEditableList(object param) { }

		#region Interface Implementations
		public void BuildListAsync(Page page, List<Func<Entity, object>> orderAscExpressions = null, List<Func<Entity, object>> orderDescExpressions = null)
		{
			throw new NotImplementedException();
		}

		public void BuildList(Page page, List<Func<Entity, object>> orderAscExpressions = null, List<Func<Entity, object>> orderDescExpressions = null)
		{
			throw new NotImplementedException();
		}

		public void BuildListAsync(List<Func<Entity, object>> orderAscExpressions, List<Func<Entity, object>> orderDescExpressions)
		{
			throw new NotImplementedException();
		}

		public void BuildList(List<Func<Entity, object>> orderAscExpressions, List<Func<Entity, object>> orderDescExpressions)
		{
			throw new NotImplementedException();
		}

		public void BuildListAsync(List<Expression<Func<Entity, bool>>> whereExpressions = null)
		{
			throw new NotImplementedException();
		}

		public void BuildList(List<Expression<Func<Entity, bool>>> whereExpressions = null)
		{
			throw new NotImplementedException();
		}
		#endregion

		public virtual void ClearCommands()
		{
			// Must come before the nulling below: each setter notifies, and a binding that
			// re-reads a getter then gets null rather than a newly built command.
			CanDispose = true;

			AddCommand = null;
			EditCommand = null;
			DeleteCommand = null;
			FilterCommand = null;
			ClearFilterCommand = null;
			DuplicateCommand = null;
			ExportCommand = null;
			SortCommand = null;
			ChangePageCommand = null;
			OpenNotesCommand = null;
			SetFocusCommand = null;
		}

		/// <summary>
		/// Only reports the permission; EditCommandAction calls View when editing is not permitted,
		/// and the base View does nothing.
		/// </summary>
		public bool CanView(EntityModel model)
		{
			return CanViewPermission;
		}

		public virtual void View(EntityModel model)
		{
		}

		public virtual void OnSelectedModelSet()
		{

		}

		public virtual void ReloadEntity(Entity entity)
		{
		}
	}
}
