/*
 * Backs the cron jobs list screen. The constructor attaches an export view model to
 * ItemsCollection and starts BuildList without awaiting it; filtering reloads through the same
 * BuildList. Besides add and edit windows, commands open a recalculation window and a notification
 * window, refresh a demo database, export customers and schedule an extra run of a job. Commands
 * are created on first access and cached. The export and extra-run commands are only created while
 * CanDispose is false. Each validation tick re-raises CanExecuteChanged for the extra-run command.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DynaConnect;
using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CronJobs;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Helpers;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Notification.Wpf;

namespace ERP.Core.ViewModels.CronJobsView
{
    public class CronJobsViewListViewModel : BaseViewListViewModel<CronJobItem>
    {
        #region Attributes

        public CronJobsViewFilterViewModel _cronJobsViewFilterViewModel;
        private UserControl _editableListActions;
        private DelegateCommand _recalculateTransactionsUdcCommand;
        private DelegateCommand _openDatabaseDemoRefreshCommand;
        private DelegateCommand _sendBroadcastNotificationCommand;
        private DelegateCommand _exportAllCustomersCommand;
        private DelegateCommand _setExtraRunCommand;
        #endregion
        #region Properties

        public override BaseViewFilterViewModel<CronJobItem> FilterViewModel
        {
            get 
            {
                if (_cronJobsViewFilterViewModel == null)
                {
                    // Filter changes await BuildList, so the list reloads through the same call
                    // the constructor starts.
                    _cronJobsViewFilterViewModel = new CronJobsViewFilterViewModel(async () => { await BuildList(); });
                }

                return _cronJobsViewFilterViewModel;
            }
        }

        public override UserControl EditableListActions
        {
            get
            {
                if (_editableListActions == null)
                {
                    _editableListActions = new CronJobsEditableListActions();
                }

                return _editableListActions;
            }
            set
            {
                _editableListActions = value;

                NotifyPropertyChanged("EditableListActions");
            }
        }

        public DelegateCommand RecalculateTransactionsUdcCommand
        {
            get
            {
                if (_recalculateTransactionsUdcCommand == null)
                {
                    // Both the action and the CanExecute check ignore the command parameter.
                    _recalculateTransactionsUdcCommand = new DelegateCommand((param) => RecalculateTransactionsUdc(), (param) => CanRecalculateTransactionsUdc());
                }

                return _recalculateTransactionsUdcCommand;
            }
        }

        public DelegateCommand OpenDatabaseDemoRefreshCommand
        {
            get
            {
                if (_openDatabaseDemoRefreshCommand == null)
                {
                    _openDatabaseDemoRefreshCommand = new DelegateCommand((param) => OpenDatabaseDemoRefresh(), (param) => CanOpenDatabaseDemoRefresh());
                }

                return _openDatabaseDemoRefreshCommand;
            }
            set
            {
                _openDatabaseDemoRefreshCommand = value;

                NotifyPropertyChanged("OpenDatabaseDemoRefreshCommand");
            }
        }

        public DelegateCommand SendBroadcastNotificationCommand
        {
            get
            {
                if (_sendBroadcastNotificationCommand == null)
                {
                    _sendBroadcastNotificationCommand = new DelegateCommand((param) => SendBroadcastNotification(), (param) => CanSendBroadcastNotification());
                }

                return _sendBroadcastNotificationCommand;
            }
        }

        public DelegateCommand ExportAllCustomersCommand
        {
            get
            {
                // If CanDispose is true on the first read, no command is created and null is
                // returned. A later read made while CanDispose is false creates the command.
                if (_exportAllCustomersCommand == null && !CanDispose)
                {
                    // Unlike the other commands, this one passes its parameter through. It is
                    // enabled only while CanExportAllCustomers finds the manager connected.
                    _exportAllCustomersCommand = new DelegateCommand((param) => ExportAllCustomers(param), (param) => CanExportAllCustomers(param));
                }

                return _exportAllCustomersCommand;
            }
        }

        public DelegateCommand SetExtraRunCommand
        {
            get
            {
                if (_setExtraRunCommand == null && !CanDispose)
                {
                    _setExtraRunCommand = new DelegateCommand((param) => SetExtraRun(param), (param) => CanSetExtraRun(param));
                }

                return _setExtraRunCommand;
            }
            set
            {
                _setExtraRunCommand = value;
                NotifyPropertyChanged("SetExtraRunCommand");
            }
        }

        #endregion
        #region Constructors

        public CronJobsViewListViewModel()
        {
            // The export view model shares ItemsCollection, so it sees the same rows that
            // BuildList loads.
            BaseViewExportViewModel = new CronJobsViewExportViewModel(ItemsCollection);

            // not awaiting this, because the control needs to be loaded fast. we execute build list async

            #pragma warning disable 4014
            BuildList();
            #pragma warning restore 4014

        }

        #endregion
        #region RecalculateTransactionsUdc

        /// <summary>
        /// Checks if the button should be active
        /// </summary>
        private bool CanRecalculateTransactionsUdc()
        {
            return true;
        }

        /// <summary>
        /// Recalculates the transactions UDC
        /// </summary>
        private void RecalculateTransactionsUdc()
        {
            // The recalculation control is shown maximized, and manual sizing keeps its content
            // from driving the window size.
            var child = new Child(new UserControls.CronJobs.RecalculateTransactionsUdc())
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            };

            WindowsManager.OpenWindow(child, "Recalculate PalletMovements");
        }

        #endregion
        #region ExportAllCustomers

        private bool CanExportAllCustomers(object param)
        {
            // Reads the manager's IsConnected flag each time the command re-evaluates CanExecute.
            return KodakManager.IsConnected;
        }

        private async Task ExportAllCustomers(object param)
        {
            // Show the loader screen

            var progressDialog = await DialogManager.ShowProgressAsync(Application.Current.MainWindow as MetroWindow, string.Empty, string.Empty);
            // The dialog is attached to the main window, which must be a MetroWindow. It is set to
            // indeterminate because no progress value is fed to it here.
            progressDialog.SetIndeterminate();

            try
            {
                await KodakManager.ExportCustomersAsync();
            }
            finally
            {
                // The progress dialog is closed even if ExportCustomersAsync throws.
                await progressDialog.CloseAsync();
            }
        }

        #endregion
        #region OpenDatabaseDemoRefresh

        public async Task OpenDatabaseDemoRefresh()
        {
            // CurrentWindow must be a MetroWindow for this cast. The loader stays indeterminate
            // for the whole refresh.
            var loader = await DialogManager.ShowProgressAsync((MetroWindow)CurrentWindow, "Demo Database Configuration", "Preparing..");

            // Set indeterminate mode, to avoid using the real progress
            loader.SetIndeterminate();

            try
            {
                // A short-lived context is opened only to take the connection string and database
                // name from its connection, together with the company code. It is disposed once
                // RefreshDatabase completes.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    await DatabaseOperations.RefreshDatabase(dbContext.Database.Connection.ConnectionString, dbContext.Database.Connection.Database, CustomizedCode.CompanyCode);
                }
            }
            catch (Exception ex)
            {
                // Exceptions thrown by the refresh become an error notification carrying the
                // exception message and are not rethrown, so execution still reaches the loader
                // close below.
                NotificationAlertManager.Send("", ex.Message, NotificationType.Error);
            }

            await loader.CloseAsync();
        }

        #endregion
        #region CanOpenDatabaseDemoRefresh

        /// <summary>
        /// Validates if the can refresh database is available
        /// </summary>
        public bool CanOpenDatabaseDemoRefresh()
        {
            return true;
        }

        #endregion
        #region SendBroadcastNotification

        private bool CanSendBroadcastNotification()
        {
            // The broadcast command is enabled only when the application configuration defines a
            // connection string named Mongo.
            return System.Configuration.ConfigurationManager.ConnectionStrings["Mongo"] != null;
        }

        private void SendBroadcastNotification()
        {
            var child = new NotificationWindow();

            WindowsManager.OpenWindow(child, "Notifica");
        }

        #endregion
        #region SetExtraRun

        private bool CanSetExtraRun(object param)
        {
            return true;
        }

        private void SetExtraRun(object param)
        {
            // The parameter must be a CronJobItem: the as cast yields null for anything else, and
            // reading Id then throws.
            var cronId = ((param as CronJobItem)).Id;



            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Deleted jobs are excluded. If the job was deleted meanwhile, cron is null and
                // nothing is queued.
                var cron = dbContext.CronJobs.Where(x => !x.IsDeleted && x.Id == cronId).FirstOrDefault();

                if (cron == null)
                {
                    return;
                }

                // An ExtraRun that is already pending is left untouched. The user gets a warning,
                // and nothing is saved.
                if (cron.ExtraRun.HasValue)
                {
                    var description = App.Resources.GetByKey("Entities.CronJob.Properties.ExtraRunAlreadySet.Label");
                    NotificationAlertManager.Send("", description, NotificationType.Warning);
                    return;
                }

                // The extra run is set 30 seconds from now in local time. For example, at 14:05:10
                // ExtraRun becomes 14:05:40, and the message shows 14:05:40.
                var time = DateTime.Now.AddSeconds(30);
                cron.ExtraRun = time;
                // With no current session, the sender id falls back to 0.
                cron.SenderUserId = SessionHandler.CurrentSession?.UserId ?? 0;

                dbContext.SaveChanges();

                var descriptionLabel = App.Resources.GetByKey("Entities.CronJob.Properties.ExtraRun.Label");
                // The localized label is used as a format string, and its first placeholder
                // receives the scheduled time.
                NotificationAlertManager.Send("", string.Format(descriptionLabel, time.ToString("HH:mm:ss")), NotificationType.Success);
            }
        }

        #endregion

        /// <summary>
        /// CRON NEW
        /// </summary>
        public override void Add(object param)
        {
            // A new CronJob wrapped in a CronJobModel starts the add form, which opens maximized
            // with manual sizing, like the edit window.
            var window =
                new AddWindow(new CronJobAdd(null, new CronJobModel(new CronJob())))
                {
                    SizeToContent = SizeToContent.Manual,
                    WindowState = WindowState.Maximized,
                };

            WindowsManager.OpenWindow(window, "CronJobs.CronJobAdd.Title.Label");
        }

        /// <summary>
        /// EDIT CRON
        /// </summary>
        public override void Edit(CronJobItem cronJobItem)
        {
            // The window is built by GetEditWindow from the row's Id alone.
            WindowsManager.OpenWindow(GetEditWindow(cronJobItem.Id), "CronJobs.CronJobEdit.Title.Label");
        }

        public override void View(CronJobItem cronJobItem)
        {
        }

        public override void Undock(object param)
        {
        }

        #region GetEditWindow

        /// <summary>
        /// Public and static, so an edit window for a cron job id can be built without a list view
        /// model instance. The window is returned, not opened.
        /// </summary>
        public static DynaWindow GetEditWindow(int id)
        {
            var window =
                new EditWindow(new CronJobEdit(null, id))
                {
                    SizeToContent = SizeToContent.Manual,
                    WindowState = WindowState.Maximized
                };

            return window;
        }

        #endregion

        public override async Task OnValidationTickElapsed()
        {
            // Re-evaluates the extra-run command's CanExecute on each validation tick, so bound
            // controls refresh their enabled state.
            SetExtraRunCommand.RaiseCanExecuteChanged();
        }
    }
}
