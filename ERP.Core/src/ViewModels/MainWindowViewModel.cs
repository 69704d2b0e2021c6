/*
 * Drives the main window after login: it chooses which user control fills the content area when a
 * menu item is picked, handles keyboard gestures, runs start-up checks and optional syncs once the
 * window loads, and covers logout, database switching, profile editing and an executable download.
 * Child view models for menus, notifications, culture and spotlight are created lazily on first
 * access, and the menus receive SetDynamicContent as their callback, so menu clicks flow back
 * here. A set of extra menu items, tracked by App.IsF1, is toggled by pressing Ctrl+F and then
 * Ctrl+1 within one second. The constructor needs an active session because it looks up the
 * signed-in user's authentication entry at once.
 */
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Users;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.Cultures;
using ERP.Core.ViewModels.CustomersViews;
using ERP.Core.ViewModels.Menus;
using ERP.Core.ViewModels.NotificationCenter;
using ERP.Core.ViewModels.TrayAssemblyCosts;
using ERP.Core.ViewModels.Windows;
using ERP.Core.Windows;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Services;
using ERP.Domain.Utilities.Images;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using MaterialDesignThemes.Wpf;
using Meziantou.Framework.Win32;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Entity.Migrations;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Timers;
using Timer = System.Timers.Timer;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using DialogManager = MahApps.Metro.Controls.Dialogs.DialogManager;
using Resources = ERP.Core.Properties.Resources;
using TrayAssemblyHelper = ERP.Domain.Helpers.TrayAssemblyHelper;
using ZetaLongPaths;

namespace ERP.Core.ViewModels
{
  public class MainWindowViewModel : BaseViewModel
  {

    #region Variables

    private DelegateCommand _openDynaSpotlightCommand;
    private DelegateCommand _performActionOnGestureCommand;
    private DelegateCommand _logoutCommand;
    private DelegateCommand _switchDatabaseCommand;
    private DelegateCommand _editUserCommand;
    private DelegateCommand _downloadSupremoCommand;
    private DelegateCommand _openNotificationListCommand;
    /// <summary>
    /// Public field: assigning it directly skips both the disposal of the previous view model and
    /// the change notification that the DynamicContent setter performs.
    /// </summary>
    public UserControl _dynamicContent;
    /// <summary>
    /// Backing field for the one-shot timer that opens the one-second window for the Ctrl+1 half of
    /// the toggle gesture.
    /// </summary>
    private Timer _f1Timer;
    
    private DynaSpotlightViewModel _dynaSpotlightViewModel;
    private NotificationCenterViewModel _notificationCenterViewModel;
    private MenusViewModel _menusViewModel;
    private CultureManagerViewModel _cultureManagerViewModel;
    private string _currentUserTitleString;

    #endregion

    #region Commands

    /// <summary>
    /// Can-execute is tied to CanOpenDynaSpotlight, so the command is enabled only for employee
    /// users.
    /// </summary>
    public DelegateCommand OpenDynaSpotlightCommand => _openDynaSpotlightCommand ?? (_openDynaSpotlightCommand = new DelegateCommand(obj => OpenDynaSpotlight(), param => CanOpenDynaSpotlight()));

    /// <summary>
    /// Both delegates receive the KeyBinding itself as parameter; the can-execute side also starts
    /// the gesture timer, so evaluating it has a side effect.
    /// </summary>
    public DelegateCommand PerformActionOnGestureCommand => _performActionOnGestureCommand ?? (_performActionOnGestureCommand = new DelegateCommand(param => PerformActionOnGesture(param), param => CanPerformActionOnGesture(param)));

    public DelegateCommand LogoutCommand => _logoutCommand ?? (_logoutCommand = new DelegateCommand(param => Logout(param)));

    public DelegateCommand SwitchDatabaseCommand => _switchDatabaseCommand ?? (_switchDatabaseCommand = new DelegateCommand(param => SwitchDatabase(param)));

