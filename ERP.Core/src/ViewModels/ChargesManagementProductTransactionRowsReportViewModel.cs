/*
 * Builds a charge-management report of product transaction rows from the filter values, lets the
 * user select rows, and saves, discards or exports them. CreateReport calls
 * ChargeModel.ManageCharges on a background task, sorts the result, and then, on the UI thread,
 * binds a new dynamic list to the row collection. Save, Cancel and Export are enabled only while
 * that collection holds rows. Save and Cancel clear the collection, after which every command's
 * enabled state is refreshed. Changing DocumentDate or ForceDate while rows are loaded raises a
 * warning notification but still stores the new value.
 */
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ProductTransactionRowsReports.DynamicLists;
using ERP.Core.UserControls.ProductTransactionRowsReports.Filters;
using ERP.Database;
using ERP.Domain.Components.NotificationAlert;
using static ERP.Domain.DatabaseContextManager;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Notification.Wpf;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace ERP.Core.ViewModels
{
    public class ChargesManagementProductTransactionRowsReportViewModel : BaseReportViewModel<ProductTransactionRowModel, ProductTransactionRow>
    {
        #region PRIVATE FIELDS
        private CustomersSearchListViewModel _customersSearchListViewModel;
        private bool _showOnlyWithShipment;
        private int? _customerId;
        private DateTime? _startDate;
        private DateTime? _endDate;
        private bool _selectAll;
        private DateTime? _documentDate;
        private bool _forceDate;
        private DelegateCommand _createReportCommand;
        private DelegateCommand _saveCommand;
        private DelegateCommand _cancelCommand;
        private DelegateCommand _exportCommand;
        private ObservableCollection<ProductTransactionRowModel> _productTransactionRowModels;
        #endregion


        #region PUBLIC PROPERTIES
        /// <summary>
        /// Created on first read and bound to this.Window, so later reads return the same instance
        /// until the setter replaces it.
        /// </summary>
        public CustomersSearchListViewModel CustomersSearchListViewModel { get => _customersSearchListViewModel ?? (this._customersSearchListViewModel = new CustomersSearchListViewModel(this.Window)); set => _customersSearchListViewModel = value; }

        public bool ShowOnlyWithShipment { get => _showOnlyWithShipment; set { _showOnlyWithShipment = value; NotifyPropertyChanged("ShowOnlyWithShipment"); } }

        public int? CustomerId { get => _customerId; set { _customerId = value; NotifyPropertyChanged("CustomerId"); } }

        public DateTime? StartDate
        {
            get => _startDate;
            set
            {

                // A start later than the current end is stored as null rather than rejected: with
                // EndDate 10 March, setting 12 March leaves StartDate null. Assigning null also
                // stores null, because the lifted comparison with a null operand is false.
                if ((EndDate == null) || (value <= EndDate)) this._startDate = value; else this._startDate = null;
                NotifyPropertyChanged("StartDate");
            }
        }

        public DateTime? EndDate
        {
            get => _endDate;
            set
            {

                // Mirrors the StartDate rule: an end earlier than the current start is stored as
                // null.
                if ((StartDate == null) || (value >= StartDate)) this._endDate = value; else this._endDate = null;
                NotifyPropertyChanged("EndDate");
            }
        }

        public bool SelectAll
        {
            get => _selectAll;
            set
            {
                _selectAll = value;
                // Iterates over a copy of the list and sets each row's IsSelected flag. Nothing
                // is changed if no report has been created yet, because the collection is still null.
                if (value == true) ProductTransactionRowModels?.ToList().ForEach(s => s.IsSelected = true);
                else ProductTransactionRowModels?.ToList().ForEach(s => s.IsSelected = false);
                NotifyPropertyChanged("SelectAll");
            }
        }

        public DateTime? DocumentDate 
        { 
            get => _documentDate; 
            set {
                // The warning fires only when rows are already loaded and the value actually
                // changes; the assignment below runs in every case.
                if(ProductTransactionRowModels != null && ProductTransactionRowModels.Any())
                {
                    if (value != _documentDate) NotificationAlertManager.Send(Properties.Resources.Default_Messages_Warning_Label, Properties.Resources.Entities_ChargeReport_Properties_DateChange_Label, NotificationType.Warning);
                }                          
                _documentDate = value; 
                NotifyPropertyChanged("DocumentDate"); } 
        }

        public bool ForceDate 
        { 
            get => _forceDate; 
            set 
            {
                // Same rule as DocumentDate: warn only when rows exist and the flag changes, then
                // store the value regardless.
                if (ProductTransactionRowModels != null && ProductTransactionRowModels.Any() && value != _forceDate)
                {
                    NotificationAlertManager.Send(Properties.Resources.Default_Messages_Warning_Label, Properties.Resources.Entities_ChargeReport_Properties_DateChange_Label, NotificationType.Warning);
                }
                _forceDate = value; 
                NotifyPropertyChanged("ForceDate"); 
            } 
        }

        /// <summary>
        /// Each command is created on first access; its CanExecute delegate is re-evaluated when
        /// _raiseCommandsCanExecute calls RaiseCanExecuteChanged.
        /// </summary>
        public DelegateCommand CreateReportCommand { get => _createReportCommand ?? (_createReportCommand = new DelegateCommand(param => CreateReport(), param => CanCreateReport())); }

        public DelegateCommand SaveCommand { get => _saveCommand ?? (_saveCommand = new DelegateCommand(param => Save(), param => CanSave())); }
        public DelegateCommand CancelCommand { get => _cancelCommand ?? (_cancelCommand = new DelegateCommand(param => Cancel(), param => CanCancel())); }
        public DelegateCommand ExportCommand { get => _exportCommand ?? (_exportCommand = new DelegateCommand(param => Export(), param => CanExport())); }
        #endregion
        public ChargesManagementProductTransactionRowsReportViewModel()
        {
            using (ErpDatabaseContainer edc = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                // Finds the functionality record by the filter control's full type name;
                // FirstOrDefault leaves the property null when no record matches. The context is
                // disposed before the constructor returns.
                this.CustomTableApplicationFunctionality = edc.TablesApplicationFunctionalities.Where(x => x.UserControlFullName == "ERP.UserControls.ProductTransactionRowsReports.Filters.ChargesManagementProductTransactionRowsReportFilter").FirstOrDefault();
            }
        }

        public ObservableCollection<ProductTransactionRowModel> ProductTransactionRowModels { get => _productTransactionRowModels; set { _productTransactionRowModels = value; NotifyPropertyChanged("ProductTransactionRowModels"); } }

        public override void CreateReport()
        {
            // Clears the previous list before the new query starts.
            DynamicList = null;
            Mouse.OverrideCursor = Cursors.Wait;
            StartReport();
            // The query runs off the UI thread, and CreateReport returns without waiting for it to
            // finish.
            Task.Run(() =>
            {
                try
                {
                    // Every filter value is passed as it stands, nulls included. Rows are ordered
                    // by HolderCode and then by ProductCode.
                    this.ProductTransactionRowModels = new ObservableCollection<ProductTransactionRowModel>(ChargeModel.ManageCharges(this.CustomerId, this.StartDate, this.EndDate, this.DocumentDate, this.ForceDate, this.ShowOnlyWithShipment).OrderBy(x=>x.HolderCode).ThenBy(x=>x.ProductCode));
                    StopReport();
                    // The dynamic list is a UI element, so it is created through the dispatcher.
                    // Its DataContext is the same collection that the commands check, so
                    // refreshing them here enables Save, Cancel and Export once rows exist.
                    System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() => { this.DynamicList = new ChargesManagementProductTransactionRowsReportDynamicList() { DataContext = this.ProductTransactionRowModels }; this._raiseCommandsCanExecute(); }));
                }
                catch (Exception ex)
                {
                    // StopReport runs on failure as well, and the exception message is shown as an
                    // error notification on the UI thread.
                    StopReport();
                    System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() => NotificationAlertManager.Send(Properties.Resources.Default_Messages_Warning_Label, ex.Message, NotificationType.Error)));
                }
            });
            Mouse.OverrideCursor = null;
        }
        private bool CanCancel()
        {
            // Save, Cancel and Export share this condition: the collection must exist and contain
            // at least one row.
            return this.ProductTransactionRowModels != null && this.ProductTransactionRowModels.Count > 0;
        }

        private void Cancel()
        {
            DiscardChanges();
            this._raiseCommandsCanExecute();
        }
        private bool CanSave()
        {
            return this.ProductTransactionRowModels != null && this.ProductTransactionRowModels.Count > 0;
        }
        private async void Save()
        {
            // With no row selected, the method returns without opening the dialog.
            if (this.ProductTransactionRowModels.Where(x => x.IsSelected).Any() == false) return;
            // DialogResultOnCancel maps a cancelled dialog to Negative, so dismissing it counts as
            // No.
            MetroDialogSettings mds = new MetroDialogSettings() { AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"), NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text"), DialogResultOnCancel = MessageDialogResult.Negative };
            string msg = App.Resources.GetByKey("Entities.ChargesManagementProductTransactionRowsReport.Properties.ConfirmDialog.Label");
            var p = await DialogManager.ShowMessageAsync(Application.Current.MainWindow as MetroWindow, msg, string.Empty, MessageDialogStyle.AffirmativeAndNegative, mds);
            if (p == MessageDialogResult.Affirmative)
            {
                // Only the selected rows are copied into a new collection for saving. The clear
                // that follows then removes every row, unselected ones included.
                ChargeModel.SaveChargesProductTransactionRows(new ObservableCollection<ProductTransactionRowModel>(this.ProductTransactionRowModels.Where(x => x.IsSelected).ToList()));
                this.ProductTransactionRowModels.Clear();
                this._raiseCommandsCanExecute();
            }
        }

        private bool CanExport()
        {
            return this.ProductTransactionRowModels != null && this.ProductTransactionRowModels.Count > 0;
        }

        private void Export()
        {
            // The export view model receives the whole collection, whatever the selection state.
            DynaExportWindow window = new DynaExportWindow(new ChargesManagementProductTransactionRowsReportExportViewModel(this.ProductTransactionRowModels));
            WindowsManager.OpenWindowDialog(window, this.Window, "EXPORT EXCEL");
        }

        public void DiscardChanges()
        {
            // The collection is cleared in place, so the dynamic list bound to it empties as well.
            this.ProductTransactionRowModels.Clear();
        }
        /// <summary>
        /// Called after any change to the row collection, because each command's enabled state
        /// depends on it.
        /// </summary>
        private void _raiseCommandsCanExecute()
        {
            this.SaveCommand.RaiseCanExecuteChanged();
            this.CancelCommand.RaiseCanExecuteChanged();
            this.CreateReportCommand.RaiseCanExecuteChanged();
            this.ExportCommand.RaiseCanExecuteChanged();
        }
    }
}
