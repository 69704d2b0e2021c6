/*
 * Builds the editable grid of menu-item permissions. The constructor wires a filter view model
 * whose callback re-runs Filter, and a query that eager-loads each item's MenuItem and its Menu.
 * It also sets up a sorter, a paginator, and an export view model that shares that paginator, and
 * then starts loading rows. The add, edit, delete and undock overrides, plus two extra commands,
 * open windows or dialogs through WindowsManager. Each of these passes this list so the child
 * views can work against it.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.SensibleUserMenuItems;
using ERP.Database.Authentication;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ERP.Database;


namespace ERP.Core.ViewModels
{
    public class SensibleUserMenuItemsEditableListViewModel : BaseEditableListViewModel<SensibleUserMenuItemModel, SensibleUserMenuItem>
    {
        #region Fields

        private DelegateCommand _openBuilderCommand;
        private DelegateCommand _copyPermissionsCommand;
        private UserControl _editableListActions;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Built on first read, and the command parameter is ignored.
        /// </summary>
        public DelegateCommand OpenBuilderCommand
        {
            get
            {
                if (_openBuilderCommand == null)
                {
                    _openBuilderCommand = new DelegateCommand(param => OpenBuilder());
                }
                return _openBuilderCommand;
            }
        }

        public DelegateCommand CopyPermissionsCommand
        {
            get
            {
                if (_copyPermissionsCommand == null)
                {
                    _copyPermissionsCommand = new DelegateCommand(param => CopyPermissions());
                }
                return _copyPermissionsCommand;
            }
        }

        /// <summary>
        /// Defaults on first read to the control holding the list-specific actions. The setter
        /// replaces it and raises a change notification so bound views pick up the new control.
        /// </summary>
        public override UserControl EditableListActions
        {
            get
            {
                if (_editableListActions == null)
                {
                    _editableListActions = new SensibleUserMenuItemsEditableListActions();
                }
                return _editableListActions;
            }
            set
            {
                _editableListActions = value;
                NotifyPropertyChanged("EditableListActions");
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SensibleUserMenuItemsEditableListViewModel" /> class.
        /// </summary>
        public SensibleUserMenuItemsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
			// Changes in the filter call back into this list's Filter, so the grid re-queries.
			SensibleUserMenuItemsFilterViewModel filterViewModel = new SensibleUserMenuItemsFilterViewModel(()=> Filter());
			FilterViewModel = filterViewModel;

			// Eager-loads MenuItem and MenuItem.Menu. The filter predicates read MenuItem.Name,
			// MenuId and MainMenuItemId, and the export reads MenuItem.NameResourceKey.
			List<string> include = new List<string>
			{
				nameof(ERP.Database.SensibleUserMenuItem.MenuItem),
				$"{nameof(ERP.Database.SensibleUserMenuItem.MenuItem)}.{nameof(ERP.Database.MenuItem.Menu)}"
			};
			IQueryBuilder<ERP.Database.SensibleUserMenuItem> queryBuilder = new QueryBuilder<ERP.Database.SensibleUserMenuItem>(DbContext.SensibleUserMenuItems, includes: include);
			// Adds a predicate that keeps every row, so the base query filters nothing on its own.
			queryBuilder.DefaultWhereExpressions.Add(entity => true);
			// MenuItemId appears twice, once ascending (the default direction) and once
			// descending, so both orders are offered as separate entries.
			Sorter<ERP.Database.SensibleUserMenuItem> sorter = new Sorter<ERP.Database.SensibleUserMenuItem>(new List<SortableField<ERP.Database.SensibleUserMenuItem>>
								{new SortableField<ERP.Database.SensibleUserMenuItem>(entity => entity.MenuItemId),
								new SortableField<ERP.Database.SensibleUserMenuItem>(entity => entity.MenuItemId, SortDirection.Descending),
								new SortableField<ERP.Database.SensibleUserMenuItem>(entity => entity.UserId),
								new SortableField<ERP.Database.SensibleUserMenuItem>(entity => entity.RoleId),
								new SortableField<ERP.Database.SensibleUserMenuItem>(entity => entity.CanAdd),
								new SortableField<ERP.Database.SensibleUserMenuItem>(entity => entity.CanEdit),
								new SortableField<ERP.Database.SensibleUserMenuItem>(entity => entity.CanView)});

			Paginator = new Paginator<ERP.Database.SensibleUserMenuItem>(queryBuilder, 15, 7, sorter);

            #region Export

            CanExportExcelPermission = true;
			// The export receives the same paginator instance, so it follows the current filter
			// and sort.
			DynaExportViewModel = new Core.ViewModels.SensibleUserMenuItems.SensibleUserMenuItemsExportViewModel((Paginator as Paginator<ERP.Database.SensibleUserMenuItem>));

            #endregion

            // Runs last, once the filter, paginator and export are in place.
            BuildListAsync(ModelBuilder);
        }

        #endregion Constructors

        #region Methods

        public override SensibleUserMenuItemModel ModelBuilder(SensibleUserMenuItem entity)
		{
			return new SensibleUserMenuItemModel(entity);
		}

		public override void Add(object param)
		{
			// Opens the add form on a model that wraps a fresh, empty entity.
			WindowsManager.OpenWindow(new AddWindow(new SensibleUserMenuItemAdd(this, new SensibleUserMenuItemModel(new ERP.Database.SensibleUserMenuItem()))), "SensibleUserMenuItems.SensibleUserMenuItemAdd.Title.Label");
		}
        public override void Edit(SensibleUserMenuItemModel model)
		{
			// Passes only the Id, so the edit view gets the record itself rather than reusing this
			// model instance.
			WindowsManager.OpenWindow(new EditWindow(new SensibleUserMenuItemEdit(this, model.Entity.Id)), "SensibleUserMenuItems.SensibleUserMenuItemEdit.Title.Label");
		}

        public override void Delete(SensibleUserMenuItemModel model)
        {
            // The delete view model gets this list and the model, so the confirmation dialog can
            // act on the row.
            var dialogContent = new UserControls.Dialogs.ConfirmDeletionDialog
            {
                DataContext = new SensibleUserMenuItemDeleteViewModel(this, model)
            };

            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(dialogContent));
        }

        /// <summary>
        /// Base handling runs first, then a new maximized list window opens with manual sizing.
        /// </summary>
        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);

            WindowsManager.OpenWindow(
                new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new SensibleUserMenuItemsEditableList()))
                {WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual},
                "Views.MainWindow.Menu.Items.SensibleUserMenuItems.Text");
        }

        void OpenBuilder()
        {
            Child child = new Child(new SensibleUserMenuItemsBuilder());
            child.WindowState = WindowState.Maximized;
            child.SizeToContent = SizeToContent.Manual;
            WindowsManager.OpenWindow(child, "Default.Actions.BuildPermissions.Text");
        }

	    /// <summary>
	    /// Opens the permission-copy view in a fixed 500 by 500 window.
	    /// </summary>
	    void CopyPermissions()
	    {
		    Child child = new Child(new SensibleUserMenuItemsCopies());
		    child.SetStaticDimensions(500, 500);
		    WindowsManager.OpenWindow(child, "Default.Actions.CopyPermissions.Text");
	    }

        #endregion Methods

    }
}