    public DelegateCommand EditUserCommand => _editUserCommand ?? (_editUserCommand = new DelegateCommand(param => EditUser()));

    public DelegateCommand DownloadSupremoCommand => _downloadSupremoCommand ?? (_downloadSupremoCommand = new DelegateCommand(param => DownloadSupremo()));
    
    /// <summary>
    /// Enabled only while logging is configured, through AreLogsActive.
    /// </summary>
    public DelegateCommand OpenNotificationListCommand => _openNotificationListCommand ?? (_openNotificationListCommand = new DelegateCommand(param => OpenNotificationList(), param => CanOpenNotificationList()));

    #endregion

    #region Properties

    public UserControl DynamicContent
    {
      get { return _dynamicContent; }
      // Before replacing the content, the outgoing control's DataContext is disposed when it
      // implements IDisposable, so every route that swaps or clears the content area, including
      // SetDynamicContent(null), releases the previous view model.
      set
      {
        // We want to dispose when clearing the menu.
        if (_dynamicContent != null)
        {
          if (_dynamicContent.DataContext is IDisposable disposableContent)
            disposableContent.Dispose();
        }

        _dynamicContent = value;

        NotifyPropertyChanged(nameof(DynamicContent));
      }
    }

    public DynaSpotlightViewModel DynaSpotlightViewModel
    {
      get
      {
        if(_dynaSpotlightViewModel == null)
          _dynaSpotlightViewModel = new DynaSpotlightViewModel();
        return _dynaSpotlightViewModel;
      }
    }

    public ISnackbarMessageQueue SnackbarMessageQueue { get; set; }

    /// <summary>
    /// True only when a connection string named "Mongo" exists in the application configuration;
    /// the notification list command is gated on it.
    /// </summary>
    public bool AreLogsActive => ConfigurationManager.ConnectionStrings["Mongo"] != null;

    public NotificationCenterViewModel NotificationCenterViewModel
    {
      get
      {
        // The notification center gets a callback to OpenNotificationList so it can toggle the
        // panel itself; the Task that method returns is discarded.
        if (_notificationCenterViewModel == null)
          _notificationCenterViewModel = new NotificationCenterViewModel(() => { OpenNotificationList(); });
        return _notificationCenterViewModel;
      }
    }

    public MenusViewModel MenusViewModel
    {
      get
      {
        // SetDynamicContent is passed as the click callback, which is how choosing a menu item
        // replaces the content area.
        if (_menusViewModel == null)
          _menusViewModel = new MenusViewModel(SetDynamicContent);
        return _menusViewModel;
      }
    }

    public CultureManagerViewModel CultureManagerViewModel
    {
      get
      {
        if (_cultureManagerViewModel == null)
          _cultureManagerViewModel = new CultureManagerViewModel();
        return _cultureManagerViewModel;
      }
    }

    /// <summary>
    /// One-shot timer: with AutoReset false, a Start leaves it Enabled for 1000 ms, after which it
    /// turns itself off; the gesture logic reads Enabled instead of handling Elapsed.
    /// </summary>
    private Timer f1Timer => _f1Timer ?? (_f1Timer = new Timer { Interval = 1000, AutoReset = false });

    /// <summary>
    /// Selects the active panel of a transition; 1 is the initial value and 0 shows the
    /// notification list, as toggled by OpenNotificationList.
    /// </summary>
    public int TransitionIndex
    {
      get { return _transitionIndex; }
      set
      {
        _transitionIndex = value;
        NotifyPropertyChanged(nameof(TransitionIndex));
      }
    }

    public string CurrentUserTitleString
    {
      get { return _currentUserTitleString; }
      set
      {
        _currentUserTitleString = value;
        NotifyPropertyChanged(nameof(CurrentUserTitleString));
      }
    }
    /// <summary>
    /// The localized label is concatenated directly with the version code; no separator is added
    /// here.
    /// </summary>
    public string CurrentVersionCode => App.Resources.GetByKey("Entities.Default.Properties.Version.Label") + ApplicationUpdatesManager.CurrentVersionCode;

