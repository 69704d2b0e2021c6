/*
 * Backs an editable, paginated list of scheduled jobs built on BaseEditableListViewModel. The
 * constructor wires a filter, a query over DbContext.CronJobs, a sorter and a paginator, then
 * builds the list by turning each entity into a CronJobModel through ModelBuilder. Add, edit and
 * delete open their own windows or a confirmation dialog, each handed this view model. Lazily
 * created commands expose maintenance actions such as requesting an extra run of a job, refreshing
 * the demo database, exporting customers and regenerating production finals. The long-running
 * actions share one pattern: show an indeterminate progress dialog, capture any exception, close
 * the dialog, then show the error message.
 */
using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.CronJobs;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.ViewModels.CronJobs;
using ERP.Domain;
using ERP.Domain.Commands;
using ERP.Domain.Components;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;
using ERP.Database;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ERP.Core.ViewModels
{
    using System.Windows.Controls;

    public class CronJobsEditableListViewModel : BaseEditableListViewModel<CronJobModel, CronJob>
    {
        #region Properties

        /// <summary>
        /// Backing field for the list's action bar; the getter creates a
        /// CronJobsEditableListActions on first read, and a set replaces it and raises change
        /// notification.
        /// </summary>
        private System.Windows.Controls.UserControl _editableListActions = null;
        public override System.Windows.Controls.UserControl EditableListActions { get => _editableListActions ?? (_editableListActions = new CronJobsEditableListActions()); set { _editableListActions = value; NotifyPropertyChanged("EditableListActions"); } }

        private ERP.Core.Interfaces.DelegateCommand _exportAllCustomersCommand = null;
        public ERP.Core.Interfaces.DelegateCommand ExportAllCustomersCommand
        {
            get
            {
                // The command is built only on first access and only while CanDispose is false, so
                // once disposal has begun an uncreated command stays null.
                if (_exportAllCustomersCommand == null && !CanDispose)
                {
                    _exportAllCustomersCommand = new ERP.Core.Interfaces.DelegateCommand(param => ExportAllCustomers(param), param => CanExportAllCustomers(param));
                }
                return _exportAllCustomersCommand;
            }
        }

        private ERP.Core.Interfaces.DelegateCommand _openDatabaseDemoRefreshCommand = null;
        public ERP.Core.Interfaces.DelegateCommand OpenDatabaseDemoRefreshCommand
        {
            get
            {
                if (_openDatabaseDemoRefreshCommand == null)
                {
                    // CanOpenDatabaseDemoRefresh returns true unconditionally, so this command is
                    // always enabled.
                    _openDatabaseDemoRefreshCommand = new ERP.Core.Interfaces.DelegateCommand(param => OpenDatabaseDemoRefresh(), param => CanOpenDatabaseDemoRefresh());
                }
                return _openDatabaseDemoRefreshCommand;
            }
            set
            {
                _openDatabaseDemoRefreshCommand = value;
                NotifyPropertyChanged("OpenDatabaseDemoRefreshCommand");
            }
        }

        private ERP.Core.Interfaces.DelegateCommand _sendBroadcastNotificationCommand = null;
        public ERP.Core.Interfaces.DelegateCommand SendBroadcastNotificationCommand
        {
            get
            {
                if (_sendBroadcastNotificationCommand == null)
                {
                    // Enabled only while the application configuration contains a connection
                    // string named "Mongo".
                    _sendBroadcastNotificationCommand = new ERP.Core.Interfaces.DelegateCommand(param => SendBroadcastNotification(), param => CanSendBroadcastNotification());
                }
                return _sendBroadcastNotificationCommand;
            }
        }

        private ERP.Core.Interfaces.DelegateCommand _recalculateTransactionsUdcCommand = null;
        public ERP.Core.Interfaces.DelegateCommand RecalculateTransactionsUdcCommand
        {
            get
            {
                if (_recalculateTransactionsUdcCommand == null)
                {
                    _recalculateTransactionsUdcCommand = new ERP.Core.Interfaces.DelegateCommand(param => RecalculateTransactionsUdc(), param => CanRecalculateTransactionsUdc());
                }
                return _recalculateTransactionsUdcCommand;
            }
        }

        private ERP.Core.Interfaces.DelegateCommand _calculateProductionFinalsCommand = null;
        public ERP.Core.Interfaces.DelegateCommand CalculateProductionFinalsCommand
        {
            get
            {
                if (_calculateProductionFinalsCommand == null)
                {
                    // Built without a can-execute delegate, unlike the other commands here.
                    _calculateProductionFinalsCommand = new ERP.Core.Interfaces.DelegateCommand(param => CalculateProductionFinals());
                }
                return _calculateProductionFinalsCommand;
            }
        }

        private ICommand _setExtraRunCommand = null;
        /// <summary>
        /// Same lazy pattern as ExportAllCustomersCommand, gated by CanDispose; the setter exists
        /// so Dispose can clear the command and notify bindings.
        /// </summary>
        public ICommand SetExtraRunCommand { get => _setExtraRunCommand ?? (CanDispose ? null : (_setExtraRunCommand = new RelayCommand(param => this.SetExtraRun(param), param => this.CanSetExtraRun(param)))); set { _setExtraRunCommand = value; NotifyPropertyChanged("SetExtraRunCommand"); } }

        #endregion


        #region Public Methods

        public CronJobsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // The filter view model receives the Filter method as its callback.
            FilterViewModel = new CronJobFilterViewModel(new Action(Filter));

            IQueryBuilder<ERP.Database.CronJob> query = new QueryBuilder<ERP.Database.CronJob>(DbContext.CronJobs);
            // An always-true default predicate, so no row is excluded before filtering.
            query.DefaultWhereExpressions.Add(entity => true);
            // Sortable columns for the grid; only the first field, LogEventId, is given the extra
            // argument 1.
            ISorter<ERP.Database.CronJob> sorter = new Sorter<ERP.Database.CronJob>(new List<SortableField<ERP.Database.CronJob>>()
            {
                new SortableField<ERP.Database.CronJob>(entity => entity.LogEventId, 1),
                new SortableField<ERP.Database.CronJob>(entity => entity.Name),
                new SortableField<ERP.Database.CronJob>(entity => entity.ExecutionTime),
                new SortableField<ERP.Database.CronJob>(entity => entity.ExecutablePath),
                new SortableField<ERP.Database.CronJob>(entity => entity.ExecutableArguments),
                new SortableField<ERP.Database.CronJob>(entity => entity.InternalCronJobComboBoxItem.Name),
                new SortableField<ERP.Database.CronJob>(entity => entity.MaxRepetitions),
                new SortableField<ERP.Database.CronJob>(entity => entity.ExecutedRepetitions),
                new SortableField<ERP.Database.CronJob>(entity => entity.LastRun)
            });
            // Combines the query and the sorter into the paginator that supplies the list's rows.
            Paginator = new Paginator<ERP.Database.CronJob>(query, 15, 7, sorter);

            // ModelBuilder is passed as the mapping from each loaded entity to its row model.
            BuildListAsync(ModelBuilder);
        }

        public override CronJobModel ModelBuilder(ERP.Database.CronJob entity)
        {
            // Refresh with StoreWins overwrites the tracked entity's in-memory values with the
            // current database values, so a reused context does not show stale fields such as
            // LastRun or ExecutedRepetitions. A null entity skips the refresh and is still
            // wrapped.
            if (entity != null)
            {
                ((System.Data.Entity.Infrastructure.IObjectContextAdapter)DbContext).ObjectContext.Refresh(System.Data.Entity.Core.Objects.RefreshMode.StoreWins, entity);
            }
            return new CronJobModel(entity);
        }

        public override void Add(object param)
        {
            // The add control receives a model around a new, unsaved CronJob entity, together with
            // this view model.
            WindowsManager.OpenWindow(new AddWindow(new ERP.Core.UserControls.CronJobs.CronJobAdd(this, new CronJobModel(new ERP.Database.CronJob()))), "CronJobs.CronJobAdd.Title.Label");
        }

        public override void Edit(CronJobModel model)
        {
            // The edit control gets only the entity Id, not the model instance.
            WindowsManager.OpenWindow(new EditWindow(new CronJobEdit(this, model.Entity.Id)), "CronJobs.CronJobEdit.Title.Label");
        }

        public override void Delete(CronJobModel model)
        {
            // Deletion goes through a confirmation dialog whose view model holds both this list
            // and the chosen model.
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog { DataContext = new CronJobDeleteViewModel(this, model) }));
        }

        /// <summary>
        /// Besides answering, this clears an extra run whose time is less than five seconds away or
        /// already past, saves and reloads the row, and returns true only when no extra run is
        /// pending. Example: a request at 10:00:00 stores 10:00:30; from about 10:00:25 the check
        /// clears it and the command is enabled again. Any parameter that is not a CronJobModel
        /// disables the command.
        /// </summary>
        private bool CanSetExtraRun(object param)
        {
            if (param is CronJobModel)
            {
                if ((param as CronJobModel).Entity.ExtraRun != null && (param as CronJobModel).Entity.ExtraRun < DateTime.Now.AddSeconds(5))
                {
                    (param as CronJobModel).Entity.ExtraRun = null;
                    (param as CronJobModel).Entity.SenderUserId = SessionHandler.CurrentSession?.UserId ?? 0;
                    // Reload after saving re-reads the row so the entity matches the stored state.
                    DbContext.SaveChanges();
                    DbContext.Entry((param as CronJobModel).Entity).Reload();
                }
                return (param as CronJobModel).Entity.ExtraRun == null;
            }
            return false;
        }

        private void SetExtraRun(object param)
        {
            if (param is CronJobModel)
            {
                // The extra run is scheduled 30 seconds from now, and the current session's user
                // id (0 without a session) is recorded as sender.
                var extraRun = DateTime.Now.AddSeconds(30);
                (param as CronJobModel).Entity.ExtraRun = extraRun;
                (param as CronJobModel).Entity.SenderUserId = SessionHandler.CurrentSession?.UserId ?? 0;
                var messageFormat = App.Resources.GetByKey("Entities.CronJob.Properties.ExtraRun.Label");
                // The localized label is used as a format string and filled with the scheduled
                // time as hours, minutes and seconds.
                MainWindow.Snackbar.MessageQueue.Enqueue(string.Format(messageFormat, extraRun.ToString("HH:mm:ss")));
                DbContext.SaveChanges();
                DbContext.Entry((param as CronJobModel).Entity).Reload();
            }
        }

        public async Task OpenDatabaseDemoRefresh()
        {
            // The progress dialog is shown on CurrentWindow, which must be a MetroWindow for the
            // cast to succeed.
            ProgressDialogController loader = await DialogManager.ShowProgressAsync((MetroWindow)CurrentWindow, "Demo Database Configuration", "Preparing..");
            loader.SetIndeterminate();

            Exception error = null;
            try
            {
                // A separate context built from the selected connection string supplies the
                // connection string and database name; it is disposed once the refresh finishes.
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    await DatabaseOperations.RefreshDatabase(dbContext.Database.Connection.ConnectionString, dbContext.Database.Connection.Database, CustomizedCode.CompanyCode);
                }
            }
            catch (Exception ex)
            {
                // The exception is kept so the loader is closed in both the success and failure
                // paths before any message is shown.
                error = ex;
            }
            await loader.CloseAsync();
            if (error != null)
            {
                await DialogManager.ShowMessageAsync((MetroWindow)CurrentWindow, "Demo Database Configuration", error.Message);
            }
        }

        public bool CanOpenDatabaseDemoRefresh()
        {
            return true;
        }

        private bool CanSendBroadcastNotification()
        {
            return System.Configuration.ConfigurationManager.ConnectionStrings["Mongo"] != null;
        }

        private void SendBroadcastNotification()
        {
            WindowsManager.OpenWindow(new NotificationWindow(), "Notifica");
        }

        private bool CanRecalculateTransactionsUdc()
        {
            return true;
        }

        private void RecalculateTransactionsUdc()
        {
            // Opened maximized with manual sizing rather than sized to its content.
            DynaWindow window = new Child(new ERP.Core.UserControls.CronJobs.RecalculateTransactionsUdc()) { WindowState = System.Windows.WindowState.Maximized, SizeToContent = System.Windows.SizeToContent.Manual };
            WindowsManager.OpenWindow(window, "Recalculate PalletMovements");
        }

        private bool CanExportAllCustomers(object param)
        {
            // Enabled only while the external connector reports an open connection.
            return global::DynaConnect.KodakManager.IsConnected;
        }

        private async Task ExportAllCustomers(object param)
        {
            // Unlike the other actions, this one uses the application's main window and empty
            // titles.
            ProgressDialogController progressDialog = await DialogManager.ShowProgressAsync((System.Windows.Application.Current.MainWindow as MetroWindow), string.Empty, string.Empty);
            progressDialog.SetIndeterminate();

            Exception error = null;
            try
            {
                await global::DynaConnect.KodakManager.ExportCustomersAsync();
            }
            catch (Exception ex)
            {
                error = ex;
            }
            await progressDialog.CloseAsync();
            if (error != null)
            {
                await DialogManager.ShowMessageAsync((System.Windows.Application.Current.MainWindow as MetroWindow), string.Empty, error.Message);
            }
        }

        private async Task CalculateProductionFinals()
        {
            ProgressDialogController loader = await DialogManager.ShowProgressAsync((MetroWindow)CurrentWindow, "Demo Database Configuration", "Preparing..");
            loader.SetIndeterminate();

            Exception error = null;
            try
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Loads closed, non-deleted rows that have an estimate and belong to one of
                    // the two listed order numbers. Include brings in Order so its CustomerId is
                    // still readable later, AsNoTracking keeps these rows out of this context, and
                    // ordering by Id fixes the processing order.
                    var productionOrderRows = dbContext.ProductionOrderRows
                        .Where(x => !x.IsDeleted && x.IsClosed && x.EstimateId != null && (x.Order.DocumentNumber == "99921" || x.Order.DocumentNumber == "137721"))
                        .Include(x => x.Order)
                        .AsNoTracking()
                        .OrderBy(x => x.Id)
                        .ToList();

                    // Rows are processed one by one; an exception stops the loop and reaches the
                    // catch below, so later rows are left untouched.
                    await _calculateProductionFinals(productionOrderRows);
                }
            }
            catch (Exception ex)
            {
                error = ex;
            }
            await loader.CloseAsync();
            if (error != null)
            {
                await DialogManager.ShowMessageAsync((MetroWindow)CurrentWindow, "Demo Database Configuration", error.Message);
            }
        }

        /// <summary>
        /// Regenerates finals row by row, each with its own context: existing non-deleted finals
        /// for the row are deleted through FinalModel, then a FinalsBuilder for the row id creates
        /// a production final and saves it through that same context.
        /// </summary>
        private async Task _calculateProductionFinals(IEnumerable<ProductionOrderRow> productionOrderRows)
        {
            foreach (ProductionOrderRow productionOrderRow in productionOrderRows)
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The ids are materialized with ToList before any deletion, so the query is
                    // not enumerated while rows are being removed.
                    List<int> finalDbIds;
                    using (var finalModel = new FinalModel())
                    {
                        finalDbIds = dbContext.Finals
                            .Where(x => x.ProductionOrderRowId == productionOrderRow.Id && !x.IsDeleted)
                            .Select(x => x.Id)
                            .ToList();

                        foreach (var finalDbId in finalDbIds)
                        {
                            finalModel.Delete(finalDbId, dbContext);
                        }
                    }

                    using (ERP.Core.ViewModels.Finals.Builder.FinalsBuilder builder = new ERP.Core.ViewModels.Finals.Builder.FinalsBuilder(productionOrderRow.Id))
                    {
                        // CustomerId comes from the Order loaded by Include in the caller.
                        builder.CustomerId = productionOrderRow.Order.CustomerId;
                        builder.CreateProductionFinal();
                        var db = builder.FinalModel.Save(dbContext);
                    }
                }
            }
        }

        #endregion


        #region IDisposable Implementation

        /// <summary>
        /// Ensures the cleanup below runs once even if Dispose is called repeatedly.
        /// </summary>
        private bool disposedValue = false;

        protected override void Dispose(bool disposing)
        {
            // The base class is disposed first, before this class's own cleanup.
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    // Setting CanDispose stops the lazy getters from creating new commands after
                    // this point.
                    CanDispose = true;

                    (SetExtraRunCommand as RelayCommand)?.RemoveAll();
                    // Clearing through the setter raises change notification, so bindings drop the
                    // command.
                    SetExtraRunCommand = null;
                }

                disposedValue = true;
            }
        }

        #endregion
    }
}
