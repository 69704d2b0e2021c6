/*
 * Runs the editable list of outbound product transactions for one transaction type. That type is
 * found from the main window's selected submenu, and it both filters the query and titles the
 * windows. The constructor builds the filter, an eager-loading query, a sorter and a 15-row
 * paginator, then calls Filter. Add, edit, trip and pallet windows call Filter again when they
 * close. Printing, row PDF export and sending go through the static _export, which reloads each
 * document from the list's DbContext and renders it with a PDF template. Print copies are also
 * stored as attachments, while sendable copies are only returned as a file path.
 */
#nullable disable
using ERP.Core.Components;
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaProductTransactions;
using ERP.Core.UserControls.DynaProductTransactions.DynaOutboundProductTransactions;
using ERP.Core.UserControls.Trips;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.DynaProductTransactionRows.DynaOutboundProductTransactionRows;
using ERP.Core.ViewModels.DynaProductTransactions.DynaOutboundProductTransactions;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Paginator;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Domain.Utilities.Pdf;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The generic arguments pair the list's row model with the ProductTransaction entity.
    /// ModelBuilder wraps each entity that the paginator loads in a
    /// DynaOutboundProductTransactionModel.
    /// </summary>
    public class DynaOutboundProductTransactionsEditableListViewModel : BaseEditableListViewModel<DynaOutboundProductTransactionModel, ProductTransaction>
    {
        /// <summary>
        /// Caches the transaction type this list is bound to. It is filled on first read of
        /// TransactionTypeModel and then reused by the query filter, the window titles, Add and
        /// _export callers.
        /// </summary>
        private DynaTransactionTypeModel _transactionTypeModel;
        /// <summary>
        /// Each command field is created lazily by its property on first read, so the views binding
        /// to it share one DelegateCommand instance per list.
        /// </summary>
        private DelegateCommand _openTripCommand;
        private DelegateCommand _manageTripCommand;
        private DelegateCommand _palletsToProductTransactionsCommand;
        private DelegateCommand _exportRowPdfCommand;
        private DelegateCommand _sendCommand;
        private DelegateCommand _printSelectedProductTransactionsCommand;
        private DelegateCommand _sendProductTransactionCommand;
        private UserControl _editableListActions;
        private UserControl _editableListSelectableActions;

        public DynaTransactionTypeModel TransactionTypeModel
        {
            get
            {
                // The constructor reads this property, so the list view model can only be built
                // while the main window's DataContext is a MainWindowViewModel with a submenu item
                // selected.
                if (_transactionTypeModel == null)
                {
                    // The selected submenu's entity name is matched exactly against
                    // TransactionTypes.Description. For example, a submenu named X selects the
                    // transaction type whose Description is X. First throws if no type matches.
                    var subMenuName = (((FrameworkElement)CurrentWindow).DataContext as
                        MainWindowViewModel).MenusViewModel.SelectedMenuItem.SelectedMenuItem.MenuItemModel.Entity.Name;

                    // AsNoTracking loads the type detached from DbContext, so later SaveChanges
                    // calls on the list's context do not include it.
                    _transactionTypeModel = new DynaTransactionTypeModel(DbContext.TransactionTypes.AsNoTracking().First(x => x.Description.Equals(subMenuName)));
                }

                return _transactionTypeModel;
            }
            set
            {

            }
        }

        public DelegateCommand OpenTripCommand
        {
            get
            {
                if (_openTripCommand == null)
                {
                    _openTripCommand = new DelegateCommand(param => OpenTrip(param as DynaOutboundProductTransactionModel));
                }

                return _openTripCommand;
            }
        }

        public DelegateCommand ManageTripCommand
        {
            get
            {
                if (_manageTripCommand == null)
                {
                    _manageTripCommand = new DelegateCommand(param => ManageTrip(param as DynaOutboundProductTransactionModel));
                }

                return _manageTripCommand;
            }
        }

        public DelegateCommand PalletsToProductTransactionsCommand
        {
            get
            {
                if (_palletsToProductTransactionsCommand == null)
                {
                    _palletsToProductTransactionsCommand = new DelegateCommand(param => PalletsToProductTransactions());
                }

                return _palletsToProductTransactionsCommand;
            }
        }

        public DelegateCommand ExportRowPdfCommand
        {
            get
            {
                if (_exportRowPdfCommand == null)
                {
                    // The second delegate is the can-execute check, which enables the command only
                    // for a non-null row whose transaction type has ShouldBePrinted set.
                    _exportRowPdfCommand = new DelegateCommand(param => 
                    ExportRowPdf(param), param => CanExportRowPdf(param));
                }

                return _exportRowPdfCommand;
            }
        }

        public DelegateCommand SendCommand
        {
            get
            {
                if (_sendCommand == null)
                {
                    _sendCommand = new DelegateCommand(param =>
                    Send(param), param => CanSend(param));
                }

                return _sendCommand;
            }
        }

        public DelegateCommand PrintSelectedProductTransactionsCommand 
        {
            get
            {
                if (_printSelectedProductTransactionsCommand == null)
                {
                    // The can-execute check is only re-queried when OnValidationTickElapsed raises
                    // RaiseCanExecuteChanged, because row selection changes are not otherwise
                    // reported to the command.
                    _printSelectedProductTransactionsCommand = new DelegateCommand(param => PrintSelectedProductTransactions(),
                        param => CanPrintSelectedProductTransactions()
                        );
                }

                return _printSelectedProductTransactionsCommand;
            }
        }

        public DelegateCommand SendProductTransactionCommand
        {
            get
            {
                if (_sendProductTransactionCommand == null)
                {
                    // SendProductTransactionAsync returns a Task that the command does not await,
                    // so the command returns while the export and mail steps are still running.
                    _sendProductTransactionCommand = new DelegateCommand(
                        param => SendProductTransactionAsync(),
                        param => CanSendProductTransaction()
                        );
                }

                return _sendProductTransactionCommand;
            }
        }

        public override UserControl EditableListActions
        {
            get
            {
                // Built on first read. A value set through the setter replaces it and raises the
                // change notification so the bound view swaps in the new control.
                if (_editableListActions == null)
                {
                    _editableListActions = new DynaOutboundProductTransactionsEditableListActions();
                }

                return _editableListActions;
            }
            set
            {
                _editableListActions = value;
                NotifyPropertyChanged(nameof(EditableListActions));
            }
        }

        public override UserControl EditableListSelectableActions
        {
            get
            {
                if (_editableListSelectableActions == null)
                {
                    // The selectable-actions control receives this view model, so its buttons can
                    // bind to the commands above.
                    _editableListSelectableActions = new DynaOutboundProductTransactionsEditableListSelectableActions(this);
                }

                return _editableListSelectableActions;
            }
            set
            {
                _editableListSelectableActions = value;
                NotifyPropertyChanged(nameof(EditableListSelectableActions));
            }
        }

        public DynaOutboundProductTransactionsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            /// Build filters: control and definition of filter
            FilterViewModel = new DynaOutboundProductTransactionsFilterViewModel(
                () => Filter(), 
                TransactionTypeModel
                );

            /// Build queryBuilder with all non-navigation properties and the relation with first level navigation properties of the entity
            List<string> relatedProperties = new List<string>()
            {
                nameof(ProductTransaction.TransactionType),
                nameof(ProductTransaction.Customer),
                nameof(ProductTransaction.Deposit),
                nameof(ProductTransaction.Supplier),
                nameof(ProductTransaction.Machine),
                nameof(ProductTransaction.PaymentMethod),
                nameof(ProductTransaction.CarriageType),
                nameof(ProductTransaction.TransportType),
                nameof(ProductTransaction.StateIdComboBoxItem),
                nameof(ProductTransaction.Currency),
                nameof(ProductTransaction.HolderDeposit),
                nameof(ProductTransaction.Carrier),
                nameof(ProductTransaction.Carrier) + "." + nameof(ProductTransaction.Supplier),
                nameof(ProductTransaction.Carrier) + "." + nameof(ProductTransaction.Supplier) + "." + nameof(Supplier.City),
                nameof(ProductTransaction.InvoiceCustomer),
                nameof(ProductTransaction.SubCarrier),
                nameof(ProductTransaction.Deadline),
                nameof(ProductTransaction.Destination),
                nameof(ProductTransaction.Destination) + "." + nameof(Destination.City),
                nameof(ProductTransaction.Destination) + "." + nameof(Destination.City) + "." + nameof(City.Province),
                nameof(ProductTransaction.Currency),
                nameof(ProductTransaction.Trip),
                nameof(ProductTransaction.Driver),
                nameof(ProductTransaction.ProductTransactionRows) + "." + nameof(ProductTransactionRow.Delivery) + "." + nameof(ProductTransactionRow.Delivery.SalesOrderRow) + "." + nameof(ProductTransactionRow.Delivery.SalesOrderRow.Order)
            };

            // The query starts from all ProductTransactions with the includes above. Filter and
            // sort conditions are added on top of it.
            IQueryBuilder<ProductTransaction> queryBuilder = new QueryBuilder<ProductTransaction>(
                DbContext.ProductTransactions,
            includes: relatedProperties);

            // The lambda reads TransactionTypeModel whenever the expression is evaluated. It keeps
            // every page, and every export query derived from it, limited to this list's
            // transaction type.
            queryBuilder.DefaultWhereExpressions.Add(entity => entity.TransactionTypeId == TransactionTypeModel.Entity.Id);

            /// Build sorter with all the properties to sort and its default sort direction and priority
            var sortableFields = new List<SortableField<ProductTransaction>>
            {
                new SortableField<ProductTransaction>(entity => entity.DocumentNumber, 2, 1),
                new SortableField<ProductTransaction>(entity => entity.DocumentDate, 2, 0),
                new SortableField<ProductTransaction>(entity => entity.TransportDateTime, 0, 0),
                new SortableField<ProductTransaction>(entity => entity.Customer.Name1),
                new SortableField<ProductTransaction>(entity => entity.Supplier.Name1),
                new SortableField<ProductTransaction>(entity => entity.HolderDeposit.Description),
                new SortableField<ProductTransaction>(entity => entity.Deposit.Description),
                new SortableField<ProductTransaction>(entity => entity.Destination.Name1),
                new SortableField<ProductTransaction>(entity => entity.Plant.Name1),
                new SortableField<ProductTransaction>(entity => entity.PaymentMethod.Description),
                new SortableField<ProductTransaction>(entity => entity.CarriageType.Description),
                new SortableField<ProductTransaction>(entity => entity.TransportType.Description),
                new SortableField<ProductTransaction>(entity => entity.Discount1),
                new SortableField<ProductTransaction>(entity => entity.Discount2),
                new SortableField<ProductTransaction>(entity => entity.StateIdComboBoxItem.SortIndex),
                new SortableField<ProductTransaction>(entity => entity.Currency.Code),
                new SortableField<ProductTransaction>(entity => entity.ExchangeRateValue),
                new SortableField<ProductTransaction>(entity => entity.Destination.Name1),
                new SortableField<ProductTransaction>(entity => entity.InvoiceCustomer.Name1),
                new SortableField<ProductTransaction>(entity => entity.Carrier.Description),
                new SortableField<ProductTransaction>(entity => entity.SubCarrier.Description),
                new SortableField<ProductTransaction>(entity => entity.Deadline.Description),
                new SortableField<ProductTransaction>(entity => entity.SalesAgent.Description),
                new SortableField<ProductTransaction>(entity => entity.ExternalDocumentNumber),
                new SortableField<ProductTransaction>(entity => entity.Trip.DocumentNumber),
                new SortableField<ProductTransaction>(entity => entity.InvoiceNumber),
                new SortableField<ProductTransaction>(entity => entity.InvoiceDate),
                new SortableField<ProductTransaction>(entity => entity.Driver.Name1),
                new SortableField<ProductTransaction>(entity => entity.Customer.Code),
                new SortableField<ProductTransaction>(entity => entity.Supplier.Code),
                new SortableField<ProductTransaction>(entity => entity.HolderDeposit.Code),
            };
            Sorter<ProductTransaction> sorter = new Sorter<ProductTransaction>(sortableFields);

            /// Build default Paginator
            Paginator = new Paginator<ProductTransaction>(
                queryBuilder,
                pageSize: 15,
                pagesDisplayLimit: 7,
                sorter);

            //// Apply default filter
            Filter();
        }

        public override Task OnValidationTickElapsed()
        {
            // Selection changes are not reported to these two commands, so the periodic validation
            // tick re-evaluates their can-execute state before the base tick work runs.
            PrintSelectedProductTransactionsCommand.RaiseCanExecuteChanged();
            SendProductTransactionCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);

            /// Open DynaOutboundProductTransactionsEditableList window in single window
            var editableList = new DynaOutboundProductTransactionsEditableList();
            (editableList.DataContext as DynaOutboundProductTransactionsEditableListViewModel).TransactionTypeModel = TransactionTypeModel;
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(editableList))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            }, TransactionTypeModel.Entity.Description);
        }

        public override void Add(object param)
        {
            // The new entity is pre-bound to this list's transaction type, so the add form and the
            // default query filter agree on it.
            ProductTransaction entity = new ProductTransaction
            {
                TransactionTypeId = TransactionTypeModel.Entity.Id
            };
            var modelView = new AddWindow(new DynaOutboundProductTransactionAdd(
                this,
                new DynaOutboundProductTransactionModel(entity)))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            };
            // _addCallBack is passed as the closing handler, so it decides whether the add window
            // may close and whether the list is refreshed.
            WindowsManager.OpenWindow(modelView,
                $"{App.Resources.GetByKey("ProductTransactions.Add.Title.Label")} {TransactionTypeModel.Entity.Description}", _addCallBack);
        }

        /// <summary>
        /// Handles closing of the add window. A document that was never stored (Id null or zero) or
        /// was saved closes normally, and a saved one refreshes the list. A stored but unsaved
        /// document keeps the window open and offers deletion unless later movements exist.
        /// </summary>
        private async void _addCallBack(object sender, System.ComponentModel.CancelEventArgs e)
        {
            AddWindow window = sender as AddWindow;
            DynaOutboundProductTransactionAddViewModel model = (window.DataContext as DynaOutboundProductTransactionAddViewModel);
            if (model.Model.Entity.Id.IsNullOrZero() || model.IsSaved)
            {
                if (model.IsSaved)
                {
                    Filter();
                }

                return;
            }

            // The close is cancelled before the first await. The handler is async void, so the
            // Closing event reads e.Cancel as soon as the handler yields, and setting it after an
            // await would let the window close anyway.
            e.Cancel = true;
            if (ProductTransactionHelpers.HasLaterMovements(model.Model.Entity.Id) == false)
            {
                MetroDialogSettings settings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                    NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text"),
                };
                MessageDialogResult response = await DialogManager.ShowMessageAsync(window,
                    $"{App.Resources.GetByKey("Default.Messages.CancelAdd.Label")}",
                    "",
                    MessageDialogStyle.AffirmativeAndNegative,
                    settings
                    );
                if (response == MessageDialogResult.Affirmative)
                {
                    /// Delete
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The delete uses a short-lived context on the selected connection string,
                        // separate from the list's DbContext, and that context is disposed right
                        // after.
                        model.Model.Delete(dbContext);
                    }

                    // Both Closing handlers are detached first, so Close does not re-enter this
                    // method or the window's own closing check and cancel itself again.
                    window.Closing -= _addCallBack;
                    window.Closing -= window.DynaWindow_Closing;
                    window.Close();
                }
            }
            else
            {
                // With later movements the document is kept and the window stays open, because
                // e.Cancel is already true. Only a close-only notice is shown.
                MetroDialogSettings settings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Close.Button.Text"),
                };
                MessageDialogResult response = await DialogManager.ShowMessageAsync(window,
                    $"{App.Resources.GetByKey("Default.Tooltips.DeleteDisabled.Text")}",
                    $"{App.Resources.GetByKey("Default.Tooltips.LaterMovementsFound.Text")}",
                    MessageDialogStyle.Affirmative,
                    settings
                    );
            }
        }

        public override bool CanEdit(DynaOutboundProductTransactionModel model)
        {
            // A null model disables editing. For any other model the method returns true.
            if (model == null)
            {
                return false;
            }

            // Raising IsDocumentLocked here makes bindings re-read the lock state every time the
            // command checks whether it can execute.
            model.NotifyPropertyChanged(nameof(model.IsDocumentLocked));
            return true;
        }

        public override void Edit(DynaOutboundProductTransactionModel model)
        {
            DynaWindow window = null;

            // CanOpen decides three outcomes: blocked, which shows only the first message;
            // view-only, which shows every message; or editable.
            bool canOpen = DynaOutboundProductTransactionModel.CanOpen(model.Entity.Id, out bool mustBeOpenedAsViewOnly, out List<string> messages);
            if (!canOpen)
            {
                // Only the first message is shown when opening is refused, and no window is
                // created.
                NotificationAlertManager.Send(Properties.Resources.Default_Messages_Warning_Label, messages.First(), Notification.Wpf.NotificationType.Warning);
                return;
            }

            DynaOutboundProductTransactionEdit dynaOutboundProductTransactionEdit = new DynaOutboundProductTransactionEdit(this, model.Entity.Id);
            string viewTitlePrefix = string.Empty;
            if (mustBeOpenedAsViewOnly == true)
            {
                /// View only
                window = new ViewWindow(dynaOutboundProductTransactionEdit);
                viewTitlePrefix = $"{App.Resources.GetByKey("ProductTransactions.View.Title.Label")} ";

                foreach (string message in messages)
                {
                    NotificationAlertManager.Send(Properties.Resources.Default_Messages_Warning_Label, message, Notification.Wpf.NotificationType.Warning);
                }
            }
            else
            {
                /// Editable
                if (CustomizedCode.IsPapelera() == true && (model.Entity.StateId != DynaOutboundProductTransactionModel.EditingStateId))
                {
                    (dynaOutboundProductTransactionEdit.DataContext as DynaOutboundProductTransactionEditViewModel).CanViewSwitchMode = true;
                    window = new ViewWindow(dynaOutboundProductTransactionEdit);
                    viewTitlePrefix = $"{App.Resources.GetByKey("ProductTransactions.View.Title.Label")} ";
                }
                else
                {
                    window = new EditWindow(dynaOutboundProductTransactionEdit);
                    viewTitlePrefix = $"{App.Resources.GetByKey("ProductTransactions.Edit.Title.Label")} ";
                }
            }

            window.WindowState = WindowState.Maximized;
            window.SizeToContent = SizeToContent.Manual;

            model.NotifyPropertyChanged(nameof(model.IsDocumentLocked));
            // Filter runs when the window closes, so edits made there show up in the list.
            WindowsManager.OpenWindow(window, viewTitlePrefix + TransactionTypeModel.Entity.Description, () => Filter());
        }

        public override DynaOutboundProductTransactionModel ModelBuilder(ProductTransaction entity = null)
        {
            return new DynaOutboundProductTransactionModel(entity);
        }

        #region OPENERS
        /// <summary>
        /// Opens a transaction outside any list: the edit control gets a null parent, and closing
        /// does not refresh anything. canEdit false forces view-only mode, but warning messages
        /// appear only when CanOpen itself demands view-only.
        /// </summary>
        public static void OpenDynaOutboundProductTransactionEditWindow(DynaOutboundProductTransactionModel model, bool canEdit = true)
        {
            DynaWindow window = null;

            /// If this outbound can't be opened in edit it is opened in VIEW ONLY mode, warning the user
            bool canOpen = DynaOutboundProductTransactionModel.CanOpen(model.Entity.Id, out bool mustBeOpenedAsViewOnly, out List<string> messages);
            if (!canOpen)
            {
                NotificationAlertManager.Send(Properties.Resources.Default_Messages_Warning_Label, messages.First(), Notification.Wpf.NotificationType.Warning);
                return;
            }

            DynaOutboundProductTransactionEdit dynaOutboundProductTransactionEdit = new DynaOutboundProductTransactionEdit(null, model.Entity.Id);
            string viewTitlePrefix = string.Empty;
            if (mustBeOpenedAsViewOnly == true || canEdit == false)
            {
                /// View only
                window = new ViewWindow(dynaOutboundProductTransactionEdit);
                viewTitlePrefix = $"{App.Resources.GetByKey("ProductTransactions.View.Title.Label")} ";

                if (mustBeOpenedAsViewOnly == true)
                {
                    foreach (string message in messages)
                    {
                        NotificationAlertManager.Send(Properties.Resources.Default_Messages_Warning_Label, message, Notification.Wpf.NotificationType.Warning);
                    }
                }
            }
            else
            {
                /// Editable
                if (CustomizedCode.IsPapelera() == true && (model.Entity.StateId != DynaOutboundProductTransactionModel.EditingStateId))
                {
                    (dynaOutboundProductTransactionEdit.DataContext as DynaOutboundProductTransactionEditViewModel).CanViewSwitchMode = true;
                    window = new ViewWindow(dynaOutboundProductTransactionEdit);
                    viewTitlePrefix = $"{App.Resources.GetByKey("ProductTransactions.View.Title.Label")} ";
                }
                else
                {
                    window = new EditWindow(dynaOutboundProductTransactionEdit);
                    viewTitlePrefix = $"{App.Resources.GetByKey("ProductTransactions.Edit.Title.Label")} ";
                }
            }

            window.WindowState = WindowState.Maximized;
            window.SizeToContent = SizeToContent.Manual;

            // The title uses the model's own transaction type rather than a list's, because no
            // list view model is involved here.
            WindowsManager.OpenWindow(window, viewTitlePrefix + model.TransactionTypeModel.Entity.Description);
        }

        /// <summary>
        /// Loads the model by id in a private context. The edit control only receives the id, and
        /// the window opens before the using blocks dispose the model and context.
        /// </summary>
        public static void OpenDynaOutboundProductTransactionEditWindow(int outboundId)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            using (DynaOutboundProductTransactionModel model = new DynaOutboundProductTransactionModel(outboundId, dbContext))
            {
                OpenDynaOutboundProductTransactionEditWindow(model);
            }
        }
        #endregion

        private bool CanExportRowPdf(object model)
        {
            // Enables the row PDF export only for a non-null row whose transaction type has
            // ShouldBePrinted set.
            return model != null && (model as DynaOutboundProductTransactionModel).TransactionTypeModel.Entity.ShouldBePrinted;
        }

        public async void ExportRowPdf (object model)
        {
            // When this list has no Window, the dialogs are parented to the application's main
            // window, cast to MetroWindow.
            await DynaOutboundProductTransactionEditViewModel.TryExport(
                model as DynaOutboundProductTransactionModel,
                DbContext, 
                Window ?? System.Windows.Application.Current.MainWindow as MetroWindow, null, null, true);
        }

        public bool CanSend(object model)
        {
            // Same rule as CanExportRowPdf: the row must be non-null and its transaction type must
            // have ShouldBePrinted set.
            return model != null && (model as DynaOutboundProductTransactionModel).TransactionTypeModel.Entity.ShouldBePrinted;
        }

        public async void Send(object model)
        {
            await DynaOutboundProductTransactionEditViewModel.Send(
                model as DynaOutboundProductTransactionModel,
                DbContext,
                Window ?? System.Windows.Application.Current.MainWindow as MetroWindow, null, null);
        }

        public override bool IsExportEnabled
        {
            get
            {
                // Export is available exactly when the user has the Excel export permission,
                // whatever the list contents.
                return CanExportExcelPermission;
            }
        }

        public override void Export()
        {
            /// Criar ViewModel Excel
            DynaExportViewModel<DynaOutboundProductTransactionRowModel, ProductTransactionRow> dynaOutboundProductTransactionRowsExportViewModel =
                new DynaOutboundProductTransactionRowsExportViewModel(
                    DynaOutboundProductTransactionRowsExportViewModel.LoadDynaOutboundProductTransactionRowsExportViewModel(this.Paginator.QueryBuilder.Query)
                    );

            /// Open Excel
            DynaExportWindow excelExportWindow = new DynaExportWindow(dynaOutboundProductTransactionRowsExportViewModel);
            WindowsManager.OpenWindowDialog(excelExportWindow, Window, "EXPORT EXCEL");
        }

        public bool CanPrintSelectedProductTransactions()
        {
            // Requires the page load to have finished successfully and at least one loaded row to
            // be selected. Before the load completes the result is false, without reading Result.
            return ModelsListAsync.IsSuccessfullyCompleted
                && ModelsListAsync.Result.Any(x => x.IsSelected);
        }

        /// <summary>
        /// Renders each selected document in print mode, with TransportType copies and the file
        /// stored as an attachment. The documents are processed one after another behind an
        /// indeterminate progress dialog, and the resulting files are passed to StartAll.
        /// </summary>
        public async void PrintSelectedProductTransactions()
        {
            if (!ModelsListAsync.IsSuccessfullyCompleted)
                return;

            ProgressDialogController loader = await (System.Windows.Application.Current.MainWindow as MetroWindow).ShowProgressAsync(string.Empty, string.Empty, false);
            loader.SetIndeterminate();
            try
            {
                List<DynaOutboundProductTransactionModel> selectedOutbounds = ModelsListAsync.Result.Where(x => x.IsSelected).ToList();

                List<string> filePaths = new List<string>();
                foreach (DynaOutboundProductTransactionModel model in selectedOutbounds)
                {
                    // _export is awaited per document, so exports run one after another on the
                    // list's DbContext rather than concurrently.
                    filePaths.Add(await _export(model, DbContext, null, false));
                }

                await loader.CloseAsync();
                filePaths.StartAll();
            }
            catch
            {
            }
        }

        private bool CanSendProductTransaction()
        {
            // Sending also requires that no loaded row, selected or not, has a DocumentNumber
            // equal to the literal "#######", on top of the print conditions.
            return ModelsListAsync.IsSuccessfullyCompleted
                && !ModelsListAsync.Result.Any(x => x.Entity.DocumentNumber == "#######")
                && CanPrintSelectedProductTransactions();
        }

        public async Task SendProductTransactionAsync()
        {
            try
            {
                // The address type id that marks an address book detail for this check is read
                // from AppSettings.
                int DDTValue = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.AddressBookCustomerAddressTypes:DespatchAdviceValue");
                List<DynaOutboundProductTransactionModel> selectedOutbounds = ModelsListAsync.Result.Where(x => x.IsSelected).ToList();
                List<string> filePaths = new List<string>();

                foreach (DynaOutboundProductTransactionModel model in selectedOutbounds)
                {
                    /// Verify if has an pricing address
                    if (model.IsHolderIsCustomer == true)
                    {
                        // Customer and destination are read in a short-lived, non-tracking
                        // context, so these lookups leave the list's DbContext untouched.
                        using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            Customer customer = dbContext.Customers.Include(nameof(Customer.AddressBooks))
                                .Include(nameof(Customer.AddressBooks) + "." + nameof(AddressBook.AddressBookDetails)).Where(x => x.Id == model.Entity.CustomerId)
                                .AsNoTracking().FirstOrDefault();
                            Destination destination = dbContext.Destinations.Include(nameof(Destination.AddressBooks))
                                .Include(nameof(Destination.AddressBooks) + "." + nameof(AddressBook.AddressBookDetails)).Where(x => x.Id == model.Entity.DestinationId)
                                .AsNoTracking().FirstOrDefault();
                            /// Verify if Customer has default address book with document id value equal to DDT

                            if ((!model.Entity.CustomerId.IsNullOrZero() && customer.AddressBooks.Where(x => !x.IsDeleted).SelectMany(x => x.AddressBookDetails).Any(x => x.AddressTypeId == DDTValue))
                            || (!model.Entity.DestinationId.IsNullOrZero() && destination.AddressBooks.Where(x => !x.IsDeleted).SelectMany(x => x.AddressBookDetails).Any(x => x.AddressTypeId == DDTValue)))
                            {
                                switch (System.Windows.MessageBox.Show(App.Resources.GetByKey("OutboundProductTransactions.OutboundProductTransaction.ConfirmSendPriceEmail.Label"), "", System.Windows.MessageBoxButton.YesNo))
                                {
                                    case MessageBoxResult.Yes:
                                        // Yes sends a separate priced copy by mail before the
                                        // normal send. No skips only that extra mail.
                                        await _sendPriceEmail(model);
                                        break;
                                    case MessageBoxResult.No:
                                        break;
                                }
                            }
                        }
                    }

                    // Every selected document is then exported as a sendable copy, and one mail
                    // window per document is opened with that file attached.
                    string filePath = await _export(model, DbContext, null, true);
                    _sendEmail(model, filePath, "MainWindow_DialogHost");
                }
            }
            catch (Exception)
            {
            }
        }
        private async Task _sendPriceEmail(DynaOutboundProductTransactionModel productTransactionModel)
        {
            try
            {
                // Exports a sendable copy with prices visible and sends it directly through
                // App.MailSender, without showing a mail window.
                string priceDDTPath = await _export(productTransactionModel, DbContext, null, true, shouldSeePrice: true);
                EmailModel emailModel = productTransactionModel.BuildPriceEmail(priceDDTPath);
                App.MailSender.Send(emailModel.Entity);
            }
            catch
            {
            }
        }
        private void _sendEmail(DynaOutboundProductTransactionModel productTransactionModel, string attachmentPath, string dialogHostIdentifier = null)
        {
            // The e-mail content comes from the model's BuildEmail, with the exported file as its
            // only attachment.
            EmailModel emailModel = productTransactionModel.BuildEmail(new List<string>() { attachmentPath } );
            WindowsManager.OpenWindowDialog(new MailWindow(emailModel), Window, Properties.Resources.Emails_EmailSend_Title_Label);
        }

        /// <summary>
        /// Turns one document into a PDF file path, or null when an exception occurs. sendableCopy
        /// true produces one fresh copy and never stores an attachment. Otherwise the copy count
        /// follows the TransportType, and the file is attached to the document.
        /// </summary>
        private static async Task<string> _export(DynaOutboundProductTransactionModel model, ErpDatabaseContainer sourceDbContext, DynaOutboundProductTransactionEditViewModel editViewModel, bool sendableCopy = false, bool shouldSeePrice = false, Action<string> callback = null)
        {
            try
            {
                // ShouldSeePrice is set on the caller's model and again on any freshly loaded
                // copy, because the copies are separate instances loaded from sourceDbContext.
                model.ShouldSeePrice = shouldSeePrice;
                IEnumerable<DynaOutboundProductTransactionModel> copies;
                if (sendableCopy)
                {
                    /// If it's an DDT
                    copies = new List<DynaOutboundProductTransactionModel>()
                    {
                        new DynaOutboundProductTransactionModel(model.Entity.Id, sourceDbContext, DynaOutboundProductTransactionModel.DefaultIncludes)
                    };
                    copies.First().ShouldSeePrice = shouldSeePrice;
                }
                else if (!model.Entity.TransportTypeId.IsNullOrZero())
                {
                    /// If transport type has copies number greater than 1, must specify how many copies must be generated
                    int copiesNumber = model.Entity.TransportType.CopiesNumber;
                    List<string> copiesDescriptions = model.Entity.TransportType.CopiesDescriptions.Split(';').ToList();
                    copies = model.MakeDdtCopiesFor(copiesDescriptions, copiesNumber, sourceDbContext);
                }
                else
                {
                    // With no transport type there is a single copy, loaded with DefaultIncludes
                    // like the sendable case.
                    copies = new List<DynaOutboundProductTransactionModel>()
                    {
                        new DynaOutboundProductTransactionModel(model.Entity.Id, sourceDbContext, DynaOutboundProductTransactionModel.DefaultIncludes)
                    };
                }

                PdfExporter<ProductTransaction> productTransactionPdfExporter = new PdfExporter<ProductTransaction>()
                {
                    DataSource = copies
                };

                // Template choice, in order: the transaction type's own template, then the first
                // template of type "ProductTransaction". For the division transaction type under
                // IsTelriria, "F1ProductTransaction" replaces either choice, because it is applied
                // last.
                PdfTemplate pdfTemplate = null;
                if (!model.TransactionTypeModel.Entity.PdfTemplateId.IsNullOrZero())
                {
                    pdfTemplate = sourceDbContext.PdfTemplates.FirstOrDefault(x => x.Id == model.TransactionTypeModel.Entity.PdfTemplateId);
                }
                else
                {
                    pdfTemplate = sourceDbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "ProductTransaction");
                }
                if (CustomizedCode.IsTelriria() && model.TransactionTypeModel.Entity.Id == DivisionHelper.DivisionTransactionTypeId)
                {
                    pdfTemplate = sourceDbContext.PdfTemplates.FirstOrDefault(x => x.Name == "F1ProductTransaction");

                }
                PdfTemplateModel pdfTemplateModel = new PdfTemplateModel(pdfTemplate);

                // The attachment type named "OutboundProductTransaction" supplies the output
                // folder through AbsoluteBasePath, which is null when the type is missing, and the
                // id for the stored attachment.
                AttachmentType attachmentType = sourceDbContext.AttachmentTypes.FirstOrDefault(x => x.Name == "OutboundProductTransaction");

                Progress<int> progress = new Progress<int>();
                string filename = await Exporter.ExportTask(productTransactionPdfExporter, pdfTemplateModel, attachmentType?.AbsoluteBasePath, null, progress);

                // Page numbering receives the number of copies, so each copy in the single file is
                // numbered as its own document.
                PdfUtils.SetPageNumbers(filename, copies.Count(), App.Resources);

                if (!sendableCopy)
                {
                    if (attachmentType == null)
                    {
                        // The missing-attachment notice is queued on the UI dispatcher. The PDF is
                        // still produced and returned, just not stored as an attachment.
                        await System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MainWindow.Snackbar.MessageQueue.Enqueue("Allegato non aggiunto: Crea un Tipo di Allegato di nome OutboundProductTransaction");
                        }));
                    }
                    else
                    {
                        var attachment = AttachmentModel.Build(filename, attachmentType.Id);
                        model.AddAttachment(sourceDbContext, attachment);
                        // SaveChangesAsync commits every pending change tracked by
                        // sourceDbContext, which for the list callers is the list's shared
                        // DbContext, not only the new attachment.
                        await sourceDbContext.SaveChangesAsync();
                    }
                }
                
                return filename;
            }
            catch (Exception e)
            {
                // On any exception the user sees a generic snackbar message, the details go to the
                // console, and callers receive null instead of a path.
                MainWindow.Snackbar.MessageQueue.Enqueue($"Could not export data");
                Console.WriteLine(e.ToString());
                return null;
            }
        }

        public void OpenTrip(DynaOutboundProductTransactionModel selectedModel)
        {
            // Does nothing when the row has no trip. Otherwise the trip editor opens by id.
            if (!selectedModel.Entity.TripId.IsNullOrZero())
            {
                WindowsManager.OpenWindow(new EditWindow(new TripEdit(selectedModel.Entity.TripId.Value)), "Trips.TripEdit.Title.Label");
            }
        }

        public void ManageTrip(DynaOutboundProductTransactionModel outboundProductTransactionModel)
        {
            // Opens the trip management dialog for this document. The dialog is fixed at 1000 by
            // 300, centered, and cannot be maximized, and it gets this list as its parent.
            Child child = new Child(new DynaOutboundProductTransactionManageTrip(this, outboundProductTransactionModel.Entity.Id));
            child.ShowMaxRestoreButton = false;
            child.SetStaticDimensions(1000, 300);
            child.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            child.WindowState = WindowState.Normal;

            WindowsManager.OpenWindowDialog(child, Window, "ProductTransactions.Edit.Title.Label");
        }

        public void PalletsToProductTransactions()
        {
            // Opens the pallet window for this list's transaction type, and Filter runs when it
            // closes to show the transactions it produced.
            WindowsManager.OpenWindow(
                new Child(new DynaOutboundProductTransactionsPalletsToProductTransactions(this.TransactionTypeModel.Entity.Id))
                {
                    Width = 1000,
                    Height = 800
                },
                "Views.MainWindow.Menu.Items.FiredProductTransactions.Text", () => this.Filter());
        }

        /// <summary>
        /// Deletes a document confirmed from the list; one with later movements is kept, and the
        /// user is told why, as when a new document is discarded.
        /// </summary>
        public override void Delete(DynaOutboundProductTransactionModel model)
        {
            if (ProductTransactionHelpers.HasLaterMovements(model.Entity.Id))
            {
                // The dialog task is discarded, so the method returns at once. The list is neither
                // changed nor refreshed.
                _ = MahApps.Metro.Controls.Dialogs.DialogManager.ShowMessageAsync(CurrentWindow, App.Resources.GetByKey("Default.Tooltips.DeleteDisabled.Text"), App.Resources.GetByKey("Default.Tooltips.LaterMovementsFound.Text"));
                return;
            }
            // Deletes through the list's DbContext, then reloads the page so the removed row
            // disappears.
            model.Delete(DbContext);
            Filter();
        }
    }
}