    public object CurrentUserProfilePic
    {
      get
      {
        // Reading this property writes to the database when the signed-in user has no stored
        // picture: the picture comes from the authentication model, is converted to Base64, stored
        // on the user row and saved, so later reads find it on the entity.
        var e = SessionHandler.GetUser();
        var userModel = new UserModel(e);

        if (e.ProfilePic == null)
        {
          userModel.LoadAuthenticationEntityModel();
          var bitmap = userModel.ProfilePic;
          e.ProfilePic = Images.ConvertToBase64(bitmap);
          DatabaseContextManager.GetAuthentication().Set<User>().AddOrUpdate(e);
          DatabaseContextManager.GetAuthentication().SaveChanges();
          userModel.ProfilePic = null;
        }

        return userModel.ProfilePic;
      }
    }

    /// <summary>
    /// Ctrl+F arms the one-second timer, Ctrl+1 acts only while it runs, and Ctrl+Space opens the
    /// spotlight.
    /// </summary>
    private KeyGesture _firstGesture = new KeyGesture(Key.F, ModifierKeys.Control);
    private KeyGesture _secondGesture = new KeyGesture(Key.D1, ModifierKeys.Control);
    private KeyGesture _spotLightGesture = new KeyGesture(Key.Space, ModifierKeys.Control);
    private int _transitionIndex = 1;

    #endregion

    #region Constructor

    public MainWindowViewModel(ISnackbarMessageQueue snackbarMessageQueue) : base(true)
    {
      this.SnackbarMessageQueue = snackbarMessageQueue;
      // First throws when no authentication entry matches the session's user id, so a session must
      // exist before this view model is built.
      var authenticationEntity = new AuthenticationDatabaseContainer().AuthenticationEntities.First(x => x.UserId == SessionHandler.CurrentSession.UserId);

      var authenticationModel = new AuthenticationEntityModel(authenticationEntity);

      SnackbarMessageQueue.Enqueue(authenticationModel.WelcomeMessage);

      CurrentUserTitleString = authenticationModel.PersonalInformationsString;
      // Start-up work waits for Loaded because it shows dialogs on the window; Closed is used to
      // release locks.
      CurrentWindow.Loaded += OnWindowLoaded;
      CurrentWindow.Closed += OnWindowClosed;
    }

