/*
 * Provides the base for grid view models that hold widgets and exposes five lazily created
 * commands for the view to bind to. Saving, entering widget edit mode, switching to move/resize
 * mode and removing a widget each call a virtual method with an empty body, so subclasses supply
 * that behaviour. The edit command only sets IsEditState to true, and that setter raises change
 * notifications for the flag and for both visibilities derived from it. WidgetsInGrid holds the
 * shown widgets and WidgetGridModel holds the layout, and each notifies the view when it is
 * replaced.
 */
using ERP.Core.ViewModels.Base;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ItemsGrid;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Subclasses share the command properties, the edit-state flag and the grid collections, and
    /// fill in the virtual widget and save actions.
    /// </summary>
    public abstract class BaseGridViewModel<EntityModel, Entity>
        : Base.BaseViewModel, Interfaces.ViewModels.IGridViewModel<EntityModel, Entity>
        where EntityModel : BaseModel<Entity, IGenericTable<ITableField>>
        where Entity : BaseEntity
    {
        #region Attributes

        /// <summary>
        /// These are backing fields for the commands, and each stays null until its property is
        /// first read.
        /// </summary>
        private DelegateCommand _widgetEditModeCommand;
        private DelegateCommand _widgetRemoveCommand;
        private DelegateCommand _widgetMoveResizeModeCommand;
        private DelegateCommand _saveGridCommand;
        private DelegateCommand _editGridCommand;
        private WidgetGridModel _widgetGridModel;
        private ObservableCollection<ItemData> _widgetsInGrid;
        private bool _isEditState;
        private List<BaseEntity> _databaseResources;

        #endregion Attributes

        #region Commands

        public DelegateCommand WidgetEditModeCommand
        {
            get
            {
                // The command is created once on first access and passes its parameter through to
                // the virtual action, which does nothing unless a subclass overrides it.
                _widgetEditModeCommand ??= new DelegateCommand(param => WidgetEditModeAction(param));

                return _widgetEditModeCommand;
            }
        }

        public DelegateCommand WidgetRemoveCommand
        {
            get
            {
                _widgetRemoveCommand ??= new DelegateCommand(param => WidgetRemoveAction(param));

                return _widgetRemoveCommand;
            }
        }

        public DelegateCommand WidgetMoveResizeModeCommand
        {
            get
            {
                _widgetMoveResizeModeCommand ??= new DelegateCommand(param => WidgetMoveResizeMode(param));

                return _widgetMoveResizeModeCommand;
            }
        }

        public DelegateCommand SaveGridCommand
        {
            get
            {
                // The can-execute check always returns true, so the save button is always enabled.
                _saveGridCommand ??= new DelegateCommand(param => SaveGrid(param),
                param => _canSaveGrid());

                return _saveGridCommand;
            }
        }

        public DelegateCommand EditGridCommand
        {
            get
            {
                // This command runs the private EditGrid, which switches to edit mode, and
                // _canEditGrid keeps it always enabled.
                _editGridCommand ??= new DelegateCommand(param => EditGrid(param),
                param => _canEditGrid());

                return _editGridCommand;
            }
        }

        public WidgetGridModel WidgetGridModel
        {
            get { return _widgetGridModel; }

            set
            {
                _widgetGridModel = value;

                NotifyPropertyChanged(nameof(WidgetGridModel));
            }
        }

        public ObservableCollection<ItemData> WidgetsInGrid
        {
            get { return _widgetsInGrid; }

            set
            {
                // Replacing the whole collection raises this notification, while adds and removals
                // inside an existing collection are reported by ObservableCollection itself.
                _widgetsInGrid = value;

                NotifyPropertyChanged(nameof(WidgetsInGrid));
            }
        }

        /// <summary>
        /// Width and Height are plain auto-properties, so changing them raises no change
        /// notification.
        /// </summary>
        public int Width { get; set; }

        public int Height { get; set; }

        /// <summary>
        /// These two visibilities are computed from _isEditState. Edit mode shows the edit bar and
        /// hides the edit button, and view mode does the opposite.
        /// </summary>
        public Visibility EditBarVisibility
        {
            get
            {
                if (!_isEditState)
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }

        public Visibility EditButtonVisibility
        {
            get
            {
                if (_isEditState)
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }

        public bool IsEditState
        {
            get
            {
                return _isEditState;
            }

            set
            {
                _isEditState = value;

                // Both visibilities depend on the flag, so their change notifications must be
                // raised whenever it is set.
                NotifyPropertyChanged("EditBarVisibility");
                NotifyPropertyChanged("EditButtonVisibility");
                NotifyPropertyChanged(nameof(IsEditState));
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// This is the class's only constructor, so every subclass observes errors and uses the
        /// functionality key "Grid".
        /// </summary>
        public BaseGridViewModel() : base(shouldObserveErrors: true)
        {
            ApplicationFunctionalityString = "Grid";
        }

        #endregion Constructors

        private bool _canSaveGrid()
        {
            return true;
        }

        public virtual void SaveGrid(object param)
        {
        }

        public virtual void WidgetEditModeAction(object param)
        {
        }

        public virtual void WidgetMoveResizeMode(object param)
        {
        }

        public virtual void WidgetRemoveAction(object param)
        {
        }

        private bool _canEditGrid()
        {
            return true;
        }

        #region Public Methods

        #region Command Internal Methods

        /// <summary>
        /// This only turns on edit mode. Leaving edit mode is left to subclasses, for example when
        /// overriding SaveGrid.
        /// </summary>
        private void EditGrid(object param)
        {
            // Setting the property rather than the field raises the notifications that update both
            // visibilities.
            IsEditState = true;
        }

        #endregion Command Internal Methods

        #endregion Public Methods
    }
}
