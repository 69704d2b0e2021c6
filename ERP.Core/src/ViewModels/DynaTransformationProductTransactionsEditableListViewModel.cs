/*
 * Backs the editable list of one transformation transaction type. The type is looked up from the
 * name of the selected submenu and must resolve before the constructor builds the query, because
 * the filter view model and the default where clause both read it. The list uses a paginated,
 * sortable query limited to that type. Add, edit, view, multi-BOM assembler and tray import
 * windows are opened through WindowsManager, and most of them re-run Filter when they close. A
 * document with later movements is never deleted, whether the delete comes from the list or from
 * discarding an unsaved new document.
 */
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaProductTransactions.DynaInboundProductTransactions;
using ERP.Core.UserControls.DynaProductTransactions.DynaTransformationProductTransactions;
using ERP.Core.UserControls.MultiBomAssembler;
using ERP.Core.ViewModels.DynaProductTransactions.DynaTransformationProductTransactions;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Helpers;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Domain.Components;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Class for handling an editable list of Dyna transformation documents.
    /// </summary>
    /// <seealso cref="ERP.Core.ViewModels.BaseEditableListViewModel&lt;ERP.Core.Models.DynaTransformationProductTransactionModel, ERP.Database.ProductTransaction&gt;" />
    public class DynaTransformationProductTransactionsEditableListViewModel : BaseEditableListViewModel<DynaTransformationProductTransactionModel, ProductTransaction>
    {
        #region Attributes

        /// <summary>
        /// The transaction type model
        /// </summary>
        private DynaTransactionTypeModel _transactionTypeModel;

        /// <summary>
        /// Both commands are created on first read by their properties and then reused.
        /// </summary>
        private Core.Interfaces.DelegateCommand _assemblyMultiBomCommand;
        private Core.Interfaces.DelegateCommand _trayAssemblyImportCommand;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the transaction type model.
        /// </summary>
        /// <value>
        /// The transaction type model.
        /// </value>
        public DynaTransactionTypeModel TransactionTypeModel
        {
            get
            {
                // Looked up only once; later reads return the cached model.
                if (_transactionTypeModel == null)
                {
                    // Requires the current window's DataContext to be a MainWindowViewModel with a
                    // nested submenu selected; otherwise the chain throws.
                    string subMenuName = (CurrentWindow.DataContext as MainWindowViewModel).MenusViewModel.SelectedMenuItem.SelectedMenuItem.MenuItemModel.Entity.Name;
                    // First throws if no transaction type has a description equal to the submenu
                    // name. AsNoTracking keeps this entity out of the context's change tracker.
                    _transactionTypeModel = new DynaTransactionTypeModel(DbContext.TransactionTypes.AsNoTracking().First(x => x.Description.Equals(subMenuName)));
                }
                return _transactionTypeModel;
            }
            // Assigned values are not stored; the property always returns the model found by the
            // getter.
            set { }
        }

        /// <summary>
        /// Calls CanAssemblyMultiBom on every read, so each read queries the database.
        /// </summary>
        public bool CanOpenMultiBomAssembler => CanAssemblyMultiBom();

        public Core.Interfaces.DelegateCommand AssemblyMultiBomCommand
        {
            get
            {
                if (_assemblyMultiBomCommand == null)
                {
                    // The can-execute delegate calls CanAssemblyMultiBom again, so each command
                    // requery also hits the database.
                    _assemblyMultiBomCommand = new Core.Interfaces.DelegateCommand((param) =>
                    {
                        AssemblyMultiBom();
                    }
                    , (param) =>
                    {
                        return CanAssemblyMultiBom();
                    });
                }

                return _assemblyMultiBomCommand;
            }
        }

        public Core.Interfaces.DelegateCommand TrayAssemblyImportCommand
        {
            get
            {
                if (_trayAssemblyImportCommand == null)
                {
                    // Enablement depends on TrayAssemblyHelper and on the current type's tray
                    // assembly action type.
                    _trayAssemblyImportCommand = new Core.Interfaces.DelegateCommand((param) =>
                    {
                        TrayAssemblyImport();
                    }
                    , (param) =>
                    {
                        return CanTrayAssemblyImport();
                    });
                }

                return _trayAssemblyImportCommand;
            }
        }

        private System.Windows.Controls.UserControl _editableListActions;

        /// <summary>
        /// Gets or sets the editable list actions.
        /// </summary>
        /// <value>
        /// The editable list actions.
        /// </value>
        public override UserControl EditableListActions
        {
            get
            {
                // The default actions control is created on first read; the setter replaces it and
                // raises the change notification.
                if (_editableListActions == null)
                {
                    _editableListActions = new DynaTransformationProductTransactionsEditableListActions();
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

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DynaTransformationProductTransactionsEditableListViewModel"/> class.
        /// </summary>
        /// <param name="shouldPaginate">if set to <c>true</c> [should paginate].</param>
        public DynaTransformationProductTransactionsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // Reading TransactionTypeModel here triggers the submenu lookup, so the filter view
            // model receives the resolved type.
            FilterViewModel = new DynaTransformationProductTransactionsFilterViewModel(
                filter: () => { Filter(); },
                transactionTypeModel: TransactionTypeModel);

            // These navigation properties are loaded with each row, so the Customer, Supplier,
            // Machine and deposit sort keys below can be read.
            List<string> expressions = new List<string>
            {
                "TransactionType", "Customer", "Deposit", "Supplier", "Machine", "HolderDeposit"
            };

            IQueryBuilder<ProductTransaction> qb = new QueryBuilder<ProductTransaction>(
                dbSet: DbContext.ProductTransactions,
                includes: expressions);

            // The lambda reads TransactionTypeModel when the query runs, so only documents of the
            // current type are listed.
            qb.DefaultWhereExpressions.Add(entity => entity.TransactionTypeId == TransactionTypeModel.Entity.Id);

            List<SortableField<ProductTransaction>> sortableFields = new List<SortableField<ProductTransaction>>
            {
                new SortableField<ProductTransaction>(
                    key: entity => entity.DocumentNumber),
                new SortableField<ProductTransaction>(
                    key: entity => entity.DocumentDate),
                new SortableField<ProductTransaction>(
                    key: entity => entity.IssueDate),
                new SortableField<ProductTransaction>(
                    key: entity => entity.Customer.Name1),
                new SortableField<ProductTransaction>(
                    key: entity => entity.Supplier.Name1),
                new SortableField<ProductTransaction>(
                    key: entity => entity.Machine.Description),
                new SortableField<ProductTransaction>(
                    key: entity => entity.Deposit.Description),
                new SortableField<ProductTransaction>(
                    key: entity => entity.HolderDeposit.Description),
            };

            ISorter<ProductTransaction> sorter = new Sorter<ProductTransaction>(sortableFields);

            // Shows 15 documents per page, and pagination and sorting go through the query builder
            // and sorter above.
            Paginator = new Paginator<ProductTransaction>(
                queryBuilder: qb,
                pageSize: 15,
                pagesDisplayLimit: 7,
                sorter: sorter);

            // Runs after Paginator is assigned, so the first page loads as soon as the view model
            // is built.
            Filter();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Undocks the editable list.
        /// </summary>
        /// <param name="param">The parameter of the action.</param>
        public override void UndockEditableList(object param)
        {
            // The base behaviour runs first. A new list view is then built, and its view model
            // resolves its own type when it is read.
            base.UndockEditableList(param);

            UserControls.DynaProductTransactions.DynaTransformationProductTransactionsEditableList documentsView =
                new UserControls.DynaProductTransactions.DynaTransformationProductTransactionsEditableList();
            (documentsView.DataContext as DynaTransformationProductTransactionsEditableListViewModel).TransactionTypeModel = TransactionTypeModel;

            // The undocked list opens in a maximized child window titled with the type
            // description.
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(documentsView))
            {
                WindowState = System.Windows.WindowState.Maximized,
                SizeToContent = System.Windows.SizeToContent.Manual
            },
                TransactionTypeModel.Entity.Description);
        }

        /// <summary>
        /// Adds the specified parameter.
        /// </summary>
        /// <param name="param">The parameter.</param>
        public override void Add(object param)
        {
            // Only the type id is set here; the add screen fills in the rest of the document.
            ProductTransaction entity = new ProductTransaction()
            {
                TransactionTypeId = TransactionTypeModel.Entity.Id
            };

            AddWindow addWindow = new AddWindow(
                    new DynaTransformationProductTransactionAdd(
                        editableListViewModel: this,
                        model: new DynaTransformationProductTransactionModel(entity)))
            {
                WindowState = System.Windows.WindowState.Maximized,
                SizeToContent = System.Windows.SizeToContent.Manual

            };
            // _onAddClosing decides whether the add window may actually close.
            WindowsManager.OpenWindow(addWindow, TransactionTypeModel.Entity.Description, _onAddClosing);
        }

        /// <summary>
        /// Because this handler is async void, e.Cancel must be set before the first await; the
        /// window reads it as soon as the handler yields.
        /// </summary>
        private async void _onAddClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            AddWindow window = sender as AddWindow;
            DynaTransformationProductTransactionAddViewModel viewModel = (window.DataContext as DynaTransformationProductTransactionAddViewModel);

            // A null or zero Id means nothing was persisted, so the window closes without a
            // prompt. A saved document also closes, and the list is refreshed. Example: Id 0
            // closes at once, while Id 42 that is not saved reaches the prompt.
            if (((int?)viewModel.Model.Entity.Id).IsNullOrZero() || viewModel.IsSaved)
            {
                if (viewModel.IsSaved)
                {
                    Filter();
                }
                return;
            }
            // Blocks the close while the user is asked.
            e.Cancel = true;

            // With no later movements, the user is asked whether to discard the draft.
            if (!ProductTransactionHelpers.HasLaterMovements(viewModel.Model.Entity.Id))
            {
                MetroDialogSettings settings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text", null, null),
                    NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text", null, null)
                };
                MessageDialogResult messageDialogResult = await window.ShowMessageAsync(App.Resources.GetByKey("Default.Messages.CancelAdd.Label", null, null), "", MessageDialogStyle.AffirmativeAndNegative, settings);

                if (messageDialogResult == MessageDialogResult.Affirmative)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Removes the persisted draft before the window is forced closed.
                        viewModel.Model.Delete(DbContext);
                    }

                    // Both closing handlers are detached so that Close does not run this check, or
                    // the window's own closing logic, again.
                    window.Closing -= _onAddClosing;
                    window.Closing -= window.DynaWindow_Closing;
                    window.Close();
                }
            }
            else
            {
                // With later movements, the draft is kept and the window stays open; the user only
                // sees a message.
                MetroDialogSettings settings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Close.Button.Text", null, null)
                };
                MessageDialogResult messageDialogResult = await window.ShowMessageAsync(App.Resources.GetByKey("Default.Tooltips.DeleteDisabled.Text", null, null), App.Resources.GetByKey("Default.Tooltips.LaterMovementsFound.Text", null, null), MessageDialogStyle.Affirmative, settings);
            }
        }

        /// <summary>
        /// Determines whether this instance can edit the specified model.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>
        ///   <c>true</c> if this instance can edit the specified model; otherwise, <c>false</c>.
        /// </returns>
        public override bool CanEdit(DynaTransformationProductTransactionModel model)
        {
            // Any non-null model can be edited. Raising IsDocumentLocked first refreshes bindings
            // to the lock state.
            if (model == null)
            {
                return false;
            }
            model.NotifyPropertyChanged(nameof(model.IsDocumentLocked));

            return true;
        }

        /// <summary>
        /// Edits the specified model.
        /// </summary>
        /// <param name="model">The model.</param>
        public override void Edit(DynaTransformationProductTransactionModel model)
        {
            // The list is refreshed when the edit window closes.
            OpenDynaTransformationProductTransactionEditWindow(model, () => { Filter(); });
        }

        /// <summary>
        /// Static, so other screens can open a transformation document without a list view model.
        /// CanOpen reports whether the document can be opened, whether it comes from a submitted
        /// state, and the warnings to show.
        /// </summary>
        public static void OpenDynaTransformationProductTransactionEditWindow(DynaTransformationProductTransactionModel model, Action openWindowCallback = null, bool canEdit = true)
        {
            DynaWindow newWindow = null;
            bool canOpen, fromSubmitted;
            List<string> warnings; 
            canOpen = DynaTransformationProductTransactionModel.CanOpen(model.Entity.Id, out fromSubmitted, out warnings);

            // When the document can't be opened, only the first warning is shown and no window
            // opens.
            if (!canOpen)
            {
                Domain.Components.NotificationAlert.NotificationAlertManager.Send(
                    title: Core.Properties.Resources.Default_Messages_Warning_Label,
                    message: warnings.First(),
                    notificationType: Notification.Wpf.NotificationType.Warning);
            }
            else
            {
                UserControls.DynaProductTransactions.DynaTransformationProductTransactions.DynaTransformationProductTransactionEdit transformationProductTransactionEdit = 
                    new DynaTransformationProductTransactionEdit(null, model.Entity.Id);
                // Submitted documents, and callers passing canEdit false, get a read-only
                // ViewWindow. The warnings are shown one by one only in the submitted case.
                if (fromSubmitted || !canEdit)
                {
                    newWindow = new ViewWindow(transformationProductTransactionEdit, false);

                    if (fromSubmitted)
                    {
                        foreach (string warning in warnings)
                        {
                            Domain.Components.NotificationAlert.NotificationAlertManager.Send(
                                title: Core.Properties.Resources.Default_Messages_Warning_Label,
                                message: warning,
                                notificationType: Notification.Wpf.NotificationType.Warning);
                        }
                    }
                }
                else if (Core.Components.CustomizedCode.IsPapelera())
                {
                    (transformationProductTransactionEdit.DataContext as DynaTransformationProductTransactionEditViewModel).CanViewSwitchMode = true;
                    (transformationProductTransactionEdit.DataContext as DynaTransformationProductTransactionEditViewModel).CanSave();
                    // In this branch a ViewWindow is still used, but its view model allows
                    // switching mode and has CanSave run first.
                    newWindow = new ViewWindow(transformationProductTransactionEdit, false);
                }
                else
                {
                    // Every other case opens an editable window.
                    newWindow = new EditWindow(transformationProductTransactionEdit, false);
                }

                newWindow.WindowState = System.Windows.WindowState.Maximized;
                newWindow.SizeToContent = System.Windows.SizeToContent.Manual;

                // Raised again so list bindings reflect the lock state once the window is chosen.
                model.NotifyPropertyChanged(nameof(model.IsDocumentLocked));

                // The optional callback runs when the window is closed.
                WindowsManager.OpenWindow(newWindow, model.TransactionTypeModel.Entity.Description, () =>
                {
                    if (openWindowCallback != null)
                    {
                        openWindowCallback();
                    }
                });
            };
        }

        /// <summary>
        /// The edit control loads the document by id alone, so this context and model are needed
        /// only while the window is being opened; both are disposed afterwards.
        /// </summary>
        public static void OpenDynaTransformationProductTransactionEditWindow(int transformationId)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                using (DynaTransformationProductTransactionModel model = new DynaTransformationProductTransactionModel(transformationId, dbContext))
                {
                    DynaTransformationProductTransactionsEditableListViewModel.OpenDynaTransformationProductTransactionEditWindow(
                        model: model);
                }
            };
        }

        /// <summary>
        /// Modelbuilders the specified entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns>DynaTransformationProductTransactionModel.</returns>
        public override DynaTransformationProductTransactionModel ModelBuilder(ProductTransaction entity = null)
        {
            // Wraps each entity from the paginator; the parameter defaults to null.
            return new DynaTransformationProductTransactionModel(entity);
        }

        public bool CanAssemblyMultiBom()
        {
            // Both settings must be non-empty, a machine with the configured code must exist, and
            // the configured type code must resolve to the type shown in this list. Example: if
            // the configured code resolves to type Id 5 and this list shows type Id 5, the result
            // is true.
            string transactionTypeCode = AppSettings.GetValue("DepositInformations.MultiBomAssemblerTransactionTypeCode");
            string machineCode = AppSettings.GetValue("DepositInformations.MultiBomAssemblerMachineCode");
            if (!string.IsNullOrEmpty(transactionTypeCode) && !string.IsNullOrEmpty(machineCode))
            {
                Machine machine = DbContext.Machines.Where(x => x.Code == machineCode).FirstOrDefault();
                TransactionType transactionType = DbContext.TransactionTypes.Where(x => x.Code == transactionTypeCode).FirstOrDefault();
                if (machine != null && transactionType != null && TransactionTypeModel.Entity.Id == transactionType.Id)
                {
                    return true;
                }
            }

            return false;
        }
        private void AssemblyMultiBom()
        {
            // The assembler gets a fresh view model and opens centered and maximized; the list is
            // not refreshed when it closes.
            MultiBomAssemblerViewModel multiBomAssemblerViewModel = new MultiBomAssemblerViewModel();
            Child child = new Child(new MultiBomAssembler()
            {
                DataContext = multiBomAssemblerViewModel
            });
            child.SizeToContent = System.Windows.SizeToContent.Manual;
            child.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            child.WindowState = System.Windows.WindowState.Maximized;
            // Falls back to an empty title if the resource is null.
            WindowsManager.OpenWindow(child, Properties.Resources.Views_MainWindow_Menu_Items_MultiBomAssembler_Text ?? "");
        }

        public bool CanTrayAssemblyImport()
        {
            // Requires the helper to be active and the current type's action type to be
            // importable.
            return TrayAssemblyHelper.IsActive && TrayAssemblyHelper.CanImport(TransactionTypeModel.Entity.TrayAssemblyActionType);
        }

        public void TrayAssemblyImport()
        {
            // The importer gets the current type model and a fixed 1000 by 800 window; the list is
            // refreshed when it closes.
            DynaWindow window = new Child(new DynaInboundProductTransactionsTrayAssemblyImporter(TransactionTypeModel));
            window.SetStaticDimensions(1000, 800);
            
            WindowsManager.OpenWindow(window, Properties.Resources.TrayAssemblyActions_SyncTrayAssemblyDocuments, () =>
            {
                Filter();
            });
        }
        #endregion

        /// <summary>
        /// Deletes a document confirmed from the list; one with later movements is kept, and the
        /// user is told why, as when a new document is discarded.
        /// </summary>
        public override void Delete(DynaTransformationProductTransactionModel model)
        {
            // The message task is discarded rather than awaited, so the method returns at once and
            // nothing is deleted.
            if (ProductTransactionHelpers.HasLaterMovements(model.Entity.Id))
            {
                _ = MahApps.Metro.Controls.Dialogs.DialogManager.ShowMessageAsync(CurrentWindow, App.Resources.GetByKey("Default.Tooltips.DeleteDisabled.Text"), App.Resources.GetByKey("Default.Tooltips.LaterMovementsFound.Text"));
                return;
            }
            // The list is refreshed after the delete so the removed row disappears.
            model.Delete(DbContext);
            Filter();
        }
    }
}