    private async void OnWindowLoaded(object sender, RoutedEventArgs e)
    {
      #region Demo

      // On a demo database the user is asked to confirm; answering No, or cancelling because
      // DialogResultOnCancel maps to Negative, closes the window.
      var currentDbEntity = DatabaseContextManager.GetCurrentDbEntity();
      if (currentDbEntity != null && currentDbEntity.IsDemo)
      {
        var metroDialogSettings = new MetroDialogSettings()
        {
          AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
          NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text"),
          DialogResultOnCancel = MessageDialogResult.Negative
        };

        var result = await DialogManager.ShowMessageAsync(sender as MetroWindow,
          App.Resources.GetByKey("Dialogs.DemoAlertDialog.Message.Text"), string.Empty,
          MessageDialogStyle.AffirmativeAndNegative, metroDialogSettings);

        if (result == MessageDialogResult.Negative)
          (sender as Window).Close();

        else
        {
          // Loaded is detached only after a confirmed demo prompt, so a later Loaded event does
          // not ask again.
          CurrentWindow.Loaded -= OnWindowLoaded;
        }
      }

      #endregion

      #region TrayAssembly

      // Both syncs share one progress dialog and one growing message; a failed sync adds the error
      // line and the next sync still runs. Example with both enabled and the customer sync
      // failing: the dialog shows the customers label, the error line, a blank line, then the tray
      // assembly costs label.
      if (TrayAssemblyHelper.IsActive && TrayAssemblyHelper.IsTrayAssembly)
      {
        var progressStringBuilder = new StringBuilder();
        ProgressDialogController loader = null;
        
        //TrayAssemblyCustomers
        if (AppSettings.GetValue<bool>("TrayAssembly.ShouldSyncCustomersOnLogin"))
        {
          loader = await DialogManager.ShowProgressAsync(sender as MetroWindow, Resources.TrayAssemblyActions_SyncTrayAssembly, string.Empty);
          loader.SetIndeterminate();
          progressStringBuilder.AppendLine(Resources.Views_MainWindow_Menu_Items_Customers_Text);
          loader.SetMessage(progressStringBuilder.ToString());
          try
          {
            await CustomersViewListViewModel.TrayAssemblySync();
          }
          catch (Exception )
          {
            progressStringBuilder.AppendLine(Resources.Default_Messages_SaveError_Snackbar);
            loader.SetMessage(progressStringBuilder.ToString());
          }
        }

        //TrayAssemblyTrayAssemblyCosts
        if (AppSettings.GetValue<bool>("TrayAssembly.ShouldSyncTrayAssemblyCostsOnLogin"))
        {
          // The dialog is opened here only when the customer sync did not open one; otherwise a
          // blank line separates the two sections.
          if(loader == null || !loader.IsOpen)
          {
            loader = await DialogManager.ShowProgressAsync(sender as MetroWindow, Resources.TrayAssemblyActions_SyncTrayAssembly, string.Empty);
            loader.SetIndeterminate();
          }
          else
          {
            progressStringBuilder.AppendLine(string.Empty);
          }

          progressStringBuilder.AppendLine(Resources.Views_MainWindow_Menu_Items_TrayAssemblyCosts_Text);
          loader.SetMessage(progressStringBuilder.ToString());
          try
          {
            await TrayAssemblyCostsViewListViewModel.TrayAssemblySync();
          }
          catch (Exception)
          {
            progressStringBuilder.AppendLine(Resources.Default_Messages_SaveError_Snackbar);
            loader.SetMessage(progressStringBuilder.ToString());
          }
        }

        // Closed once at the end, after both syncs have finished or failed.
        if (loader != null && loader.IsOpen)
          await loader.CloseAsync();
      }

      #endregion
    }

    #endregion

    #region Functions

    private void OnWindowClosed(object sender, EventArgs e)
    {
      if (CurrentWindow != null)
      {
        // The handler detaches itself first, so RemoveDeathLocks runs once per window close.
        CurrentWindow.Closed -= OnWindowClosed;
        BaseModel<ERP.Database.Authentication.User, ERP.Database.IGenericTable<ERP.Database.ITableField>>.RemoveDeathLocks();
      }
    }

    private bool CanOpenNotificationList()
    {
      return AreLogsActive;
    }

    private async Task OpenNotificationList()
    {
      // Toggles the panel: from the default index 1 it switches to 0 and loads notifications with
      // false as argument; from 0 it returns to 1, empties the list and raises a change for the
      // whole child view model so its bindings refresh. Nothing here is awaited, so the method
      // completes synchronously.
      if (TransitionIndex > 0)
      {
        TransitionIndex = 0;
        NotificationCenterViewModel.GetNotifications(false);
      }

      else
      {
        TransitionIndex = 1;
        NotificationCenterViewModel.NotificationDocumentWrappers.Clear();
        NotifyPropertyChanged(nameof(NotificationCenterViewModel));
      }
    }

