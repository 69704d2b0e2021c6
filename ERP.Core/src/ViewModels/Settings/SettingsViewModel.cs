/*
 * Drives a settings screen: the category tree is loaded recursively from the database at
 * construction, and choosing a category or running a text search fills Settings with SettingItem
 * rows, each carrying a dotted path built from category path rows plus the setting name.
 * LoadSettings and LoadSettingCategories share one cancellation source and one current-token
 * field, so starting either while the other is still loading cancels the earlier run. Save writes
 * the shared DbContext, clears the AppSettings cache and then rebuilds the mail sender from the
 * mail settings. SettingCategoryItem reuses the static category query to build each level of the
 * tree.
 */
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using static ERP.Domain.DatabaseContextManager;
using Notification.Wpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace ERP.Core.ViewModels.Settings
{
    public class SettingsViewModel : BaseViewModel
    {
        #region NonNotifierProperties        
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Created lazily on first read; setting the backing field to null makes the next read
        /// create a fresh source, which is how a cancelled and disposed source is replaced.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                if (_cancellationTokenSource == null)
                {
                    _cancellationTokenSource = new CancellationTokenSource();
                }
                return _cancellationTokenSource;
            }
            set
            {
                _cancellationTokenSource = value;
            }
        }
        /// <summary>
        /// Token of the load currently running, or CancellationToken.None when none is running;
        /// LoadSettings and LoadSettingCategories both test it to decide whether an earlier run
        /// must be cancelled.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;

        /// <summary>
        /// Switches read by _checkFilters during a manual search; all three start enabled, and with
        /// all three off a manual search matches nothing.
        /// </summary>
        public Boolean ShouldFilterByName { get; set; } = true;
        public Boolean ShouldFilterByTraduction { get; set; } = true;
        public Boolean ShouldFilterByPath { get; set; } = true;
        #endregion

        #region Binded Properties               
        private ObservableCollection<SettingItem> _settings;
        public ObservableCollection<SettingItem> Settings
        {
            get
            {
                if (_settings == null)
                {
                    _settings = new ObservableCollection<SettingItem>();
                }
                return _settings;
            }
            set
            {
                _settings = value;
                this.NotifyPropertyChanged("Settings");
            }
        }

        private ObservableCollection<SettingCategoryItem> _settingsCategories;
        public ObservableCollection<SettingCategoryItem> SettingsCategories
        {
            get
            {
                if (_settingsCategories == null)
                {
                    _settingsCategories = new ObservableCollection<SettingCategoryItem>();
                }
                return _settingsCategories;
            }
            set
            {
                _settingsCategories = value;
                this.NotifyPropertyChanged("SettingsCategories");
            }
        }

        private String _searchInput;
        /// <summary>
        /// Text matched by a manual search; a null or empty value makes a manual search return at
        /// once.
        /// </summary>
        public String SearchInput
        {
            get { return _searchInput; }
            set
            {
                _searchInput = value;
                this.NotifyPropertyChanged("SearchInput");
            }
        }

        private Boolean _isLoadingSettings;
        public Boolean IsLoadingSettings
        {
            get { return _isLoadingSettings; }
            set
            {
                _isLoadingSettings = value;
                this.NotifyPropertyChanged("IsLoadingSettings");
            }
        }

        private Boolean _isLoadingSettingCategories;
        public Boolean IsLoadingSettingCategories
        {
            get { return _isLoadingSettingCategories; }
            set
            {
                _isLoadingSettingCategories = value;
                this.NotifyPropertyChanged("IsLoadingSettingCategories");
            }
        }
        #endregion

        #region ViewModel Functions
        #region Constructors
        /// <summary>
        /// LoadSettingCategories is started without awaiting, so the constructor returns when that
        /// call reaches its first await and the tree fills in afterwards.
        /// </summary>
        public SettingsViewModel() : base(true)
        {
            this.LoadSettingCategories();
        }
        #endregion

        #region Settings
        /// <summary>
        /// Fills Settings either from a text search over every non-deleted setting (isManualSearch
        /// true) or from the non-deleted settings of one category. Each call first cancels any load
        /// still running and then waits 200 ms, so earlier calls in a quick succession stop at
        /// their next cancellation check.
        /// </summary>
        public async Task LoadSettings(Boolean isManualSearch = false, SettingCategoryItem settingCategoryItem = null)
        {
            // A manual search with no text leaves the current list and the loading flag untouched.
            if (isManualSearch && String.IsNullOrEmpty(SearchInput))
            {
                return;
            }

            // A token other than None means a settings or category load is still running; its
            // source is cancelled, disposed and dropped so the getter below hands out a new one.
            if (_currentCancellationToken != CancellationToken.None)
            {
                this.CancellationTokenSource.Cancel();
                this.CancellationTokenSource.Dispose();
                this._cancellationTokenSource = null;
            }

            this.Settings.Clear();

            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                this.IsLoadingSettings = true;
            });
            // The token is captured before the delay, so a newer call made during the 200 ms wait
            // cancels this one; the local copy keeps this call's token after the shared field is
            // overwritten.
            _currentCancellationToken = CancellationTokenSource.Token;
            CancellationToken token = _currentCancellationToken;
            await Task.Delay(200);

            // Path rows for the category argument, or for null in manual search; each setting's
            // path is looked up by its SettingCategoryId, e.g. a row with Path "Mail.Smtp" and a
            // setting named Port give "Mail.Smtp.Port".
            List<GetSettingCategoryPathtResult> settingCategoryPaths = await this.DbContext.GetSettingCategoryPathAsync(settingCategoryItem?.SettingCategory?.Id);
            // Checked after the path query, since that call receives no token.
            if (token.IsCancellationRequested)
            {
                return;
            }

            if (isManualSearch)
            {
                try
                {
                    // The whole non-deleted setting list is fetched on the thread pool with the
                    // token, and every row is then filtered in memory by _checkFilters.
                    List<Setting> fetchedSettings = await Task.Run(async () =>
                    {
                        return await this.DbContext.Settings.Where(x => !x.IsDeleted).ToListAsync(token);
                    });
                    token.ThrowIfCancellationRequested();
                    foreach (Setting setting in fetchedSettings)
                    {
                        // First throws when no path row matches the setting's category; that
                        // exception reaches the general catch below, which stops the loop with the
                        // rows added so far left in place.
                        SettingItem SettingItem = new SettingItem(setting)
                        {
                            SettingPath = settingCategoryPaths.Where(x => x.SettingCategoryId == setting.SettingCategoryId).First().Path + "." + setting.Name
                        };
                        if (await _checkFilters(SettingItem))
                        {
                            this.Settings.Add(SettingItem);
                        }
                    }
                }
                catch (Exception) when (token.IsCancellationRequested)
                {
                    // Any exception after cancellation, including the OperationCanceledException
                    // from ToListAsync, ends the call without touching IsLoadingSettings or the
                    // shared token field, which the newer call now owns.
                    return;
                }
                catch (Exception ex)
                {
                    // Other failures keep whatever settings were already added and clear the
                    // loading flag; execution then continues to the common ending below.
                    Dispatcher.CurrentDispatcher.Invoke(() =>
                    {
                        this.IsLoadingSettings = false;
                    });
                }
            }
            else
            {
                try
                {
                    // Category mode reads only the settings of the selected category, so
                    // settingCategoryItem must be non-null on this path.
                    List<Setting> fetchedSettings = await this.DbContext.Settings.Where(x => x.SettingCategoryId == settingCategoryItem.SettingCategory.Id && !x.IsDeleted).ToListAsync(token);
                    token.ThrowIfCancellationRequested();
                    foreach (Setting setting in fetchedSettings)
                    {
                        SettingItem SettingItem = new SettingItem(setting)
                        {
                            SettingPath = settingCategoryPaths.Where(x => x.SettingCategoryId == setting.SettingCategoryId).First().Path + "." + setting.Name
                        };
                        this.Settings.Add(SettingItem);
                    }
                }
                catch (Exception) when (token.IsCancellationRequested)
                {
                    return;
                }
                catch (Exception ex)
                {
                    Dispatcher.CurrentDispatcher.Invoke(() =>
                    {
                        this.IsLoadingSettings = false;
                    });
                }
            }
            // Reached after success or after a failure that was not a cancellation: records that
            // no load is running, so the next call cancels nothing.
            _currentCancellationToken = CancellationToken.None;
            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                this.IsLoadingSettings = false;
            });
        }

        /// <summary>
        /// Case-insensitive substring test of SearchInput against the name, the translated name and
        /// the path, each only when its switch is on; the first match returns true. For example,
        /// the search "smtp" matches a setting whose path is "Mail.Smtp.Port" when
        /// ShouldFilterByPath is set, even if neither name nor translation contains it. SearchInput
        /// must not be null, which LoadSettings ensures in manual mode.
        /// </summary>
        private async Task<Boolean> _checkFilters(SettingItem settingItem)
        {
            String toCompare = this.SearchInput.ToLower();
            if (ShouldFilterByName && settingItem.Setting.Name.ToLower().Contains(toCompare))
            {
                return true;
            }
            // A setting without a resource key is treated as an empty string.
            if (ShouldFilterByTraduction && (App.Resources.GetByKey(settingItem.Setting.NameResourceKey) ?? "").ToLower().Contains(toCompare))
            {
                return true;
            }
            if (ShouldFilterByPath && settingItem.SettingPath.ToLower().Contains(toCompare))
            {
                return true;
            }
            return false;
        }
        #endregion

        #region Setting Categories
        /// <summary>
        /// Rebuilds the whole category tree: top-level categories are read, and each one loads its
        /// full subtree before being added to SettingsCategories. It uses the same cancellation
        /// source and token field as LoadSettings, so it cancels a running settings load and can be
        /// cancelled by one.
        /// </summary>
        public async Task LoadSettingCategories()
        {
            if (_currentCancellationToken != CancellationToken.None)
            {
                this.CancellationTokenSource.Cancel();
                this.CancellationTokenSource.Dispose();
                this._cancellationTokenSource = null;
            }
            this.SettingsCategories.Clear();

            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                this.IsLoadingSettingCategories = true;
            });
            await Task.Delay(200);
            // Taken after the 200 ms wait and passed only to the top-level query; child levels use
            // each item's own token source.
            _currentCancellationToken = CancellationTokenSource.Token;
            try
            {
                List<SettingCategoryItem> settingCategoriesToImport = await _loadSettingCategories(this.DbContext, null, this._currentCancellationToken);
                foreach (SettingCategoryItem settingCategoryItem in settingCategoriesToImport)
                {
                    // Each item's subtree is loaded depth first before the item appears in the
                    // bound collection.
                    await settingCategoryItem.LoadChildrenSettingCategories(this.DbContext);
                    this.SettingsCategories.Add(settingCategoryItem);
                }
                // Cleared only on success; the catch below resets the loading flag but not the
                // token field.
                _currentCancellationToken = CancellationToken.None;

                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    this.IsLoadingSettingCategories = false;
                });
            }
            catch (Exception ex)
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    this.IsLoadingSettingCategories = false;
                });
            }
        }

        /// <summary>
        /// Returns the non-deleted categories whose father id equals fatherSettingCategoryId,
        /// wrapped as SettingCategoryItem with no children loaded yet; null requests the top level.
        /// Used for every level of the tree, by the view model and by SettingCategoryItem.
        /// </summary>
        public static async Task<List<SettingCategoryItem>> _loadSettingCategories(ErpDatabaseContainer dbContext, int? fatherSettingCategoryId, CancellationToken _currentCancellationToken)
        {
            List<SettingCategory> originalSettingCategory = await dbContext.SettingCategories.Where(x => !x.IsDeleted && x.FatherSettingCategoryId == fatherSettingCategoryId).ToListAsync(_currentCancellationToken);

            return originalSettingCategory.Select(x => new SettingCategoryItem(x)).ToList();
        }
        #endregion
        #endregion

        #region Binded Functions
        private DelegateCommand _saveCommand;
        /// <summary>
        /// Built on first read; CanSave always returns true, so the command is always enabled.
        /// </summary>
        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                {
                    _saveCommand = new DelegateCommand(
                        param =>
                        {
                            this.Save(param);
                        },
                        param => CanSave(param)
                    );
                }
                return _saveCommand;
            }
        }
        private Boolean CanSave(object param)
        {
            return true;
        }
        /// <summary>
        /// Two independent steps: save with a success or error notification, then a rebuild of the
        /// mail sender from the mail settings.
        /// </summary>
        private void Save(object param)
        {
            try
            {
                this.DbContext.SaveChanges();

                AppSettings.ClearCache();

                NotificationAlertManager.Send("",
                          App.Resources.GetByKey("Default.Messages.SaveSuccess.Snackbar"),
                          NotificationType.Success);
            }
            catch (Exception exception)
            {
                NotificationAlertManager.Send("",
                          App.Resources.GetByKey("Default.Messages.SaveError.Snackbar"),
                          NotificationType.Error);
            }
            // Runs whether or not the save succeeded; a port that is not an integer or an SSL flag
            // that is not a boolean makes Convert throw, which, like any ReInit failure, ends in a
            // warning notification.
            try
            {
                App.MailSender.ReInit(AppSettings.GetValue("MailSettings.Sender"),
                    AppSettings.GetValue("MailSettings.SMTP"),
                    Convert.ToInt32(AppSettings.GetValue("MailSettings.Port")),
                    AppSettings.GetValue("MailSettings.User"),
                    AppSettings.GetValue("MailSettings.Password"),
                    Convert.ToBoolean(AppSettings.GetValue("MailSettings.IsSSLEnabled")));
            }
            catch (Exception exception)
            {
                NotificationAlertManager.Send("",
                          App.Resources.GetByKey("Default.Messages.MailSenderBuilderError.Snackbar"),
                          NotificationType.Warning);
            }
        }

        private DelegateCommand _testEmailCommand;
        public DelegateCommand TestEmailCommand
        {
            get
            {
                if (_testEmailCommand == null)
                {
                    _testEmailCommand = new DelegateCommand(
                        param =>
                        {
                            this.TestEmail(param);
                        },
                        param => CanTestEmail(param)
                    );
                }
                return _testEmailCommand;
            }
        }
        private Boolean CanTestEmail(object param)
        {
            return true;
        }
        /// <summary>
        /// Sends a fixed test message through App.MailSender and reports the result in the main
        /// window's snackbar; a sender that was never built is reported the same way as a failed
        /// send.
        /// </summary>
        private void TestEmail(object param)
        {
            Email email = new Email("services@mailtest.example", "TEST SUBJECT", "TEST BODY FROM JALVOVIK CLIENT");

            if (App.MailSender == null)
            {
                MainWindow.Snackbar.MessageQueue.Enqueue("Oops, i can't send the email correctly!");
                return;
            }

            if (App.MailSender.Test(email))
            {
                MainWindow.Snackbar.MessageQueue.Enqueue("Your email was sent successfully!");
                return;
            }
            else
            {
                MainWindow.Snackbar.MessageQueue.Enqueue("Oops, i can't send the email correctly!");
                return;
            }
        }

        private DelegateCommand _manualSearchSettingsCommand;
        public DelegateCommand ManualSearchSettingsCommand
        {
            get
            {
                if (_manualSearchSettingsCommand == null)
                {
                    _manualSearchSettingsCommand = new DelegateCommand(
                        param =>
                        {
                            // Started without awaiting, so the command returns at once while the
                            // search runs.
                            this.LoadSettings(true);
                        }
                    );
                }
                return _manualSearchSettingsCommand;
            }
        }

        private DelegateCommand _treeViewSelectedItemChanged;
        public DelegateCommand TreeViewSelectedItemChanged
        {
            get
            {
                if (_treeViewSelectedItemChanged == null)
                {
                    _treeViewSelectedItemChanged = new DelegateCommand(
                        param =>
                        {
                            // The parameter is passed on as SettingCategoryItem, which gives null
                            // for any parameter of another type.
                            this.ChangeSelectedItem(param as SettingCategoryItem);
                        }
                    );
                }
                return _treeViewSelectedItemChanged;
            }
        }
        private void ChangeSelectedItem(SettingCategoryItem category)
        {
            // Category mode: replaces Settings with the chosen category's settings, cancelling any
            // load in progress.
            this.LoadSettings(false, category);
        }
        #endregion
        #region Static Functions
        /// <summary>
        /// Walks from the setting's category up through FatherSettingCategoryId using a new context
        /// on the selected connection string, collecting the name of every category except the
        /// root, the one with no father. Example: Root &gt; Mail &gt; Smtp with setting Port
        /// collects Smtp then Mail, reverses to "Mail.Smtp" and returns "Mail.Smtp.Port"; a setting
        /// directly under a root category gives ".Port".
        /// </summary>
        public static String getSettingPath(Setting setting)
        {
            List<String> settingPath = new List<string>();
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                int? nextSettingCategoryId = setting.SettingCategoryId;
                Boolean isEnd = false;

                do
                {
                    SettingCategory settingCategory = dbContext.SettingCategories.Where(x => x.Id == nextSettingCategoryId.Value).FirstOrDefault();
                    if (settingCategory.FatherSettingCategoryId == null)
                    {
                        isEnd = true;
                    }
                    else
                    {
                        settingPath.Add(settingCategory.Name);
                        nextSettingCategoryId = settingCategory.FatherSettingCategoryId.Value;
                    }

                } while (!isEnd);

                settingPath.Reverse();
                String fullSettingPath = String.Join(".", settingPath.ToArray());
                return fullSettingPath + "." + setting.Name;
            }
        }
        #endregion
    }

    /// <summary>
    /// Row of the settings list: the setting entity plus the dotted path assigned by LoadSettings.
    /// </summary>
    public class SettingItem : BaseViewItem
    {
        #region Binded Properties
        private Setting _setting;
        public Setting Setting
        {
            get { return _setting; }
            set
            {
                _setting = value;
                this.NotifyPropertyChanged("Setting");
            }
        }

        /// <summary>
        /// Resolved on every read from NameResourceKey; a lookup that returns null gives an empty
        /// string.
        /// </summary>
        public String Translated
        {
            get
            {
                return App.Resources.GetByKey(this.Setting.NameResourceKey) ?? "";
            }
        }

        private String _settingPath;
        public String SettingPath
        {
            get { return _settingPath; }
            set
            {
                _settingPath = value;
                this.NotifyPropertyChanged("SettingPath");
            }
        }
        #endregion

        #region ViewModel Functions
        #region Constructors
        public SettingItem(Setting setting) : base()
        {
            this.Setting = setting;
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// Tree node for one category; each node keeps its own cancellation source, separate from the
    /// view model's, for loading its children.
    /// </summary>
    public class SettingCategoryItem : BaseViewItem
    {
        #region NonNotifierProperties        
        private CancellationTokenSource _cancellationTokenSource;
        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                if (_cancellationTokenSource == null)
                {
                    _cancellationTokenSource = new CancellationTokenSource();
                }
                return _cancellationTokenSource;
            }
            set
            {
                _cancellationTokenSource = value;
            }
        }
        private CancellationToken _currentCancellationToken = CancellationToken.None;
        #endregion

        #region Binded Properties
        private SettingCategory _settingCategory;
        public SettingCategory SettingCategory
        {
            get { return _settingCategory; }
            set
            {
                _settingCategory = value;
                this.NotifyPropertyChanged("SettingCategory");
            }
        }

        private ObservableCollection<SettingCategoryItem> _childrenSettingCategories;
        public ObservableCollection<SettingCategoryItem> ChildrenSettingCategories
        {
            get
            {
                if (_childrenSettingCategories == null)
                {
                    _childrenSettingCategories = new ObservableCollection<SettingCategoryItem>();
                }
                return _childrenSettingCategories;
            }
        }

        /// <summary>
        /// Recursively loads this node's whole subtree with the given context, adding each child
        /// before awaiting that child's own children. A second call on the same node cancels a run
        /// still in progress and clears the children first. Any exception is caught, so a failed
        /// level leaves the children loaded so far in place.
        /// </summary>
        public async Task LoadChildrenSettingCategories(ErpDatabaseContainer dbContext)
        {
            try
            {

                if (_currentCancellationToken != CancellationToken.None)
                {
                    this.CancellationTokenSource.Cancel();
                    this.CancellationTokenSource.Dispose();
                    this._cancellationTokenSource = null;
                }

                _currentCancellationToken = CancellationTokenSource.Token;

                this.ChildrenSettingCategories.Clear();
                List<SettingCategoryItem> originalsSettingCategory = await SettingsViewModel._loadSettingCategories(dbContext, this.SettingCategory.Id, this._currentCancellationToken);
                foreach (SettingCategoryItem settingCategory in originalsSettingCategory)
                {
                    this.ChildrenSettingCategories.Add(settingCategory);
                    await settingCategory.LoadChildrenSettingCategories(dbContext);
                }
                _currentCancellationToken = CancellationToken.None;

                Dispatcher.CurrentDispatcher.Invoke(() =>
                {

                });
            }
            catch (Exception ex)
            {
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {

                });
            }
        }
        #endregion

        #region Binded Functions
        public String Translated
        {
            get
            {
                return App.Resources.GetByKey(this.SettingCategory.NameResourceKey) ?? "";
            }
        }

        #endregion
        #region ViewModel Functions
        #region Constructors
        public SettingCategoryItem(SettingCategory settingCategory) : base()
        {
            this.SettingCategory = settingCategory;
        }
        #endregion
        #endregion
    }
}
