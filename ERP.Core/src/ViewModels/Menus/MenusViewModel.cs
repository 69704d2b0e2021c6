/*
 * Supplies the menu state for a window: two menu lists loaded lazily from the database, which of
 * them is shown, and the selected item. Setting IsSettingsMenu swaps CurrentMenuItems between the
 * settings list and the main top list, and merges the matching colour and title bar resource
 * dictionaries from a lazily built TemplateModel into the application resources. Every loaded menu
 * item receives the selection callback, and the SelectedMenuItem setter clears the old item's own
 * selection before invoking that same callback with the new item. The constructor stores the
 * callback before setting IsSettingsMenu to false, so the first switch already has a callback to
 * hand to the main top items.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using System.Windows;

namespace ERP.Core.ViewModels.Menus
{
    public class MenusViewModel : BaseViewModel
    {
        #region Properties

        /// <summary>
        /// Read from SessionHandler on first access and then cached, so this view model keeps
        /// returning the first value it got, even if the session's user type changes later.
        /// </summary>
        private BaseEntity _userType;
        public BaseEntity UserType
        {
            get
            {
                if (_userType == null)
                {
                    _userType = SessionHandler.GetUserType();
                }
                return _userType;
            }
        }

        private bool _isSubLeftMenuExpanded = true;
        public bool IsSubLeftMenuExpanded
        {
            get
            {
                return _isSubLeftMenuExpanded;
            }
            set
            {
                _isSubLeftMenuExpanded = value;
                NotifyPropertyChanged(nameof(IsSubLeftMenuExpanded));
            }
        }

        public string CurrentTitleResourceKey
        {
            // Reads straight from SelectedMenuItem, so it needs a selected item; it only has a
            // meaningful value after one has been assigned.
            get => SelectedMenuItem.GetTitle();
        }

        private TemplateModel _templateModel;
        public TemplateModel TemplateModel
        {
            get
            {
                // The template is built and its templates are loaded only once, on first access,
                // because IsSettingsMenu reads the dictionaries from here on every switch.
                if (_templateModel == null)
                {
                    _templateModel = new TemplateModel(Utility.GetTemplate());
                    _templateModel.LoadTemplates();
                }
                return _templateModel;
            }
        }

        private bool _isSettingsMenu;
        public bool IsSettingsMenu
        {
            get
            {
                return _isSettingsMenu;
            }
            set
            {
                _isSettingsMenu = value;
                // When something was selected, the callback is told that the selection is now
                // null, so the listener can clear what it shows for the old menu;
                // _selectedMenuItem itself is left as it was.
                if (SelectedMenuItem != null)
                {
                    OnSelectedMenuItemChanged(null);
                }
                // Nothing is removed from the merged dictionaries. The switch works because WPF
                // resolves a key from the last merged dictionary that defines it, so the pair
                // added most recently wins.
                if (_isSettingsMenu)
                {
                    Application.Current.Resources.MergedDictionaries.Add(TemplateModel.SettingsColorsResouceDictionary);
                    Application.Current.Resources.MergedDictionaries.Add(TemplateModel.SettingsTitleBarResouceDictionary);
                    CurrentMenuItems = SettingsMenuItems;
                }
                else
                {
                    Application.Current.Resources.MergedDictionaries.Add(TemplateModel.ColorsResouceDictionary);
                    Application.Current.Resources.MergedDictionaries.Add(TemplateModel.TitleBarResouceDictionary);
                    CurrentMenuItems = MainTopMenuItems;
                }
                NotifyPropertyChanged(nameof(IsSettingsMenu));
            }
        }

        private ObservableCollection<MenuItemViewModel> _currentMenuItems;
        public ObservableCollection<MenuItemViewModel> CurrentMenuItems
        {
            get
            {
                return _currentMenuItems;
            }
            set
            {
                _currentMenuItems = value;
                NotifyPropertyChanged(nameof(CurrentMenuItems));
            }
        }

        private ObservableCollection<MenuItemViewModel> _settingsMenuItems;
        public ObservableCollection<MenuItemViewModel> SettingsMenuItems
        {
            get
            {
                if (_settingsMenuItems == null)
                {
                    // Loaded once. The query keeps rows that are not deleted and belong to the
                    // menu named "Settings", sorted by SortIndex. ToList runs it against the
                    // database, then each row is wrapped as a MenuItemModel and a
                    // MenuItemViewModel. The ObservableCollection enumerates everything inside the
                    // using block, while the context is still open.
                    using (var databaseContext = new MenuItemModel())
                    {
                        _settingsMenuItems = new ObservableCollection<MenuItemViewModel>(
                        databaseContext.GetEntities(x => !x.IsDeleted && x.Menu.Name == "Settings").OrderBy(x => x.SortIndex).ToList()
                            .Select(x => new MenuItemModel(x))
                        .Select(x => new MenuItemViewModel(x, OnSelectedMenuItemChanged)));
                    }
                }

                return _settingsMenuItems;
            }
        }

        private ObservableCollection<MenuItemViewModel> _mainTopMenuItems;
        public ObservableCollection<MenuItemViewModel> MainTopMenuItems
        {
            get
            {
                if (_mainTopMenuItems == null)
                {
                    // Same loading path as SettingsMenuItems, for the "MainTop" menu. The callback
                    // handed to each item is the value OnSelectedMenuItemChanged holds at load
                    // time, so assigning a new callback afterwards does not reach items that are
                    // already loaded.
                    using (var databaseContext = new MenuItemModel())
                    {
                        _mainTopMenuItems = new ObservableCollection<MenuItemViewModel>(
                            databaseContext.GetEntities(x => !x.IsDeleted && x.Menu.Name == "MainTop").OrderBy(x => x.SortIndex).ToList()
                            .Select(x => new MenuItemModel(x))
                            .Select(x => new MenuItemViewModel(x, OnSelectedMenuItemChanged)));
                    }
                }

                return _mainTopMenuItems;
            }
        }

        private MenuItemViewModel _selectedMenuItem;
        public MenuItemViewModel SelectedMenuItem
        {
            get
            {
                return _selectedMenuItem;
            }
            set
            {
                // The outgoing item is told to clear its own selection before the reference is
                // replaced. The callback then fires with the new value, which may be null.
                if (_selectedMenuItem != null)
                {
                    _selectedMenuItem.SetPrivateSelectedMenuItem(null);
                }
                _selectedMenuItem = value;
                NotifyPropertyChanged(nameof(SelectedMenuItem));
                OnSelectedMenuItemChanged(_selectedMenuItem);
            }
        }

        public Action<MenuItemViewModel> OnSelectedMenuItemChanged { get; set; }
        #endregion

        public MenusViewModel(Action<MenuItemViewModel> onSelectedMenuItemChanged) : base(true)
        {
            OnSelectedMenuItemChanged = onSelectedMenuItemChanged;
            // Runs the IsSettingsMenu setter. Nothing is selected yet, so the callback is not
            // invoked; the main dictionaries are merged and the main top items are loaded and
            // shown.
            IsSettingsMenu = false;
        }
    }
}
