/*
 * Loads the documents of one transaction type, optionally limited to a date range, lets the user
 * tick some of them, and moves the ticked ones to another transaction type. TransactionTypeId and
 * NewTransactionTypeId drive the two commands: the first enables CreateReport, the second enables
 * ChangeTransactionType once rows are loaded. CreateReport queries on a background task, fills
 * ProductTransactionModels and then builds the report view on the UI thread with this object as
 * its DataContext. ChangeTransactionType asks for confirmation, saves the new type for the ticked
 * rows in a fresh database context and then calls CreateReport again to refresh the list.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ProductTransactionsReport;
using ERP.Database;
using ERP.Domain.Components.NotificationAlert;
using static ERP.Domain.DatabaseContextManager;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Notification.Wpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The documents of a transaction type in a period; the selected ones move to another type.
    /// </summary>
    public class ProductTransactionTransactionTypeChangeReportViewModel : BaseReportViewModel<ProductTransactionModel, ProductTransaction>
    {
        #region PRIVATE FIELDS
        private Dictionary<int, string> _transactionTypeComboItems;
        private int? _transactionTypeId;
        private int? _newTransactionTypeId;
        private DateTime? _startDate;
        private DateTime? _endDate;
        private bool _selectAll;
        private DelegateCommand _changeTransactionTypeCommand;
        private ObservableCollection<ProductTransactionModel> _productTransactionModels;
        #endregion

        #region PUBLIC PROPERTIES
        /// <summary>
        /// The transaction types not deleted, by code.
        /// </summary>
        public Dictionary<int, string> TransactionTypeComboItems
        {
            get
            {
                // Loaded once per instance on first read, so types added or deleted later are not
                // shown until a new view model is created.
                if (_transactionTypeComboItems == null)
                {
                    using (var edc = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // ToList runs the query first, so the "Code - Description" text is built
                        // in memory and keyed by Id.
                        _transactionTypeComboItems = edc.TransactionTypes.Where(x => !x.IsDeleted).OrderBy(x => x.Code)
                            .ToList().ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }
                return _transactionTypeComboItems;
            }
        }

        public int? TransactionTypeId { get => _transactionTypeId; set { _transactionTypeId = value; NotifyPropertyChanged("TransactionTypeId"); CreateReportCommand.RaiseCanExecuteChanged(); } }

        public int? NewTransactionTypeId { get => _newTransactionTypeId; set { _newTransactionTypeId = value; NotifyPropertyChanged("NewTransactionTypeId"); ChangeTransactionTypeCommand.RaiseCanExecuteChanged(); } }

        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                // A start date after the current end date is dropped to null rather than kept;
                // e.g. with EndDate 10 March, setting 12 March leaves StartDate empty.
                if ((EndDate == null) || (value <= EndDate)) _startDate = value; else _startDate = null;
                NotifyPropertyChanged("StartDate");
            }
        }

        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                // Mirrors the StartDate rule: an end date before the start date becomes null.
                if ((StartDate == null) || (value >= StartDate)) _endDate = value; else _endDate = null;
                NotifyPropertyChanged("EndDate");
            }
        }

        public bool SelectAll
        {
            get => _selectAll;
            set
            {
                _selectAll = value;
                // Pushes the checkbox state to every loaded row; with no rows loaded only the flag
                // changes.
                ProductTransactionModels?.ToList().ForEach(x => x.IsSelected = value);
                NotifyPropertyChanged("SelectAll");
            }
        }

        public ObservableCollection<ProductTransactionModel> ProductTransactionModels { get => _productTransactionModels; set { _productTransactionModels = value; NotifyPropertyChanged("ProductTransactionModels"); } }

        public DelegateCommand ChangeTransactionTypeCommand => _changeTransactionTypeCommand ??= new DelegateCommand(param => ChangeTransactionType(), param => CanChangeTransactionType());
        #endregion

        public ProductTransactionTransactionTypeChangeReportViewModel()
        {
            using (ErpDatabaseContainer edc = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                // FirstOrDefault leaves the functionality null when no row has this user control
                // name.
                this.CustomTableApplicationFunctionality = edc.TablesApplicationFunctionalities.Where(x => x.UserControlFullName == "ERP.UserControls.ProductTransactions.ProductTransactionTransactionTypeChangeReportFilter").FirstOrDefault();
            }
        }

        /// <summary>
        /// TransactionTypeId.Value in CreateReport relies on this check having passed.
        /// </summary>
        public override bool CanCreateReport() => TransactionTypeId.HasValue;

        /// <summary>
        /// Loads the documents of the type in the period, by date and number.
        /// </summary>
        public override void CreateReport()
        {
            // Clearing the view and setting the wait cursor happen on the calling thread before
            // the background work starts.
            DynamicList = null;
            Mouse.OverrideCursor = Cursors.Wait;
            StartReport();
            // Read once here, so the query uses the type chosen when the report started even if
            // the combo changes meanwhile.
            var transactionTypeId = TransactionTypeId.Value;
            Task.Run(() =>
            {
                try
                {
                using (var edc = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    var documents = ProductTransactionModel.WhereTransactionTypeChangeReport(edc.ProductTransactions, transactionTypeId, StartDate, EndDate)
                        .OrderBy(x => x.DocumentDate).ThenBy(x => x.DocumentNumber)
                        .ToList();
                    // Each entity is wrapped in a model so the grid can bind to it and track
                    // IsSelected.
                    ProductTransactionModels = new ObservableCollection<ProductTransactionModel>(documents.Select(x => new ProductTransactionModel(x)));
                }
                }
                catch (Exception ex)
                {
                    StopReport();

                    // Cursor and message box must run on the dispatcher; returning here leaves
                    // DynamicList null, so no report view is shown after a failure.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        Mouse.OverrideCursor = null;

                        MessageBox.Show(ex.Message);
                    });

                    return;
                }
                StopReport();
                Application.Current.Dispatcher.Invoke(() =>
                {
                    DynamicList = new ProductTransactionTypeChangeReport() { DataContext = this };
                    // ProductTransactionModels has just changed, so the change command's enabled
                    // state is checked again.
                    ChangeTransactionTypeCommand.RaiseCanExecuteChanged();
                    Mouse.OverrideCursor = null;
                });
            });
        }

        /// <summary>
        /// Only checks that rows exist; whether any row is ticked is checked when the command runs.
        /// </summary>
        private bool CanChangeTransactionType()
            => NewTransactionTypeId.HasValue && ProductTransactionModels != null && ProductTransactionModels.Any();

        /// <summary>
        /// After a confirmation, the selected documents move to the new type and the report is
        /// loaded again.
        /// </summary>
        private async void ChangeTransactionType()
        {
            // With nothing ticked the command does nothing and shows no dialog.
            if (!ProductTransactionModels.Any(x => x.IsSelected))
                return;

            var settings = new MetroDialogSettings { AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"), NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text"), DialogResultOnCancel = MessageDialogResult.Negative };
            var answer = await DialogManager.ShowMessageAsync(Application.Current.MainWindow as MetroWindow, Properties.Resources.Dialogs_AreYouSure_Message_Text, string.Empty, MessageDialogStyle.AffirmativeAndNegative, settings);
            // Closing or cancelling the dialog counts as No, because DialogResultOnCancel is
            // Negative.
            if (answer != MessageDialogResult.Affirmative)
                return;

            // Ids are taken after the dialog, so ticks changed while it was open still count.
            var ids = ProductTransactionModels.Where(x => x.IsSelected).Select(x => x.Entity.Id).ToList();
            using (var edc = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                ProductTransactionModel.ChangeTransactionType(edc.ProductTransactions.Where(x => ids.Contains(x.Id)).ToList(), NewTransactionTypeId.Value);
                // The success notice appears only when at least one row was written.
                if (edc.SaveChanges() > 0)
                    NotificationAlertManager.Send("", Properties.Resources.Default_Messages_SaveSuccess_Snackbar, NotificationType.Success);
            }
            // Reloads with the current filters so the list shows the saved state.
            CreateReport();
        }
    }
}
