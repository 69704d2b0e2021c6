/*
 * Drives the list screen for per-user menu item permissions: it fills its list on construction,
 * supplies its own row-action control and filter, and hands ItemsCollection to an export view
 * model. Add, Edit and Undock open new windows through WindowsManager, each titled by a resource
 * key. Two commands open the permissions builder and the copy-permissions tool in the same way.
 */
using ERP.Core.Interfaces;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.SensibleUserMenuItems;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database.Views;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.SensibleUserMenuItems
{
    public class SensibleUserMenuItemsViewListViewModel : BaseViewListViewModel<SensibleUserMenuItemItem>
    {
        #region Properties

        private DelegateCommand _openBuilderCommand;
        /// <summary>
        /// Created on first access; the command parameter is ignored.
        /// </summary>
        public DelegateCommand OpenBuilderCommand => _openBuilderCommand ??
        (_openBuilderCommand = new DelegateCommand(param => OpenBuilder()));

        private DelegateCommand _copyPermissionsCommand;
        public DelegateCommand CopyPermissionsCommand => _copyPermissionsCommand ??
        (_copyPermissionsCommand = new DelegateCommand(param => CopyPermissions()));

        private UserControl _editableListActions;

        /// <summary>
        /// Falls back to a new SensibleUserMenuItemsEditableListActions the first time it is read;
        /// the setter replaces it and notifies bindings.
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
                NotifyPropertyChanged(nameof(EditableListActions));
            }
        }
        public SensibleUserMenuItemsViewFilterViewModel _sensibleUserMenuItemsViewFilterViewModel;

        public override BaseViewFilterViewModel<SensibleUserMenuItemItem> FilterViewModel
        {
            get
            {
                if (_sensibleUserMenuItemsViewFilterViewModel == null)
                {
                    // The filter receives BuildList as a delegate, which ties it to this list's
                    // rebuild.
                    _sensibleUserMenuItemsViewFilterViewModel = new SensibleUserMenuItemsViewFilterViewModel(BuildList);
                }
                return _sensibleUserMenuItemsViewFilterViewModel;
            }
        }

        #endregion

        #region Constructor

        public SensibleUserMenuItemsViewListViewModel()
        {
            // HasDelay and the export view model are set before the first BuildList call, which
            // runs here in the constructor.
            HasDelay = false;
            BaseViewExportViewModel = new ViewModels.SensibleUserMenuItems.SensibleUserMenuItemsViewExportViewModel(ItemsCollection);
            BuildList();
        }

        #endregion

        #region Methods

        public override void Add(object param)
        {
            // The add control receives a fresh, unsaved SensibleUserMenuItem wrapped in its model,
            // and no parent list.
            var window = new AddWindow(new SensibleUserMenuItemAdd(null, new Models.SensibleUserMenuItemModel(new Database.SensibleUserMenuItem())), false);
            WindowsManager.OpenWindow(window, "SensibleUserMenuItems.SensibleUserMenuItemAdd.Title.Label");
        }

        public override void Edit(SensibleUserMenuItemItem viewItem)
        {
            // Only the row's Id is passed on; the edit control works from that id.
            var window = new EditWindow(new SensibleUserMenuItemEdit(null, viewItem.Id), false);
            WindowsManager.OpenWindow(window, "SensibleUserMenuItems.SensibleUserMenuItemEdit.Title.Label");
        }


        public override void Undock(object param)
        {
            // A new editable list is shown in a maximized child window whose size does not follow
            // its content.
            var sensibleUserMenuItemsEditableList = new SensibleUserMenuItemsEditableList();
            var childWindow = new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(sensibleUserMenuItemsEditableList))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            };

            WindowsManager.OpenWindow(childWindow, "Views.MainWindow.Menu.Items.SensibleUserMenuItems.Text");
        }

        private void OpenBuilder()
        {
            var sensibleUserMenuItemBuilder = new SensibleUserMenuItemsBuilder();
            // Unlike Undock, the builder control goes into the child window directly, without a
            // content presenter template.
            var childWindow = new Child(sensibleUserMenuItemBuilder)
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            };

            WindowsManager.OpenWindow(childWindow, "Default.Actions.BuildPermissions.Text");
        }

        private void CopyPermissions()
        {
            var windowContent = new SensibleUserMenuItemsCopies();
            var childWindow = new Child(windowContent);
            // The copy tool opens in a fixed 500 by 500 window rather than a maximized one.
            childWindow.SetStaticDimensions(500, 500);

            WindowsManager.OpenWindow(childWindow, "Default.Actions.CopyPermissions.Text");
        }
        #endregion
    }
}