    public void SetDynamicContent(MenuItemViewModel menuItemViewModel)
    {
      // A null item clears the content and also removes the extra menu items, so leaving the menu
      // resets the hidden toggle.
      if (menuItemViewModel == null)
      {
        _disableF1();
        DynamicContent = null;
        return;
      }

      // Starts from the default control name; a user-type specific name replaces it only when
      // non-empty, and because the checks run in order the last matching one wins.
      var userControlToSet = menuItemViewModel.MenuItemModel.Entity.UserControlFullName;

      var userType = SessionHandler.GetUserType();
      // With no user type nothing is shown.
      if (userType == null)
        userControlToSet = null;

      else
      {
        if (userType is SalesAgent && !string.IsNullOrEmpty(menuItemViewModel.MenuItemModel.Entity.SalesAgentUserControlFullName))
          userControlToSet = menuItemViewModel.MenuItemModel.Entity.SalesAgentUserControlFullName;

        if (userType is ERP.Database.Commercial && !string.IsNullOrEmpty(menuItemViewModel.MenuItemModel.Entity.CommercialUserControlFullName))
          userControlToSet = menuItemViewModel.MenuItemModel.Entity.CommercialUserControlFullName;

        if (userType is Customer && !string.IsNullOrEmpty(menuItemViewModel.MenuItemModel.Entity.CustomerUserControlFullName))
          userControlToSet = menuItemViewModel.MenuItemModel.Entity.CustomerUserControlFullName;
      }

      // An empty name clears the content and removes the extra items, exactly as the null case
      // does.
      if (string.IsNullOrEmpty(userControlToSet))
      {
        _disableF1();
        DynamicContent = null;
      }
      else
      {
        // The control is created from its full type name and wrapped in a presenter; its
        // DataContext then receives the menu item's seven permission flags if it implements
        // ISensibleMenuItem.
        DynamicContent = ContentPresenterTemplate.BuildContentPresenterTemplate(ContentPresenterTemplate.InstanciateUserControl(userControlToSet));

        if (DynamicContent.DataContext is ERP.Domain.Interfaces.ISensibleMenuItem)
          (DynamicContent.DataContext as ERP.Domain.Interfaces.ISensibleMenuItem).SetPermissions(menuItemViewModel.CanEdit, menuItemViewModel.CanAdd, menuItemViewModel.CanView, menuItemViewModel.CanExportExcel, menuItemViewModel.CanExportCrystal, menuItemViewModel.CanDuplicate, menuItemViewModel.CanDelete);
      }
    }

    private void EditUser()
    {
      var userModel = new UserModel(SessionHandler.GetUser());
      // Opens a modal edit window on the current user; the last argument is the resource key for
      // its title.
      WindowsManager.OpenWindowDialog(new EditWindow(new UserEdit(new UsersEditableListViewModel(true), userModel, false), false), Window, "Users.UserEdit.Title.Label");
    }

    private void Logout(object param)
    {
      // Order matters: authentication and user info are cleared and the session destroyed before
      // the login window replaces this one. Deleting the stored credential can throw, for example
      // when none was saved, and any such failure is ignored so logout still completes.
      Authentication.Clear();
      AuthenticationHelper.ResetUserInfos(true);
      ERP.Domain.Components.SessionHandler.Destroy();

      try
      {
        CredentialManager.DeleteCredential("Jalvovik");
      }
      catch
      {
      }

      CurrentWindow.SwitchToWindow(new LoginWindow());
    }

    private void SwitchDatabase(object param)
    {
      // Unlike Logout, this keeps the session and stored credential and only returns to the login
      // window.
      CurrentWindow.SwitchToWindow(new LoginWindow());
    }

    private bool CanPerformActionOnGesture(object param)
    {
      // The parameter must be a KeyBinding whose gesture is a KeyGesture. Ctrl+F returns false, so
      // that binding never executes, but each evaluation of it starts the timer. Ctrl+1 is allowed
      // only while the timer runs: Ctrl+F at 0 s then Ctrl+1 at 0.4 s executes; Ctrl+1 at 1.3 s is
      // disabled.
      var key = (param as KeyBinding).Gesture as KeyGesture;

      if(key.Key == _firstGesture.Key && key.Modifiers == _firstGesture.Modifiers)
        f1Timer.Start();

      if (key.Key == _secondGesture.Key && key.Modifiers == _secondGesture.Modifiers)
        return f1Timer.Enabled;

      if (key.Key == _spotLightGesture.Key && key.Modifiers == _spotLightGesture.Modifiers)
        return true;

      return false;
    }

