/*
 * Drives the paged, editable list of inbound product transactions for a single transaction type.
 * The type is found by matching the name of the selected submenu against transaction type
 * descriptions. The constructor wires a filter view model, a query limited to that type with
 * eager-loaded navigations, a sorter and a paginator, then loads the list. Add, edit, trip
 * management and the two import actions each open a window, and most of them refresh the list
 * through Filter when it closes. A newly added document that was stored but not saved is guarded
 * on close: the user may delete it, or is told why it cannot be deleted. The list's Delete
 * likewise refuses documents that have later movements.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ERP.Core.Models;
using ERP.Database;
using ERP.Core.Models;
using System.Linq.Expressions;
using ERP.Core.UserControls.DynaProductTransactions;
using ERP.Core.UserControls.DynaProductTransactions.DynaInboundProductTransactions;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Core.ViewModels.DynaProductTransactions.DynaInboundProductTransactions;
using ERP.Domain.Components.Paginator;
using ERP.Core.Interfaces;
using System.Windows.Controls;
using ERP.Domain.Helpers;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Windows;
using MahApps.Metro.Controls;
using ERP.Domain.Components.NotificationAlert;
using DynaConnect.WebOrd;
using ERP.Domain.Components.Queries;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Components.Sorter;

namespace ERP.Core.ViewModels
{
    public class DynaInboundProductTransactionsEditableListViewModel : BaseEditableListViewModel<DynaInboundProductTransactionModel, ProductTransaction>
    {
        #region --- B I N D I N G -------------------------------------------------------

        /// <summary>
        /// On first read, looks up the transaction type named by the current submenu and caches it.
        /// The setter stores nothing, so the value always comes from this lookup.
        /// </summary>
        public DynaTransactionTypeModel TransactionTypeModel
        {
            get
            {
                if (_transactionTypeModel == null)
                {
                    // Requires the current window's DataContext to be a MainWindowViewModel with a
                    // submenu selected two levels deep. With the as cast, any other DataContext
                    // yields null and the dereference throws.
                    string subMenuName = (CurrentWindow.DataContext as MainWindowViewModel).MenusViewModel.SelectedMenuItem.SelectedMenuItem.MenuItemModel.Entity.Name;

                    // The entity is read without change tracking. First throws when no description
                    // equals the submenu name, so every list built here needs a matching
                    // transaction type row.
                    _transactionTypeModel = new DynaTransactionTypeModel(DbContext.TransactionTypes.AsNoTracking().First(x => x.Description.Equals(subMenuName)));
                }
                return _transactionTypeModel;
            }
            set { }
        }

        public DelegateCommand ManageTripCommand
        {
            get
            {
                // The command parameter is cast to the row model with as and handed to ManageTrip.
                // A parameter of any other type arrives there as null.
                if (_manageTripCommand == null)
                    _manageTripCommand = new DelegateCommand(delegate (object param) { ManageTrip(param as DynaInboundProductTransactionModel); });
                return _manageTripCommand;
            }
        }

        public DelegateCommand DynaOrdImportCommand
        {
            get
            {
                // Enabled only while WebordManager.IsDynaOrdEnabled is true; the check runs
                // whenever WPF re-queries CanExecute.
                if (_dynaOrdImportCommand == null)
                    _dynaOrdImportCommand = new DelegateCommand(param => DynaOrdImport(), param => CanDynaOrdImport());
                return _dynaOrdImportCommand;
            }
        }

        public DelegateCommand TrayAssemblyImportCommand
        {
            get
            {
                // Enabled only while TrayAssemblyHelper.IsActive is true.
                if (_trayAssemblyImportCommand == null)
                    _trayAssemblyImportCommand = new DelegateCommand(param => TrayAssemblyImport(), param => CanTrayAssemblyImport());
                return _trayAssemblyImportCommand;
            }
        }

        public override UserControl EditableListActions
        {
            get
            {
                // Builds the type-specific action bar on first read. Assigning through the setter
                // replaces it and notifies the view.
                if (_editableListActions == null)
                {
                    _editableListActions = new DynaInboundProductTransactionsEditableListActions();
                }
                return _editableListActions;
            }
            set
            {
                _editableListActions = value;
                NotifyPropertyChanged("EditableListActions");
            }
        }

        #endregion

        #region --- F I E L D S ------------------------------------------------------

        private DynaTransactionTypeModel _transactionTypeModel = null;
        private DelegateCommand _manageTripCommand = null;
        private DelegateCommand _dynaOrdImportCommand = null;
        private DelegateCommand _trayAssemblyImportCommand = null;
        private UserControl _editableListActions = null;

        #endregion

        #region --- C O N S T R U C T O R S -----------------------------------------

        public DynaInboundProductTransactionsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // Reading TransactionTypeModel here triggers the submenu lookup during construction,
            // so a submenu must already be selected when this list is created. The filter calls
            // back into Filter whenever its criteria change.
            this.FilterViewModel = new DynaInboundProductTransactionsFilterViewModel(delegate ()
            {
                Filter();
            }, this.TransactionTypeModel);

            // Each name is an eager-load path. Dotted paths pull in nested navigations, for
            // example Carrier.Supplier.City loads the carrier, its supplier and that supplier's
            // city with each row.
            List<string> includes = new List<string> { "TransactionType", "Customer" , "Deposit", "Supplier", "Machine", "PaymentMethod", "CarriageType", "TransportType", "StateIdComboBoxItem", "Currency", "HolderDeposit", "Carrier", "Carrier.Supplier", "Carrier.Supplier.City", "InvoiceCustomer", "SubCarrier", "Deadline", "Destination", "Destination.City", "Destination.City.Province", "Currency" };
            IQueryBuilder<ProductTransaction> queryBuilder = new QueryBuilder<ProductTransaction>(DbContext.ProductTransactions, null, null, null, includes);
            // Every query is limited to rows of this list's transaction type. The lambda reads the
            // cached TransactionTypeModel, so the type id never changes for this instance.
            queryBuilder.DefaultWhereExpressions.Add(entity => entity.TransactionTypeId == TransactionTypeModel.Entity.Id);

            // Lists the columns the sorter can order by, including nested properties such as
            // Customer.Name1 and StateIdComboBoxItem.SortIndex.
            List<SortableField<ProductTransaction>> sortableFields = new List<SortableField<ProductTransaction>>
            {
                new SortableField<ProductTransaction>(entity => entity.DocumentNumber, 2, 1),
                new SortableField<ProductTransaction>(entity => entity.DocumentDate, 2, 0),
                new SortableField<ProductTransaction>(entity => entity.IssueDate, 0, 0),
                new SortableField<ProductTransaction>(entity => entity.Customer.Name1, 0, 0),
                new SortableField<ProductTransaction>(entity => entity.Supplier.Name1, 0, 0),
                new SortableField<ProductTransaction>(entity => entity.HolderDeposit.Description, 0, 0),
                new SortableField<ProductTransaction>(entity => entity.Deposit.Description, 0, 0),
                new SortableField<ProductTransaction>(entity => entity.PaymentMethod.Description, 0, 0),
                new SortableField<ProductTransaction>(entity => entity.Deadline.Description, 0, 0),
                new SortableField<ProductTransaction>(entity => entity.CarriageType.Description, 0, 0),
                new SortableField<ProductTransaction>(entity => entity.TransportType.Description, 0, 0),
                new SortableField<ProductTransaction>(entity => entity.Discount1, 0, 0),
                new SortableField<ProductTransaction>(entity => entity.Discount2, 0, 0),
                new SortableField<ProductTransaction>(entity => entity.StateIdComboBoxItem.SortIndex, 0, 0),
                new SortableField<ProductTransaction>(entity => entity.Currency.Description, 0, 0),
                new SortableField<ProductTransaction>(entity => entity.ExchangeRateValue, 0, 0),
                new SortableField<ProductTransaction>(entity => entity.Destination.Name1, 0, 0),
                new SortableField<ProductTransaction>(entity => entity.Plant.Name1, 0, 0)
            };
            var sorter = new Sorter<ProductTransaction>(sortableFields);

            // Pages the restricted, sortable query with pageSize 15 and pagesDisplayLimit 7.
            Paginator = new Paginator<ProductTransaction>(queryBuilder, pageSize: 15, pagesDisplayLimit: 7, sorter: sorter);
            // Loads the list once, after the filter, query builder and paginator are all assigned.
            Filter();
        }

        #endregion

        #region --- M E T H O D S -------------------------------------------------------

        //Manage trip
        public void ManageTrip(DynaInboundProductTransactionModel inboundProductTransactionModel)
        {
            // Opens trip management for the row's entity id. It is a modal dialog owned by this
            // list's window, with a fixed 1000 by 300 size, centered and without a maximize
            // button.
            Child window = new Child(new DynaInboundProductTransactionManageTrip(this, inboundProductTransactionModel.Entity.Id));
            window.ShowMaxRestoreButton = false;
            window.SetStaticDimensions(1000, 300);
            window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            window.WindowState = System.Windows.WindowState.Normal;
            WindowsManager.OpenWindowDialog(window, this.Window, "ProductTransactions.Edit.Title.Label");
        }

        //Undock
        public override void UndockEditableList(object param)
        {
            // The base handling runs first. A fresh list control is then shown in a maximized
            // child window titled with the transaction type description.
            base.UndockEditableList(param);

            DynaInboundProductTransactionsEditableList editableList = new DynaInboundProductTransactionsEditableList();
            (editableList.DataContext as DynaInboundProductTransactionsEditableListViewModel).TransactionTypeModel = TransactionTypeModel;
            WindowsManager.OpenWindow(  new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(editableList))
                                        {
                                            WindowState = System.Windows.WindowState.Maximized, SizeToContent = System.Windows.SizeToContent.Manual
                                        },
                                        TransactionTypeModel.Entity.Description);
        }

        //Add
        public override void Add(object param)
        {
            // The new entity carries only the transaction type id. _addCallBack is attached as the
            // window's closing handler, which is why it later detaches itself by name.
            ProductTransaction newEntity = new ProductTransaction
            {
                TransactionTypeId = TransactionTypeModel.Entity.Id
            };
            DynaInboundProductTransactionModel productTransactionModel = new DynaInboundProductTransactionModel(newEntity);
            DynaInboundProductTransactionAdd content = new DynaInboundProductTransactionAdd(this, productTransactionModel);
            AddWindow window = new AddWindow(content)
            {
                WindowState = System.Windows.WindowState.Maximized,
                SizeToContent = System.Windows.SizeToContent.Manual
            };
            WindowsManager.OpenWindow(window, TransactionTypeModel.Entity.Description, _addCallBack);
        }

        /// <summary>
        /// Decides whether the add window may close. It closes freely if the document has no id,
        /// such as 0 for one never stored, or if it was saved. Otherwise closing is cancelled and
        /// the user either deletes the stored document or learns why it must stay.
        /// </summary>
        private async void _addCallBack(object sender, System.ComponentModel.CancelEventArgs e)
        {
            AddWindow window = sender as AddWindow;
            DynaInboundProductTransactionAddViewModel inboundProductTransactionAddViewModel = window.DataContext as DynaInboundProductTransactionAddViewModel;
            // Casting to int? lets IsNullOrZero treat a missing id and 0 alike. Id 0 closes the
            // window without a refresh, while IsSaved true also runs Filter before closing.
            if (((int?)inboundProductTransactionAddViewModel.Model.Entity.Id).IsNullOrZero() || inboundProductTransactionAddViewModel.IsSaved) //If deleted or not discarding...
            {
                if (inboundProductTransactionAddViewModel.IsSaved)
                {
                    this.Filter();
                }
                return;//... let it close the window
            }
            // Cancel must be set before the first await. An async void handler returns to the
            // caller at that await, and the window would already be closed otherwise.
            e.Cancel = true;
            // A document that has later movements is not offered for deletion; only the
            // explanatory dialog is shown.
            if (!ProductTransactionHelpers.HasLaterMovements(inboundProductTransactionAddViewModel.Model.Entity.Id))
            {
                var confirmationMessageDialogSettings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                    NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
                };
                MessageDialogResult result = await DialogManager.ShowMessageAsync(window, App.Resources.GetByKey("Default.Messages.CancelAdd.Label"), "", MessageDialogStyle.AffirmativeAndNegative, confirmationMessageDialogSettings);
                // Only Yes deletes. No leaves the window open with the document unchanged.
                if (result == MessageDialogResult.Affirmative)
                {
                    using (new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        inboundProductTransactionAddViewModel.Model.Delete(this.DbContext);
                    }
                    // Both closing handlers are detached before Close. Otherwise this callback and
                    // the window's own closing check would run again and could cancel the close.
                    window.Closing -= _addCallBack;
                    window.Closing -= window.DynaWindow_Closing;
                    window.Close();
                }
                return;
            }
            else
            {
                // With later movements the close stays cancelled. The user sees a single
                // Close-button message, and the window remains open.
                var confirmationMessageDialogSettings2 = new MetroDialogSettings()
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Close.Button.Text"),
                };
                MessageDialogResult result2 = await DialogManager.ShowMessageAsync(window, App.Resources.GetByKey("Default.Tooltips.DeleteDisabled.Text"), App.Resources.GetByKey("Default.Tooltips.LaterMovementsFound.Text"), MessageDialogStyle.Affirmative, confirmationMessageDialogSettings2);
            }
        }

        //Return true if the selected model can be edited
        public override bool CanEdit(DynaInboundProductTransactionModel model)
        {
            // Returns true for any non-null model, locked or not. It also raises IsDocumentLocked
            // so the row's lock state is re-read on selection.
            if (model == null)
            {
                return false;
            }
            model.NotifyPropertyChanged("IsDocumentLocked");
            return true;
        }

        //Perform an edit
        public override void Edit(DynaInboundProductTransactionModel model)
        {
            DynaWindow window = null;
            // CanOpen reports whether the document can be opened and whether it must be read-only.
            // When it cannot be opened, only the first message is shown.
            if (!DynaInboundProductTransactionModel.CanOpen(model.Entity.Id, out bool isReadOnly, out List<string> messages))
            {
                NotificationAlertManager.Send(Core.Properties.Resources.Default_Messages_Warning_Label, messages.First());
                return;
            }

            DynaInboundProductTransactionEdit content = new DynaInboundProductTransactionEdit(this, model.Entity.Id);
            // A read-only document opens in a ViewWindow, and every CanOpen message is shown as a
            // warning. Otherwise an EditWindow opens, and the list is refreshed through Filter
            // when either window closes.
            if (isReadOnly)
            {
                window = new ViewWindow(content);
                foreach (string message in messages)
                {
                    NotificationAlertManager.Send(Core.Properties.Resources.Default_Messages_Warning_Label, message);
                }
            }
            else
            {
                window = new EditWindow(content);
            }

            window.WindowState = System.Windows.WindowState.Maximized;
            window.SizeToContent = System.Windows.SizeToContent.Manual;
            model.NotifyPropertyChanged("IsDocumentLocked");
            WindowsManager.OpenWindow(window, TransactionTypeModel.Entity.Description, () => { Filter(); });
        }

        //Builds new model objects for the list view
        public override DynaInboundProductTransactionModel ModelBuilder(ProductTransaction entity = null)
        {
            // Wraps each loaded entity, or null by default, in the model type the list binds to.
            return new DynaInboundProductTransactionModel(entity);
        }

        /// <summary>
        /// A static entry point that opens a document by id without a list instance. It passes null
        /// as the owning list, so no refresh follows on close. With canEdit false it always opens a
        /// ViewWindow, but warnings are still shown only when CanOpen reported read-only.
        /// </summary>
        public static void OpenDynaInboundProductTransactionEditWindow(int inboundProductTransactionId, bool canEdit = true)
        {
            DynaWindow window = null;
            if (!DynaInboundProductTransactionModel.CanOpen(inboundProductTransactionId, out bool isReadOnly, out List<string> messages))
            {
                NotificationAlertManager.Send(Core.Properties.Resources.Default_Messages_Warning_Label, messages.First());
                return;
            }

            DynaInboundProductTransactionEdit content = new DynaInboundProductTransactionEdit(null, inboundProductTransactionId);
            if (isReadOnly || !canEdit)
            {
                window = new ViewWindow(content);
                if (isReadOnly)
                {
                    foreach (string message in messages)
                    {
                        NotificationAlertManager.Send(Core.Properties.Resources.Default_Messages_Warning_Label, message);
                    }
                }
            }
            else
            {
                window = new EditWindow(content);
            }

            window.WindowState = System.Windows.WindowState.Maximized;
            window.SizeToContent = System.Windows.SizeToContent.Manual;

            // The prefix comes from isReadOnly alone.
            string title = !isReadOnly ? App.Resources.GetByKey("Default.Tooltips.Edit.Text") + " " : App.Resources.GetByKey("Default.Tooltips.View.Text") + " ";
            // A short-lived context is used because this static method has no list DbContext.
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                // The type description is reached through the document's first row. For a document
                // with no rows FirstOrDefault gives null, and string concatenation then adds
                // nothing, leaving only the prefix.
                title += dbContext.ProductTransactionRows.Where(x => x.ProductTransactionId == inboundProductTransactionId).Select(x => x.ProductTransaction.TransactionType.Description).FirstOrDefault();
            }
            WindowsManager.OpenWindow(window, title);
        }

        public bool CanDynaOrdImport()
        {
            return WebordManager.IsDynaOrdEnabled;
        }

        public void DynaOrdImport()
        {
            // Opens the importer in a fixed 1000 by 800 child window and refreshes the list when
            // it closes, so imported documents appear.
            DynaWindow window = new Child(new DynaInboundProductTransactionsDynaOrdImporter(this));
            window.SetStaticDimensions(1000, 800);
            WindowsManager.OpenWindow(window, "IMPORT WEBORD", () => { Filter(); });
        }

        public bool CanTrayAssemblyImport()
        {
            return TrayAssemblyHelper.IsActive;
        }

        public void TrayAssemblyImport()
        {
            // Same flow as DynaOrdImport, titled from the tray assembly resource string.
            DynaWindow window = new Child(new DynaInboundProductTransactionsTrayAssemblyImporter(this));
            window.SetStaticDimensions(1000, 800);
            WindowsManager.OpenWindow(window, Core.Properties.Resources.TrayAssemblyActions_SyncTrayAssemblyDocuments, () => { Filter(); });
        }

        #endregion

        /// <summary>
        /// Deletes a document confirmed from the list; one with later movements is kept, and the
        /// user is told why, as when a new document is discarded.
        /// </summary>
        public override void Delete(DynaInboundProductTransactionModel model)
        {
            if (ProductTransactionHelpers.HasLaterMovements(model.Entity.Id))
            {
                // The dialog task is discarded, not awaited, so the method returns at once and
                // nothing is deleted.
                _ = MahApps.Metro.Controls.Dialogs.DialogManager.ShowMessageAsync(CurrentWindow, App.Resources.GetByKey("Default.Tooltips.DeleteDisabled.Text"), App.Resources.GetByKey("Default.Tooltips.LaterMovementsFound.Text"));
                return;
            }
            // Deletes through the list's DbContext, then reloads the current page.
            model.Delete(DbContext);
            Filter();
        }
    }
}
