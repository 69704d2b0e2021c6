/*
 * Drives the editing window for a sheets order. Header properties write straight into
 * Model.Entity, and changes to the default destination or the order date are pushed into whichever
 * row the inner rows list is currently editing. Child search lists, combo dictionaries and
 * commands are built on first access and cached in fields. The rows list receives callbacks that
 * let it recalculate the customer's pending risk and clear HasSaved. Saving, reference copying and
 * the expenses dialog all work on the shared DbContext, while export uses its own context, and
 * Dispose unlocks the model and releases the child view models.
 */
using ERP.Core.Components;
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CasesOrders;
using ERP.Core.UserControls.OrderExpenses;
using ERP.Core.UserControls.SheetsOrders;
using ERP.Core.ViewModels.CustomersDestinations;
using ERP.Core.ViewModels.OrderExpenses;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Linq.Dynamic.Core;
using ERP.Database.Authentication;
using SpreadsheetLight;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Add view model specialised for DynaSheetsOrderModel over the Order entity; DbContext,
    /// Window, ValidatorTimer, ExportCommand and WindowActions come from the base class.
    /// </summary>
    public class DynaSheetsOrderAddViewModel : BaseAddViewModel<DynaSheetsOrderModel, Order>
    {
        /// <summary>
        /// Backing field for the rows list; see the SheetsOrderRowsInnerEditableListViewModel
        /// property for how it is built and wired.
        /// </summary>
        private ViewModels.SheetsOrderRows.SheetsOrderRowsInnerEditableListViewModel _sheetsOrderRowsInnerEditableListViewModel;
        private CustomersDestinationsDynaSearchListViewModel _customersDestinationsSearchListViewModel;
        private CustomersSearchListViewModel _customersSearchListViewModel;
        /// <summary>
        /// Both combo dictionaries are filled on first read and reused for the life of this view
        /// model, so rows added to the database later do not appear until a new instance is
        /// created.
        /// </summary>
        private Dictionary<int, string> _userComboItems;
        private Dictionary<int, string> _countersComboItems;
        private DelegateCommand _openOrderExpensesCommand;
        private DelegateCommand _openOrderNotesSummaryCommand;
        private DelegateCommand _copyReferencesCommand;
        /// <summary>
        /// Set to true by a successful SaveAsync and reset to false through the _updateHasSaved
        /// callback that the rows list invokes.
        /// </summary>
        public bool HasSaved;
        private bool disposedValue;

        /// <summary>
        /// Changing the customer also clears the cached pending risk, so CustomerPendingOrderRisk
        /// queries the database again on its next read.
        /// </summary>
        public int CustomerId
        {
            get => Model.Entity.CustomerId;
            set
            {
                Model.Entity.CustomerId = value;
                _customerPendingOrderRisk = null;

                // The ids of the model's inherited notes are sent as alerts, together with the
                // entity name and the "Customer" and "WindowArea" arguments.
                NotificationAlert.NotificationAlertManager.SendMany(Model.GetInheritedNotes().Select(x => x.Id).ToList(),
            Model.EntityName, "Customer", "WindowArea");
                // Assigned through the property so its change notification fires; with null, that
                // setter skips its row-delivery update.
                CustomDefaultDestinationId = null;
                NotifyPropertyChanged("CustomerId");
                // The expenses command depends on a non-zero customer, so its enabled state is
                // re-queried here.
                OpenOrderExpensesCommand.RaiseCanExecuteChanged();
            }
        }
        /// <summary>
        /// Translates between a CustomersDestinations row id and the plain destination id kept on
        /// the model. For example, if link row 12 joins customer 5 to destination 40, setting 12
        /// stores 40, and reading back while the customer is 5 returns 12.
        /// </summary>
        public int? CustomDefaultCustomerDestinationId
        {
            get
            {
                // A null or zero destination returns early, before any database context is opened.
                if (CustomDefaultDestinationId.IsNullOrZero()) return null;
                // Each read opens its own short-lived context with AsNoTracking, so the lookup
                // leaves the editing DbContext untouched.
                using (var dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // A null or zero customer also yields null; otherwise the first non-deleted
                    // link for this customer and destination must exist, because First is used.
                    return ((int?)Model.Entity.CustomerId).IsNullOrZero() ? (int?)null : dbContext.CustomersDestinations.Where(x => x.CustomerId == CustomerId && x.DestinationId == CustomDefaultDestinationId && !x.IsDeleted).AsNoTracking().First().Id;
                }
            }
            set
            {
                if (!value.IsNullOrZero())
                {
                    using (var dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Reverse lookup: from the link row id to the destination id stored on the
                        // model.
                        CustomDefaultDestinationId = dbContext.CustomersDestinations.Where(x => x.Id == value).AsNoTracking().First().DestinationId;
                    }
                }
                else
                {
                    CustomDefaultDestinationId = null;
                }
                NotifyPropertyChanged("CustomDefaultCustomerDestinationId");
            }
        }
        /// <summary>
        /// Stores the default destination on the model and, when it is set and the row being edited
        /// is new, copies it into every delivery of that row's sales row.
        /// </summary>
        public int? CustomDefaultDestinationId
        {
            get => Model.CustomDefaultDestinationId;
            set
            {
                Model.CustomDefaultDestinationId = value;

                // Only a row still being added follows the header default; rows that already exist
                // keep their delivery destinations.
                if (!Model.CustomDefaultDestinationId.IsNullOrZero() && SheetsOrderRowsInnerEditableListViewModel.CurrentContent != null
                    && SheetsOrderRowsInnerEditableListViewModel.CurrentSheetsOrderRowModel.Entity.IsNew)
                {
                    // Tracks whether any delivery actually changed. For example, with deliveries
                    // at 40 and 41 and a new value of 40, only the second changes, the flag
                    // becomes true and the price is fetched again; setting the same value twice
                    // triggers no reprice.
                    var changedDestination = false;
                    foreach (var delivery in SheetsOrderRowsInnerEditableListViewModel.CurrentSheetsOrderRowModel.SalesOrderRow.Deliveries)
                    {
                        if (delivery.DestinationId != Model.CustomDefaultDestinationId)
                        {
                            changedDestination = true;
                            delivery.DestinationId = Model.CustomDefaultDestinationId;
                        }
                    }
                    // The catalog price is reloaded only for the add editor, not for the edit
                    // editor.
                    if (changedDestination && SheetsOrderRowsInnerEditableListViewModel.CurrentContent.DataContext is SheetsOrderRowAddViewModel)
                    {
                        (SheetsOrderRowsInnerEditableListViewModel.CurrentContent.DataContext as SheetsOrderRowAddViewModel)._getAndSetPriceFromSheetsCatalog();
                    }
                }

                NotifyPropertyChanged("CustomDefaultDestinationId");
            }
        }
        /// <summary>
        /// Built on first access over Model.Entity.ProductionOrderRows and the shared DbContext.
        /// _refreshCustomerRisk is passed in so the list can trigger the risk recalculation, and
        /// _updateHasSaved is hooked so row changes mark the order as unsaved.
        /// </summary>
        public ViewModels.SheetsOrderRows.SheetsOrderRowsInnerEditableListViewModel SheetsOrderRowsInnerEditableListViewModel
        {
            get
            {
                if (_sheetsOrderRowsInnerEditableListViewModel == null)
                {
                    _sheetsOrderRowsInnerEditableListViewModel = new ViewModels.SheetsOrderRows.SheetsOrderRowsInnerEditableListViewModel(Model.Entity.ProductionOrderRows, DbContext, Model, _refreshCustomerRisk);
                    _sheetsOrderRowsInnerEditableListViewModel.UpdateHasSaved = _updateHasSaved;
                }
                return _sheetsOrderRowsInnerEditableListViewModel;
            }
        }
        /// <summary>
        /// After notifying, the new date is propagated to the open row editor through
        /// _refreshLeadTimeChecks.
        /// </summary>
        public DateTime Date
        {
            get => Model.Entity.Date;
            set
            {
                Model.Entity.Date = value;
                NotifyPropertyChanged("Date");
                _refreshLeadTimeChecks();
            }
        }
        private bool _isDuplicated { get; set; }

        /// <summary>
        /// The setting is read as an int and widened to decimal.
        /// </summary>
        public decimal DailyMaxM2
        {
            get => AppSettings.GetValue<int>("ManufacturingInformations.SheetsOrderDailyMaxM2");
        }
        public decimal CurrentDailyM2 => Model.SheetsOrdersCurrentDailyM2;

        /// <summary>
        /// Share of the daily limit already used, rounded by Convert.ToInt32 to the nearest integer
        /// (ties to even). For example, 1500 current against 2000 max gives 1500*100/2000 = 75. A
        /// null or zero limit yields 0 and avoids the division.
        /// </summary>
        public int CurrentDailyM2Percentage => !((decimal?)DailyMaxM2).IsNullOrZero() ? Convert.ToInt32(CurrentDailyM2 * 100 / DailyMaxM2) : 0;

        /// <summary>
        /// Called on every validation tick, so the gauge refreshes periodically rather than only
        /// when a row changes.
        /// </summary>
        public void NotifyCurrentDailyM2()
        {
            NotifyPropertyChanged("CurrentDailyM2");
            NotifyPropertyChanged("CurrentDailyM2Percentage");
        }

        /// <summary>
        /// The filter lambda reads Model.Entity.CustomerId through its closure rather than a copied
        /// value, so it refers to whichever customer is set when the expression is evaluated.
        /// </summary>
        public CustomersDestinationsDynaSearchListViewModel CustomersDestinationsSearchListViewModel
        {
            get
            {
                if (_customersDestinationsSearchListViewModel == null)
                {
                    _customersDestinationsSearchListViewModel = new CustomersDestinationsDynaSearchListViewModel(Window);
                    _customersDestinationsSearchListViewModel.DefaultWhereExpressions.Add(x => x.CustomerId == Model.Entity.CustomerId);
                }
                return _customersDestinationsSearchListViewModel;
            }
        }
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    // Created with the current customer id and filtered to exclude the customer
                    // type whose id is configured as the prospect type.
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Model.Entity.CustomerId, Window);
                    int prospectId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CustomerTypes:Prospect");
                    _customersSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.CustomerTypeId != prospectId);
                }
                return _customersSearchListViewModel;
            }
        }
        /// <summary>
        /// Usernames of non-deleted users keyed by id; a null username becomes an empty string.
        /// </summary>
        public Dictionary<int, string> UserComboItems
        {
            get
            {
                if (_userComboItems == null)
                {
                    using (var userModel = new UserModel())
                    {
                        _userComboItems = userModel.GetEntities(x => !x.isDeleted, new List<string>() { "Role" }).Select(x => new { Key = x.Id, Value = x.Username ?? "" }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _userComboItems;
            }
        }
        public Dictionary<int, string> CountersComboItems
        {
            get
            {
                if (_countersComboItems == null)
                {
                    using (var counterModel = new CounterModel())
                    {
                        // Only non-deleted counters for this model's table that have no condition
                        // field are offered; a null description becomes an empty string.
                        _countersComboItems = counterModel.GetEntities(x => !x.IsDeleted && x.TableId == Model.Table.Id && x.ConditionTableFieldId == null).Select(x => new { Key = x.Id, Value = x.Description ?? "" }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _countersComboItems;
            }
        }
        /// <summary>
        /// A counter choice is offered only while the document number is empty or still contains
        /// "###" and more than one counter is available. SaveAsync re-notifies this after each save
        /// attempt.
        /// </summary>
        public bool HasMultiCounters => (string.IsNullOrEmpty(Model.Entity.DocumentNumber) || Model.Entity.DocumentNumber.Contains("###")) && CountersComboItems.Count > 1;
        public DelegateCommand OpenOrderExpensesCommand
        {
            get
            {
                if (_openOrderExpensesCommand == null)
                {
                    // Enabled only while CanOpenOrderExpenses holds; the CustomerId setter asks
                    // for this to be re-evaluated.
                    _openOrderExpensesCommand = new DelegateCommand(
                        async _ => { OpenOrderExpenses(); },
                        
                        _ => { return CanOpenOrderExpenses(); });
                }
                return _openOrderExpensesCommand;
            }
        }
        public DelegateCommand OpenOrderNotesSummaryCommand
        {
            get
            {
                if (_openOrderNotesSummaryCommand == null)
                {
                    _openOrderNotesSummaryCommand = new DelegateCommand(_ => { OpenOrderNotesSummary(); });
                }
                return _openOrderNotesSummaryCommand;
            }
        }
        public DelegateCommand CopyReferencesCommand
        {
            get
            {
                if (_copyReferencesCommand == null)
                {
                    _copyReferencesCommand = new DelegateCommand(_ => { CopyReferences(); });
                }
                return _copyReferencesCommand;
            }
        }
        /// <summary>
        /// Model.Initialize runs before the window actions are bound; isDuplicated decides whether
        /// CanSave opens a new row editor after the first insert.
        /// </summary>
        public DynaSheetsOrderAddViewModel(IEditableListViewModel<DynaSheetsOrderModel, Order> editableListViewModel, 
            DynaSheetsOrderModel entityModel, 
            bool isDuplicated = false)
            : base(editableListViewModel, entityModel)
        {
            Model.Initialize();
            
            WindowActions = new UserControls.DynaSheetsOrders.DynaSheetsOrderWindowActions() { DataContext = this };
            _isDuplicated = isDuplicated;
        }

        /// <summary>
        /// Has side effects. The first time it passes while the entity is still in the Added state,
        /// the order is inserted, saved and locked. Once SaveChanges has run, Entity Framework
        /// marks the entity Unchanged, so this insert happens only once.
        /// </summary>
        public override bool CanSave()
        {
            var canSave = base.CanSave();
            
            if (canSave && DbContext.Entry(Model.Entity).State == System.Data.Entity.EntityState.Added)
            {
                // The document number is set before the insert only in this customised-code
                // branch.
                if (Core.Components.CustomizedCode.IsCalrafen())
                {
                    Model.SetDocumentNumber();
                }

                // Committing the header here means the row editor opened by SetAdd works on an
                // order already saved in the shared context.
                DbContext.Orders.Add(Model.Entity);
                DbContext.SaveChanges();
                Model.Lock();

                // A duplicated order skips opening a new row editor automatically.
                if (!_isDuplicated)
                {
                    SheetsOrderRowsInnerEditableListViewModel.SetAdd();
                    _isDuplicated = false;
                }
            }

            // While a row editor is open (CurrentContent is set), saving the order is blocked
            // whatever the base result was.
            if (SheetsOrderRowsInnerEditableListViewModel.CurrentContent != null)
            {
                canSave = false;
            }

            return canSave;
        }

        public override void OnWindowSet()
        {
            base.OnWindowSet();

            // The rows list needs the same window for its own dialogs once the window is assigned.
            SheetsOrderRowsInnerEditableListViewModel.Window = Window;
        }
        
        public override Task OnValidationTickElapsed()
        {
            // Each tick re-evaluates export availability and refreshes the daily square-metre
            // figures.
            ExportCommand.RaiseCanExecuteChanged();

            NotifyCurrentDailyM2();
            return base.OnValidationTickElapsed();
        }
        /// <summary>
        /// Model.Save returns the saved order or null. That result decides HasSaved, the
        /// CanEditHeader notification and which message is queued. Messages go through
        /// Window.Dispatcher so they run on the UI thread. Nothing inside is awaited, so the method
        /// completes synchronously.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            var order = Model.Save(DbContext);
            NotifyPropertyChanged("HasMultiCounters");
            if (order != null)
            {
                HasSaved = true;
                Model.NotifyPropertyChanged("CanEditHeader");

                Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")); });

                return true;
            }
            else
            {
                Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")); });
                
                return false;
            }
        }
        
        /// <summary>
        /// Cached stored risk of the selected customer; null means not loaded yet. The CustomerId
        /// setter clears it.
        /// </summary>
        decimal? _customerPendingOrderRisk;
        private decimal? CustomerPendingOrderRisk
        {
            get
            {
                if (!_customerPendingOrderRisk.HasValue)
                {
                    // Read without tracking for the customer selected in the search list; a
                    // missing risk value becomes 0, so the cache holds a value until it is
                    // cleared.
                    _customerPendingOrderRisk = DbContext.Customers.AsNoTracking().FirstOrDefault(x => x.Id == CustomersSearchListViewModel.SelectedModel.Entity.Id).PendingOrdersRisk.GetValueOrDefault();
                }
                return _customerPendingOrderRisk;
            }
        }
        /// <summary>
        /// Recalculates the selected customer's displayed pending risk, but only when that customer
        /// is flagged for risk checks. For example, with a stored risk of 1000, an open row of 10 ×
        /// 5 and one other row of 4 × 25, the displayed risk becomes 1000 + 50 + 100 = 1150.
        /// </summary>
        private async void _refreshCustomerRisk()
        {
            if (CustomersSearchListViewModel.SelectedModel != null && CustomersSearchListViewModel.SelectedModel.ShouldCheckRiskInfos)
            {
                if (Model.CanEditHeader && (SheetsOrderRowsInnerEditableListViewModel.ModelsList.Any() ||
                    SheetsOrderRowsInnerEditableListViewModel.CurrentSheetsOrderRowModel != null))
                {
                    CustomersSearchListViewModel.SelectedModel.Entity.PendingOrdersRisk = CustomerPendingOrderRisk.GetValueOrDefault();
                    if (SheetsOrderRowsInnerEditableListViewModel.CurrentSheetsOrderRowModel != null)
                    {
                        CustomersSearchListViewModel.SelectedModel.Entity.PendingOrdersRisk += SheetsOrderRowsInnerEditableListViewModel.CurrentSheetsOrderRowModel.Quantity *
                                               SheetsOrderRowsInnerEditableListViewModel.CurrentSheetsOrderRowModel.PricePerUnit;
                    }
                    // With no row being edited, the id is compared against -1, so every listed row
                    // is counted. Otherwise the row being edited is skipped in the loop, because
                    // it was already added above.
                    if (SheetsOrderRowsInnerEditableListViewModel.ModelsList.Any(x => x.Entity.Id != (SheetsOrderRowsInnerEditableListViewModel.CurrentSheetsOrderRowModel?.Entity.Id ?? -1)))
                    {
                        foreach (var model in SheetsOrderRowsInnerEditableListViewModel.ModelsList)
                        {
                            if (model.Entity.Id == (SheetsOrderRowsInnerEditableListViewModel.CurrentSheetsOrderRowModel?.Entity.Id ?? -1))
                                continue;
                            // Each row's SalesOrderRow is reloaded from the DbContext before its
                            // Quantity and PricePerUnit are added.
                            model.SalesOrderRow = model.GetSalesOrderRow(DbContext);
                            CustomersSearchListViewModel.SelectedModel.Entity.PendingOrdersRisk += model.Quantity * model.PricePerUnit;
                        }
                    }
                }
                else if (!SheetsOrderRowsInnerEditableListViewModel.ModelsList.Any())
                {
                    if (CustomersSearchListViewModel.SelectedModel.Entity.PendingOrdersRisk != CustomerPendingOrderRisk)
                    {
                        CustomersSearchListViewModel.SelectedModel.Entity.PendingOrdersRisk = CustomerPendingOrderRisk;
                    }
                }

                // Raised in every flagged case so the bound customer panel re-reads the risk.
                CustomersSearchListViewModel.NotifyPropertyChanged("SelectedModel");
            }
        }
        /// <summary>
        /// Handed to the rows list as UpdateHasSaved.
        /// </summary>
        private async void _updateHasSaved()
        {
            HasSaved = false;
        }
        /// <summary>
        /// Runs only when the shipping date is configured as master and a row editor is open. The
        /// header date is copied into that row's order, and CheckSalesLeadTimeDates(false) is run
        /// again.
        /// </summary>
        private async void _refreshLeadTimeChecks()
        {
            if (OrderLeadTimeHelper.IsShippingDateMaster == true && SheetsOrderRowsInnerEditableListViewModel != null && SheetsOrderRowsInnerEditableListViewModel.CurrentContent != null)
            {
                if (SheetsOrderRowsInnerEditableListViewModel.CurrentContent.DataContext is SheetsOrderRowAddViewModel)
                {
                    (SheetsOrderRowsInnerEditableListViewModel.CurrentContent.DataContext as SheetsOrderRowAddViewModel).Model.SalesOrderRow.Order.Date = Date;
                    (SheetsOrderRowsInnerEditableListViewModel.CurrentContent.DataContext as SheetsOrderRowAddViewModel).Model.CheckSalesLeadTimeDates(false);
                }

                // The add and edit row editors are separate types, so each is checked on its own.
                if (SheetsOrderRowsInnerEditableListViewModel.CurrentContent.DataContext is SheetsOrderRowEditViewModel)
                {
                    (SheetsOrderRowsInnerEditableListViewModel.CurrentContent.DataContext as SheetsOrderRowEditViewModel).Model.SalesOrderRow.Order.Date = Date;
                    (SheetsOrderRowsInnerEditableListViewModel.CurrentContent.DataContext as SheetsOrderRowEditViewModel).Model.CheckSalesLeadTimeDates(false);
                }
            }
        }

        private void OpenOrderNotesSummary()
        {
            // The notes summary gets the order entity and the shared DbContext and opens as a
            // child window.
            var template = new Child(new OrderNotesSummary(Model.Entity, DbContext));
            WindowsManager.OpenWindow(template, "Entities.Bom.Properties.NotesSummary.Label");
        }
        /// <summary>
        /// Copies the header customer reference, date and row number into every non-deleted
        /// production row, sales row and delivery. A delivery whose DeliveryModel reports a linked
        /// document keeps its own values.
        /// </summary>
        private void CopyReferences()
        {
            foreach (var item in Model.Entity.ProductionOrderRows.Where(x => !x.IsDeleted))
            {
                item.CustomerReference = Model.Entity.CustomerReference;
                item.CustomerReferenceDate = Model.Entity.CustomerReferenceDate;
                item.CustomerReferenceRow = Model.Entity.CustomerReferenceRow;
            }
            foreach (var item in Model.Entity.SalesOrderRows.Where(x => !x.IsDeleted))
            {
                item.CustomerReference = Model.Entity.CustomerReference;
                item.CustomerReferenceDate = Model.Entity.CustomerReferenceDate;
                item.CustomerReferenceRow = Model.Entity.CustomerReferenceRow;

                foreach (var delivery in item.Deliveries.Where(x => !x.IsDeleted))
                {
                    using (var deliveryModel = new Core.Models.DeliveryModel(delivery))
                    {
                        if (!deliveryModel.HasLinkedDocument)
                        {
                            delivery.CustomerReference = Model.Entity.CustomerReference;
                            delivery.CustomerReferenceDate = Model.Entity.CustomerReferenceDate;
                            delivery.CustomerReferenceRow = Model.Entity.CustomerReferenceRow;
                        }
                    }
                }
            }

            // The row in the editor is a separate model, so it is updated too so that its form
            // matches the header.
            var currentSheetRow = SheetsOrderRowsInnerEditableListViewModel.CurrentSheetsOrderRowModel;
            if (currentSheetRow != null)
            {
                currentSheetRow.CustomerReference = Model.Entity.CustomerReference;
                currentSheetRow.CustomerReferenceRow = Model.Entity.CustomerReferenceRow;
                currentSheetRow.CustomerReferenceDate = Model.Entity.CustomerReferenceDate;
            }

            // A single SaveChanges commits these copies together with any other pending changes
            // tracked by the shared context.
            DbContext.SaveChanges();
        }

        public override bool CanExport()
        {
            // Export requires a saved order, at least one non-deleted sales row and a document
            // number other than EmptyDocumentNumber.
            return !Model.Entity.IsNew && Model.Entity.SalesOrderRows.Where(x => !x.IsDeleted).Any() && Model.Entity.DocumentNumber != DynaSheetsOrderModel.EmptyDocumentNumber;
        }
        /// <summary>
        /// Busy flag: a call made while an export is still running returns immediately.
        /// </summary>
        bool _isExporting = false;
        public async override Task Export()
        {
            if (_isExporting)
                return;

            _isExporting = true;

            // The validation timer is paused while the PDF is generated and restarted once the
            // helper returns.
            ValidatorTimer.Stop();

            try
            {
                // The export uses its own context instead of the editing DbContext.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var values = await OrderConfirmationHelper.ExportOrderConfirmationPDF(Model.Entity.Id, Window, dbContext); ;
                    
                    ValidatorTimer.Start();

                    // A result of two empty strings means nothing was produced; the email dialog
                    // opens only when GeneratedFile is not blank.
                    if (values != (string.Empty, string.Empty))
                    {
                        if (!string.IsNullOrWhiteSpace(values.GeneratedFile))
                        {
                            await _sendEmail(values.GeneratedFile, values.Name);
                        }
                    }

                    _isExporting = false;
                    return;
                }
            }
            catch(Exception)
            {
                // Any failure clears the busy flag, so export can be tried again. The
                // validation timer is restarted on this path too.
                _isExporting = false;
                ValidatorTimer.Start();
                Domain.Components.NotificationAlert.NotificationAlertManager.Send("", Properties.Resources.Default_Messages_SaveError_Snackbar, Notification.Wpf.NotificationType.Error, "");
            }
        }
        /// <summary>
        /// Builds the confirmation email from the model, the attachment path and the type, and
        /// shows the mail dialog only if the helper returns a model. Any exception becomes an error
        /// notification instead of propagating to Export.
        /// </summary>
        async private Task _sendEmail(string attachmentPath, string type)
        {
            try
            {
                var emailModel = await OrderConfirmationHelper.BuildConfirmationEmail(Model, attachmentPath, type);

                if (emailModel != null)
                {
                    WindowsManager.OpenWindowDialog(new Core.UserControls.ApplicationFunctionalities.Templates.Windows.MailWindow(emailModel), Window, Properties.Resources.Emails_EmailSend_Title_Label);
                }
            }
            catch (Exception)
            {
                Domain.Components.NotificationAlert.NotificationAlertManager.Send("", Properties.Resources.Default_Messages_SaveError_Snackbar, Notification.Wpf.NotificationType.Error, "");
            }
        }
        public bool CanOpenOrderExpenses()
        {
            // A customer id of 0 means no customer has been chosen yet.
            return CustomerId != 0;
        }
        /// <summary>
        /// Opens a centred 600×450 modal editor over the order's OrderExpenses collection, using
        /// the shared DbContext and the order id.
        /// </summary>
        public async Task OpenOrderExpenses()
        {
            var editableListViewModel = new ERP.Core.UserControls.OrderExpenses.OrderExpensesEditableList()
            {
                DataContext = new OrderExpensesInnerEditableListViewModel(Model.Entity.OrderExpenses, DbContext, Model.Entity.Id)
            };

            Child template = new Child(editableListViewModel);
            template.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            template.SetStaticDimensions(600, 450);

            Core.UserControls.ApplicationFunctionalities.WindowsManager.OpenWindowDialog(template, Window, Core.Properties.Resources.ComboBoxes_ProductGroupProductTypes_Items_Expense);
        }

        #region IDisposable Support
        /// <summary>
        /// The base class is disposed first; the rest runs once, guarded by disposedValue. Reading
        /// CustomersSearchListViewModel through its property creates it if it was never built, so
        /// it is disposed in either case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    Model.Unlock();

                    CustomersSearchListViewModel.Dispose(); _customersSearchListViewModel = null;
                    SheetsOrderRowsInnerEditableListViewModel.Dispose(); _sheetsOrderRowsInnerEditableListViewModel = null;
                    _openOrderNotesSummaryCommand = null; _copyReferencesCommand = null;
                }
                disposedValue = true;
            }
        }
        #endregion
    }
}
