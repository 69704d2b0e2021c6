/*
 * Edit view model for one sheets order: it loads the order with its production rows, sales rows
 * with deliveries, and expenses into a DynaSheetsOrderModel, and exposes bindable properties that
 * write straight through to Model.Entity. An inner editable list of production rows is built over
 * the same DbContext and Model, so row edits and the order share one unit of work. Changes to the
 * header date or default destination are pushed into whichever row editor that list has open.
 * Save, delete, duplicate and export override the base flow, and the public HasSaved flag is set
 * after a save or delete and cleared by the inner list through a callback.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CasesOrders;
using ERP.Core.UserControls.DynaSheetsOrders;
using ERP.Core.UserControls.OrderExpenses;
using ERP.Core.UserControls.SheetsOrders;
using ERP.Core.ViewModels.CustomersDestinations;
using ERP.Core.ViewModels.OrderExpenses;
using ERP.Core.ViewModels.OrderRowsViews;
using ERP.Core.ViewModels.SheetsOrderRows;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Database.DynaSearchs;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Extensions;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Notification.Wpf;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Members used here but not declared, such as Model, DbContext, Window, ValidatorTimer,
    /// DeleteCommand and ExportCommand, are inherited from BaseEditViewModel.
    /// </summary>
    public class DynaSheetsOrderEditViewModel :
     BaseEditViewModel<DynaSheetsOrderModel, Order>
    {
        private bool _isView;
        private CustomersDestinationsDynaSearchListViewModel _customersDestinationsSearchListViewModel;
        private CustomersSearchListViewModel _customersSearchListViewModel;
        /// <summary>
        /// Both combo dictionaries are filled on first read and then kept for the life of the view
        /// model, so later database changes do not show until a new instance is made.
        /// </summary>
        private Dictionary<int, string> _userComboItems;
        private Dictionary<int, string> _countersComboItems;
        /// <summary>
        /// Backing field for the lazily created row list; it receives the IsView value current at
        /// creation time, so changing IsView afterwards does not reach it.
        /// </summary>
        private SheetsOrderRowsInnerEditableListViewModel _sheetsOrderRowsInnerEditableListViewModel;


        /// <summary>
        /// Set to true after a successful save or delete and reset to false when the inner row list
        /// invokes _updateHasSaved.
        /// </summary>
        public bool HasSaved = false;
        private DelegateCommand _openOrderExpensesCommand;
        private DelegateCommand _openOrderNotesSummaryCommand;
        /// <summary>
        /// Guards Export so that overlapping calls return immediately instead of generating a
        /// second PDF.
        /// </summary>
        private bool _isExporting = false;
        private DelegateCommand _copyReferencesCommand;
        /// <summary>
        /// Makes the managed cleanup in Dispose run only on the first call.
        /// </summary>
        private bool disposedValue;
        /// <summary>
        /// Writes through to the entity; the destination search filter reads
        /// Model.Entity.CustomerId when the query runs, so it follows this value.
        /// </summary>
        public int CustomerId { get { return Model.Entity.CustomerId; } set { Model.Entity.CustomerId = value; NotifyPropertyChanged(nameof(CustomerId)); } }

        /// <summary>
        /// Converts between a customer-destination row id, as picked in the search list, and the
        /// plain destination id that Model stores, querying the database on every get and set.
        /// </summary>
        public int? CustomDefaultCustomerDestinationId
        {
            get
            {
                // Null or zero means no default destination, so no query is made.
                if (CustomDefaultDestinationId.IsNullOrZero())
                {
                    return null;
                }

                // A separate short-lived context with AsNoTracking keeps these lookups out of the
                // edit DbContext and its pending changes.
                using var dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                // With no customer chosen (CustomerId 0) the row cannot be resolved and null is
                // returned.
                if (CustomerId != 0)
                {
                    // Expects a non-deleted row linking the two; for customer 12 and destination 5
                    // it returns the id of the row whose CustomerId is 12 and DestinationId is 5,
                    // and First throws if none matches.
                    var customerDestinations = dbContext.CustomersDestinations.AsNoTracking()
                            .Where(x => x.CustomerId == CustomerId && x.DestinationId == CustomDefaultDestinationId && x.IsDeleted == false)
                            .First();

                    return customerDestinations.Id;
                }

                return null;
            }

            set
            {
                // Picking row 40 whose DestinationId is 5 stores 5 through
                // CustomDefaultDestinationId, which also runs that setter's delivery update.
                if (!value.IsNullOrZero())
                {
                    using var dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                    var customerDestinations = dbContext.CustomersDestinations.AsNoTracking()
                        .Where(x => x.Id == value)
                        .First();

                    CustomDefaultDestinationId = customerDestinations.DestinationId;
                }
                else
                {
                    CustomDefaultDestinationId = null;
                }

                NotifyPropertyChanged(nameof(CustomDefaultCustomerDestinationId));
            }
        }

        /// <summary>
        /// When a non-zero destination is set while a new row is open in the inner list, every
        /// delivery of that row's sales row is moved to it; the catalog price is recomputed only if
        /// some delivery actually changed and the open editor is a SheetsOrderRowAddViewModel. Rows
        /// that already exist and null or zero values leave deliveries untouched.
        /// </summary>
        public int? CustomDefaultDestinationId { get { return Model.CustomDefaultDestinationId; } set { Model.CustomDefaultDestinationId = value; if (!Model.CustomDefaultDestinationId.IsNullOrZero() && SheetsOrderRowsInnerEditableListViewModel.CurrentContent != null && SheetsOrderRowsInnerEditableListViewModel.CurrentSheetsOrderRowModel.Entity.IsNew) { bool updatedEntity = false; foreach (var delivery in SheetsOrderRowsInnerEditableListViewModel.CurrentSheetsOrderRowModel.SalesOrderRow.Deliveries) { if (!(delivery.DestinationId == Model.CustomDefaultDestinationId)) { updatedEntity = true; delivery.DestinationId = Model.CustomDefaultDestinationId; } } if (updatedEntity == true && SheetsOrderRowsInnerEditableListViewModel.CurrentContent.DataContext is SheetsOrderRowAddViewModel) { (SheetsOrderRowsInnerEditableListViewModel.CurrentContent.DataContext as SheetsOrderRowAddViewModel)._getAndSetPriceFromSheetsCatalog(); } } NotifyPropertyChanged(nameof(CustomDefaultDestinationId)); } }
        /// <summary>
        /// Created on first access over the entity's ProductionOrderRows with the shared DbContext
        /// and Model; its Window is assigned later in OnWindowSet.
        /// </summary>
        public SheetsOrderRowsInnerEditableListViewModel SheetsOrderRowsInnerEditableListViewModel { get { if (_sheetsOrderRowsInnerEditableListViewModel == null) { _sheetsOrderRowsInnerEditableListViewModel = new SheetsOrderRowsInnerEditableListViewModel(Model.Entity.ProductionOrderRows, DbContext, Model, isView: IsView); _sheetsOrderRowsInnerEditableListViewModel.UpdateHasSaved = _updateHasSaved; } return _sheetsOrderRowsInnerEditableListViewModel; } }
        public bool IsView { get => _isView; set { _isView = value; NotifyPropertyChanged(nameof(IsView)); } }
        /// <summary>
        /// Besides storing the date, pushes it into the open row editor so its lead-time checks use
        /// the new header date.
        /// </summary>
        public DateTime Date { get { return Model.Entity.Date; } set { Model.Entity.Date = value; NotifyPropertyChanged(nameof(Date)); _refreshLeadTimeChecks(); } }
        /// <summary>
        /// Read from application settings as an int on every access and widened to decimal.
        /// </summary>
        public decimal DailyMaxM2 { get { return AppSettings.GetValue<int>("ManufacturingInformations.SheetsOrderDailyMaxM2"); } }
        public decimal CurrentDailyM2 { get { return Model.SheetsOrdersCurrentDailyM2; } }
        /// <summary>
        /// With CurrentDailyM2 150 and DailyMaxM2 600 this gives 15000 / 600 = 25; a zero or
        /// missing maximum yields 0 instead of dividing by zero.
        /// </summary>
        public int CurrentDailyM2Percentage { get { if (!DailyMaxM2.IsNullOrZero()) { return Convert.ToInt32((CurrentDailyM2 * 100) / DailyMaxM2); } return 0; } }

        /// <summary>
        /// Both properties are computed with no setter, so bindings only refresh when this runs; in
        /// this class that happens on each validation tick.
        /// </summary>
        public void NotifyCurrentDailyM2()
        {
            NotifyPropertyChanged(nameof(CurrentDailyM2));
            NotifyPropertyChanged(nameof(CurrentDailyM2Percentage));
        }

        public CustomersDestinationsDynaSearchListViewModel CustomersDestinationsSearchListViewModel
        {
            get
            {
                if (_customersDestinationsSearchListViewModel == null)
                {
                    _customersDestinationsSearchListViewModel =
                        new CustomersDestinationsDynaSearchListViewModel(Window);

                    // Restricts destinations to those belonging to the order's current customer.
                    _customersDestinationsSearchListViewModel.DefaultWhereExpressions.Add(
                        (CustomerDestinationDynaSearchItem x) => x.CustomerId == Model.Entity.CustomerId);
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
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Model.Entity.CustomerId, Window);

                    // Customers whose type equals the configured prospect type id are excluded
                    // from the customer search.
                    var prospectId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.CustomerTypes:Prospect");

                    _customersSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(
                        (Customer x) => x.CustomerTypeId != prospectId);
                }
                return _customersSearchListViewModel;
            }
        }

        public Dictionary<int, string> UserComboItems
        {
            get
            {
                if (_userComboItems == null)
                {
                    using (var model = new UserModel())
                    {
                        // Keys are user ids of non-deleted users; a null username becomes an empty
                        // string.
                        _userComboItems = model.GetEntities(x => x.isDeleted == false, new List<string> { "Role" })
                                       .Select(x => new { Id = x.Id, Description = x.Username ?? "" })
                                       .ToDictionary(x => x.Id, x => x.Description);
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
                    using (var model = new CounterModel())
                    {
                        // Only non-deleted counters for this order's table that have no
                        // ConditionTableFieldId are offered.
                        _countersComboItems = model.GetEntities(x => !x.IsDeleted && x.TableId == this.Model.Table.Id && x.ConditionTableFieldId == null)
                               .Select(x => new { Id = x.Id, Description = x.Description ?? "" })
                               .ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _countersComboItems;
            }
        }

        /// <summary>
        /// True when no number has been assigned yet (empty, or containing ###) and at least two
        /// counters exist; for DocumentNumber "ORD-001" it is false whatever the counter count.
        /// Save raises a change for it because saving can assign the number.
        /// </summary>
        public bool HasMultiCounters => (string.IsNullOrEmpty(Model.Entity.DocumentNumber) || Model.Entity.DocumentNumber.Contains("###")) && CountersComboItems.Count > 1;

        public DelegateCommand OpenOrderExpensesCommand
        {
            get
            {
                if (_openOrderExpensesCommand == null)
                {
                    // The command stays disabled until a customer is set, as CanOpenOrderExpenses
                    // decides.
                    _openOrderExpensesCommand = new DelegateCommand(
                        async (param) => { OpenOrderExpenses(); },
                        (param) => CanOpenOrderExpenses());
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
                    _openOrderNotesSummaryCommand = new DelegateCommand(
                        (param) => OpenOrderNotesSummary());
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
                    _copyReferencesCommand = new DelegateCommand(
                        (param) => CopyReferences());
                }

                return _copyReferencesCommand;
            }
        }

        /// <summary>
        /// The include list eagerly loads production rows, sales rows with their deliveries, and
        /// expenses, which CanDelete, DeleteCommandAction, CopyReferences and CanExport read.
        /// InitializeViewModel runs last, after Model, the view mode and WindowActions are set.
        /// </summary>
        public DynaSheetsOrderEditViewModel(IEditableListViewModel<DynaSheetsOrderModel, Order> editableListViewModel, int sheetsOrderId, bool isView = false) : base(editableListViewModel, sheetsOrderId)
        {
            List<string> includeProperties = new List<string>
            {
                 "ProductionOrderRows",
                 "SalesOrderRows.Deliveries",
                 "OrderExpenses"
            };

            Model = new DynaSheetsOrderModel(sheetsOrderId, DbContext, includeProperties);
            IsView = isView;

            AttachmentsViewModelDataContext.ViewMode = isView;
            WindowActions = new DynaSheetsOrderWindowActions { DataContext = this };
            InitializeViewModel();
        }
        /// <summary>
        /// The inner row list can only get the window once the base has assigned it, so it is
        /// handed over here rather than in the constructor.
        /// </summary>
        public override void OnWindowSet()
        {
            base.OnWindowSet();
            SheetsOrderRowsInnerEditableListViewModel.Window = Window;
        }

        #region Override base methods

        /// <summary>
        /// Each tick re-evaluates the delete and export buttons and the daily m² bindings before
        /// the base tick runs.
        /// </summary>
        public override async Task OnValidationTickElapsed()
        {
            DeleteCommand.RaiseCanExecuteChanged();
            ExportCommand.RaiseCanExecuteChanged();
            NotifyCurrentDailyM2();

            await base.OnValidationTickElapsed();
        }


        /// <summary>
        /// Only non-deleted production rows are checked; deletion needs both no routing status and
        /// no documents, and is never allowed in view mode.
        /// </summary>
        public override bool CanDelete()
        {
            if (OrderModel.HasNoRoutingStatus(Model.Entity.ProductionOrderRows.Where(x => !x.IsDeleted).ToList()) && OrderModel.HasNoDocuments(Model.Entity.ProductionOrderRows.Where(x => !x.IsDeleted).ToList()))
            {
                return !IsView;
            }
            return false;
        }

        /// <summary>
        /// BeforeDelete can cancel. Deliveries that are already on trips get a dedicated yes/no
        /// prompt; otherwise the standard deletion prompt is used. AfterDelete runs whether or not
        /// anything was deleted.
        /// </summary>
        public override async void DeleteCommandAction()
        {
            if (!BeforeDelete())
                return;

            var dialogSettings = new MetroDialogSettings()
            {
                AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text"),
                DialogResultOnCancel = MessageDialogResult.Negative
            };

            // Takes delivery ids from every sales row, with no IsDeleted filter on rows or
            // deliveries.
            var deliveries = Model.Entity.SalesOrderRows.SelectMany(y => y.Deliveries).Select(x => x.Id).ToList();

            List<TripRow> tripRows = DbContext.TripRows.Where(x => !x.IsDeleted && deliveries.Contains(x.DeliveryId)).ToList();

            var canDelete = false;

            if (tripRows.Count > 0)
            {
                var dialogResult = await DialogManager.ShowMessageAsync(Window,
                               App.Resources.GetByKey("Dialogs.ConfirmDeletionDialog.Message.Text"),
                               App.Resources.GetByKey("Default.Messages.DeleteLinkedTripRowsOrCancel.Label"),
                               MessageDialogStyle.AffirmativeAndNegative,
                               dialogSettings);

                if (dialogResult == MessageDialogResult.Affirmative)
                {
                    // Answering yes soft-deletes the linked trip rows by setting IsDeleted on the
                    // entities tracked by DbContext, then allows the order delete.
                    tripRows.ForEach(x => x.IsDeleted = true);

                    canDelete = true;
                }
            }
            else
            {
                canDelete = await DialogsManager.PromptDeletionDialog(Window);
            }

            if (canDelete)
            {
                Delete();
                HasSaved = true;
                Window.Close();
            }

            AfterDelete();
        }

        /// <summary>
        /// Saving is blocked while a row is open in the inner list, since its edits are not
        /// committed yet, and always in view mode.
        /// </summary>
        public override bool CanSave()
        {
            var hasValidData = base.CanSave();

            if (SheetsOrderRowsInnerEditableListViewModel.CurrentContent != null)
            {
                hasValidData = false;
            }
            return hasValidData && !(IsView);

        }

        /// <summary>
        /// Model.Save returns the saved order or null; the snackbar calls go through
        /// Window.Dispatcher.Invoke so they run on the window's thread.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            var order = Model.Save(DbContext);
            NotifyPropertyChanged(nameof(HasMultiCounters));

            if (order != null)
            {
                HasSaved = true;

                Window.Dispatcher.Invoke(() =>
                 {
                     Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                 });

                return true;
            }
            else
            {
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
                });

                return false;
            }
        }


        /// <summary>
        /// Copies the header date onto the order of the open row's sales row, then reruns
        /// CheckSalesLeadTimeDates with false, for both add and edit row editors.
        /// </summary>
        private async void _refreshLeadTimeChecks()
        {
            if (SheetsOrderRowsInnerEditableListViewModel != null && SheetsOrderRowsInnerEditableListViewModel.CurrentContent != null)
            {
                if (SheetsOrderRowsInnerEditableListViewModel.CurrentContent.DataContext is SheetsOrderRowAddViewModel)
                {
                    (SheetsOrderRowsInnerEditableListViewModel.CurrentContent.DataContext as SheetsOrderRowAddViewModel).Model.SalesOrderRow.Order.Date = this.Date;
                    (SheetsOrderRowsInnerEditableListViewModel.CurrentContent.DataContext as SheetsOrderRowAddViewModel).Model.CheckSalesLeadTimeDates(false);
                }
                if (SheetsOrderRowsInnerEditableListViewModel.CurrentContent.DataContext is SheetsOrderRowEditViewModel)
                {
                    (SheetsOrderRowsInnerEditableListViewModel.CurrentContent.DataContext as SheetsOrderRowEditViewModel).Model.SalesOrderRow.Order.Date = this.Date;
                    (SheetsOrderRowsInnerEditableListViewModel.CurrentContent.DataContext as SheetsOrderRowEditViewModel).Model.CheckSalesLeadTimeDates(false);
                }
            }
        }
        #endregion
        /// <summary>
        /// Passed to the inner row list as UpdateHasSaved so that row changes mark the order as not
        /// saved.
        /// </summary>
        private async void _updateHasSaved()
        {
            this.HasSaved = false;
        }

        public override bool CanDuplicate()
        {
            return true;
        }

        /// <summary>
        /// DuplicateAndReturnUnmatched returns the new order and a text; a non-empty text is shown
        /// as a message over the add window. Notes are copied with TableRecordId -1 into the passed
        /// model using the add window's own context, and the current window closes afterwards.
        /// </summary>
        public override void Duplicate(DynaSheetsOrderModel dynaSheetsOrderModel)
        {
            Tuple<Order, string> result = Model.DuplicateAndReturnUnmatched(DbContext);

            var DynaSheetsOrder = new DynaSheetsOrderModel(result.Item1);
            AddWindow addWindow = new AddWindow
               (
                   new DynaSheetsOrderAdd(null, DynaSheetsOrder, true)
               )
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            };

            var dbContextNew = ((DynaSheetsOrderAddViewModel)addWindow.DataContext).DbContext;

            foreach (var note in Model.Notes)
            {

                Note Note = new Note();
                Note.TableRecordId = -1;
                Note.UsageId = note.UsageId;
                Note.Text = note.Text;

                dynaSheetsOrderModel.AddNote(dbContextNew, Note);
            }

            WindowsManager.OpenWindow(addWindow,
                "Orders.OrderAdd.Title.Label",
                OrderRowsViewListViewModel.onClosing);

            if (!string.IsNullOrEmpty(result.Item2))
            {
                DialogManager.ShowMessageAsync(addWindow, App.Resources.GetByKey("Dialogs.OrderRowsWrongBomStatus.Message.Text"), result.Item2);
            }

            Window.Close();
        }

        private void OpenOrderNotesSummary()
        {
            // The notes summary gets the entity and the shared DbContext.
            var notesWindow = new Child(new OrderNotesSummary(Model.Entity, DbContext));
            WindowsManager.OpenWindow(notesWindow, "Entities.Bom.Properties.NotesSummary.Label");
        }
        /// <summary>
        /// Copies the header's customer reference, date and row to every non-deleted production
        /// row, sales row and delivery; deliveries that already have a linked document keep their
        /// values. The open row model is updated too so its editor shows the new values.
        /// </summary>
        private void CopyReferences()
        {
            foreach (var productionOrderRow in Model.Entity.ProductionOrderRows.Where(x => !x.IsDeleted))
            {
                productionOrderRow.CustomerReference = Model.Entity.CustomerReference;
                productionOrderRow.CustomerReferenceDate = Model.Entity.CustomerReferenceDate;
                productionOrderRow.CustomerReferenceRow = Model.Entity.CustomerReferenceRow;
            }

            foreach (var salesOrderRow in Model.Entity.SalesOrderRows.Where(x => !x.IsDeleted))
            {
                salesOrderRow.CustomerReference = Model.Entity.CustomerReference;
                salesOrderRow.CustomerReferenceDate = Model.Entity.CustomerReferenceDate;
                salesOrderRow.CustomerReferenceRow = Model.Entity.CustomerReferenceRow;

                foreach (var delivery in salesOrderRow.Deliveries.Where(x => !x.IsDeleted))
                {
                    using var model = new DeliveryModel(delivery);
                    if (!model.HasLinkedDocument)
                    {
                        delivery.CustomerReference = Model.Entity.CustomerReference;
                        delivery.CustomerReferenceDate = Model.Entity.CustomerReferenceDate;
                        delivery.CustomerReferenceRow = Model.Entity.CustomerReferenceRow;
                    }
                }
            }

            var activeRow = SheetsOrderRowsInnerEditableListViewModel.CurrentSheetsOrderRowModel;
            if (activeRow != null)
            {
                activeRow.CustomerReference = Model.Entity.CustomerReference;
                activeRow.CustomerReferenceRow = Model.Entity.CustomerReferenceRow;
                activeRow.CustomerReferenceDate = Model.Entity.CustomerReferenceDate;
            }

            // Saves immediately, unlike other edits that wait for Save, and SaveChanges commits
            // every pending change in the shared context, not just these references.
            DbContext.SaveChanges();
        }

        /// <summary>
        /// A saved order is also required, and the document number must differ from
        /// DynaSheetsOrderModel.EmptyDocumentNumber.
        /// </summary>
        public override bool CanExport()
        {
            // Only if has sales order rows and documentNumber
            return !Model.Entity.IsNew && Model.Entity.SalesOrderRows.Where(x => !x.IsDeleted).Any() && Model.Entity.DocumentNumber != DynaSheetsOrderModel.EmptyDocumentNumber;
        }

        /// <summary>
        /// Runs only one export at a time: a second call while _isExporting is set returns at once.
        /// The validation timer is stopped while the PDF is built so validation ticks do not run
        /// alongside it, and it is started again once generation returns, or in the catch if it throws.
        /// </summary>
        public override async Task Export()
        {
            if (_isExporting)
            {
                return;
            }

            _isExporting = true;
            ValidatorTimer.Stop();

            try
            {
                // A fresh context means the PDF is built from what is stored in the database, not
                // from unsaved edits in DbContext.
                using var dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                var generationResult = await OrderConfirmationHelper.ExportOrderConfirmationPDF(Model.Entity.Id, Window, dbContext);
                ValidatorTimer.Start();
                // A result of two empty strings means nothing was generated; otherwise Item1 is
                // the attachment path and Item2 the type, and a blank path skips the email.
                if (generationResult != (string.Empty, string.Empty))
                {
                    if (!string.IsNullOrWhiteSpace(generationResult.Item1))
                    {
                        await _sendEmail(generationResult.Item1, generationResult.Item2);
                    }
                }

                // The flag is cleared only after the email step has finished, so a second export
                // cannot start while the mail window is being prepared.
                _isExporting = false;
            }
            catch (Exception ex)
            {
                _isExporting = false;
                ValidatorTimer.Start();
                NotificationAlertManager.Send("", ex.Message, NotificationType.Error);
            }
        }
        /// <summary>
        /// Builds the confirmation email from the model, attachment path and type and opens it in a
        /// modal mail window; a null email opens nothing, and any exception becomes an error
        /// notification.
        /// </summary>
        private async Task _sendEmail(string attachmentPath, string type)
        {
            try
            {
                var email = await OrderConfirmationHelper.BuildConfirmationEmail(this.Model, attachmentPath, type);

                if (email != null)
                {
                    WindowsManager.OpenWindowDialog(new MailWindow(email), this.Window, Resources.Emails_EmailSend_Title_Label);
                }
            }
            catch (Exception ex)
            {
                NotificationAlertManager.Send("", Resources.Default_Messages_SaveError_Snackbar, NotificationType.Error);
            }
        }

        /// <summary>
        /// Expenses are tied to a customer, so CustomerId 0 disables the command.
        /// </summary>
        public bool CanOpenOrderExpenses()
        {
            return this.CustomerId != 0;
        }

        /// <summary>
        /// The dialog edits the entity's OrderExpenses collection through the shared DbContext, in
        /// a centred 600 by 450 child window.
        /// </summary>
        public async Task OpenOrderExpenses()
        {
            var orderExpensesEditableList = new OrderExpensesEditableList();
            orderExpensesEditableList.DataContext = new OrderExpensesInnerEditableListViewModel(Model.Entity.OrderExpenses, DbContext, Model.Entity.Id);
            var childWindow = new Child(orderExpensesEditableList);
            childWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            childWindow.SetStaticDimensions(600, 450);
            WindowsManager.OpenWindowDialog(childWindow, this.Window, ERP.Core.Properties.Resources.ComboBoxes_ProductGroupProductTypes_Items_Expense);
        }




        #region IDisposable Support
        /// <summary>
        /// The base is disposed first, then the owned lists once. Both are reached through their
        /// properties, so either list is created before being disposed if it was never opened.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    CustomersSearchListViewModel.Dispose();
                    _customersSearchListViewModel = null;
                    SheetsOrderRowsInnerEditableListViewModel.Dispose();
                    _sheetsOrderRowsInnerEditableListViewModel = null;
                    _openOrderNotesSummaryCommand = null;
                    _copyReferencesCommand = null;
                }

                disposedValue = true;
            }
        }
        #endregion
    }
}