    /// <summary>
    /// This function check if any actions has to be performed when keys are pressed
    /// </summary>
    /// <param name="param"></param>
    public async void PerformActionOnGesture(object param)
    {
      // Ctrl+F needs no branch because its can-execute is always false; the spotlight branch
      // rechecks CanOpenDynaSpotlight.
      var key = (param as KeyBinding).Gesture as KeyGesture;

      if (key.Key == _secondGesture.Key && key.Modifiers == _secondGesture.Modifiers)
        _performF1Action();

      if (key.Key == _spotLightGesture.Key && key.Modifiers == _spotLightGesture.Modifiers && CanOpenDynaSpotlight())
        OpenDynaSpotlight();
    }

    private async void _performF1Action()
    {
      // App.IsF1 decides the direction, so repeated gestures alternate between adding and removing
      // the extra items and never add them twice in a row.
      if (App.IsF1)
      {
        _disableF1();
        OnF1Changed();
      }
      else
      {
        _enableF1();
        OnF1Changed();
      }
    }

    private List<string> _f1TransactionTypes;
    /// <summary>
    /// Loaded once per instance from the selected connection string: descriptions of non-deleted
    /// transaction types whose id equals the division's transaction type id. Both enable and
    /// disable match menu item names against these descriptions.
    /// </summary>
    private List<string> F1TransactionTypes
    {
      get
      {
        if(_f1TransactionTypes == null)
        {
          using (var context = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
          {
            _f1TransactionTypes = context.TransactionTypes.Where(x => x.Id == DivisionHelper.DivisionTransactionTypeId && !x.IsDeleted).Select(x => x.Description).ToList();
          }
        }
        return _f1TransactionTypes;
      }
    }

    private void _enableF1()
    {
      // Looks up three top menus by entity name; a missing one simply gets no items. Items are
      // read fresh from the database, appended to each submenu and given SetDynamicContent as
      // their click callback.
      var prodMenu = MenusViewModel.MainTopMenuItems.FirstOrDefault(x => x.MenuItemModel.Entity.Name == "OutboundProductTransactions");
      var tools = MenusViewModel.MainTopMenuItems.FirstOrDefault(x => x.MenuItemModel.Entity.Name == "Utilities");
      var reports = MenusViewModel.MainTopMenuItems.FirstOrDefault(x => x.MenuItemModel.Entity.Name == "Reports");
      MenuItemViewModel salesDep = null;

      if (reports != null)
        salesDep = reports.MenuItems.FirstOrDefault(x => x.MenuItemModel.Entity.Name == "SalesDepartment");

      using (var context = new ERP.Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
      {
        if (prodMenu != null)
        {
          // Menu items whose Name equals one of the cached transaction type descriptions.
          var f1s = context.MenuItems.Where(x => F1TransactionTypes.Contains(x.Name)).ToList();

          if (f1s != null && f1s.Any())
          {
            foreach (var item in f1s)
            {
              prodMenu.MenuItems.Add(new MenuItemViewModel(new MenuItemModel(item), SetDynamicContent));
            }
          }
        }

        if (salesDep != null)
        {
          var rowLorvotec = context.MenuItems.Where(x => x.Name == "ProductTransactionRowLorvotec").FirstOrDefault();

          if (rowLorvotec != null)
          {
            salesDep.MenuItems.Add(new MenuItemViewModel(new MenuItemModel(rowLorvotec), SetDynamicContent));
          }
        }

        if (tools != null)
        {
          var cleaner = context.MenuItems.Where(x => x.Name == "Cleaner").FirstOrDefault();

          if (cleaner != null)
          {
            tools.MenuItems.Add(new MenuItemViewModel(new MenuItemModel(cleaner), SetDynamicContent));
          }
        }
      }

      // The flag is set even when none of the menus were found.
      App.IsF1 = true;
    }

    private void _disableF1()
    {
      // Mirrors _enableF1 by name, removing from the in-memory menus without touching the
      // database; when nothing was added it finds no matches and only clears the flag.
      var prodMenu = MenusViewModel.MainTopMenuItems.FirstOrDefault(x => x.MenuItemModel.Entity.Name == "OutboundProductTransactions");
      var tools = MenusViewModel.MainTopMenuItems.FirstOrDefault(x => x.MenuItemModel.Entity.Name == "Utilities");
      var reports = MenusViewModel.MainTopMenuItems.FirstOrDefault(x => x.MenuItemModel.Entity.Name == "Reports");
      MenuItemViewModel salesDep = null;

      if (reports != null)
        salesDep = reports.MenuItems.FirstOrDefault(x => x.MenuItemModel.Entity.Name == "SalesDepartment");

      if (prodMenu != null)
      {
        // Materialized with ToList before removing, because removing from MenuItems while
        // enumerating its Where query would fail.
        var f1s = prodMenu.MenuItems.Where(x => F1TransactionTypes.Contains(x.MenuItemModel.Entity.Name)).ToList();

        if (f1s != null && f1s.Any())
        {
          foreach (var item in f1s)
          {
            prodMenu.MenuItems.Remove(item);
          }
        }
      }

      if (salesDep != null)
      {
        var rowLorvotec = salesDep.MenuItems.Where(x => x.MenuItemModel.Entity.Name == "ProductTransactionRowLorvotec").FirstOrDefault();

        if (rowLorvotec != null)
        {
          salesDep.MenuItems.Remove(rowLorvotec);
        }
      }

      if (tools != null)
      {
        var cleaner = tools.MenuItems.Where(x => x.MenuItemModel.Entity.Name == "Cleaner").FirstOrDefault();

        if (cleaner != null)
        {
          tools.MenuItems.Remove(cleaner);
        }
      }

      App.IsF1 = false;
    }

    public bool CanOpenDynaSpotlight()
    {
      // Only Employee user types may open the spotlight; no user type means false.
      var userType = SessionHandler.GetUserType();

      if (userType == null)
        return false;

      if (userType is Employee)
        return true;

      return false;
    }
    public void OpenDynaSpotlight()
    {
      WindowsManager.OpenWindow(new DynaSpotlightWindow(), "Spotlight");
    }

    public async Task DownloadSupremo()
    {
      // Shows an indeterminate progress dialog, then either starts an executable already on the
      // desktop or downloads it there first.
      var loader = await DialogManager.ShowProgressAsync((MetroWindow)CurrentWindow, string.Empty, string.Empty);
      loader.SetIndeterminate();

      try
      {
        var downloadPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
        // ZetaLongPaths helpers build and check the path so that long paths are handled.
        var exePath = ZlpPathHelper.Combine(downloadPath, "Supremo.exe");

        if (!ZlpIOHelper.FileExists(exePath))
        {
          using (var client = new WebClient())
          {
            // In the download branch the dialog is closed, and the file started, from this
            // completion callback, and the file is started only when the download was neither
            // cancelled nor failed.
            client.DownloadFileCompleted += (sender, e) =>
            {
              loader.CloseAsync();
              if (!e.Cancelled && e.Error == null)
                Process.Start(exePath);
            };

            client.DownloadFileAsync(new Uri("https://www.support-download.example/supporto.exe"), exePath);
          }
        }
        else
        {
          await loader.CloseAsync();
          Process.Start(exePath);
        }
      }
      catch (Exception)
      {
        await loader.CloseAsync();
        SnackbarMessageQueue.Enqueue("Error");
      }
    }
    #endregion
  }
}
