/*
 * Backs an editable, paginated list of the rows of one product transaction. The constructor sets
 * the database context and a filter view model, then builds a paginator over a query builder with
 * eager-load paths and a two-key descending sort; Filter and ChangePage rebuild the list through
 * ModelBuilder. Add and Edit save pending context changes, stop when the parent transaction is
 * waiting for accounting or accounted, then open an inbound, outbound or transformation dialog
 * picked by BuilderFieldValueDetail. That value is derived lazily from the main window's selected
 * menu, its sub-menu and a TransactionTypes lookup. View uses its own short-lived context and
 * picks a read-only window from the row's transaction type, and MoveUp/MoveDown reorder rows in
 * memory.
 */
using System;
using System.Collections.Generic;
using ERP.Core.Models;
using ERP.Core.UserControls.DynaProductTransactionRows.DynaInboundProductTransactionRows;
using ERP.Core.UserControls.ProductTransactionRows.DynaOutboundProductTransactionRows;
using ERP.Core.UserControls.DynaProductTransactionRows.DynaTransformationProductTransactionRows;
using ERP.Core.UserControls.ProductTransactionRows.InboundProductTransactionRows;
using ERP.Core.UserControls.ProductTransactionRows.OutboundProductTransactionRows;
using ERP.Core.UserControls.ProductTransactionRows.TransformationProductTransactionRows;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Core.Interfaces;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using System.Linq;
using static ERP.Domain.DatabaseContextManager;
using System.Linq.Expressions;
using System.Data.Entity;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// A view model that represents a dynamic list of editable product transactions.
    /// </summary>
    public class ProductTransactionRowsEditableListViewModel : BaseEditableListViewModel<ProductTransactionRowModel, ProductTransactionRow>
    {
        /// <summary>
        /// Private field that is the backing fields for the properties 'ViewCommand'.
        /// </summary>
        private DelegateCommand _viewCommand;

        /// <summary>
        /// Private field that is the backing fields for the properties 'MoveUpCommand'.
        /// </summary>
        private DelegateCommand _moveUpCommand;

        /// <summary>
        /// Private field that is the backing fields for the properties 'MoveDownCommand'.
        /// </summary>
        private DelegateCommand _moveDownCommand;

        /// <summary>
        /// Private field that is the backing fields for the properties 'IsPalletMovement'.
        /// </summary>
        private bool _isPalletMovement;

        /// <summary>
        /// Private field that is the backing fields for the properties 'IsSavingRow'.
        /// </summary>
        private bool _isSavingRow;

        /// <summary>
        /// Private field that is the backing fields for the properties 'Model'.
        /// </summary>
        private ProductTransactionModel _model;

        /// <summary>
        /// Private field that is the backing fields for the properties 'BuilderFieldValueDetail'.
        /// </summary>
        private string _builderFieldValueDetail;

        /// <summary>
        /// Private field that is the backing fields for the properties 'TransactionTypeModel'.
        /// </summary>
        private TransactionTypeModel _transactionTypeModel;

        /// <summary>
        /// Private field that is the backing fields for the properties 'OnFilterCallback'.
        /// </summary>
        private Action _onFilterCallback;

        /// <summary>
        /// Gets the view command.
        /// </summary>
        /// <value>
        /// The view command.
        /// </value>
        public DelegateCommand ViewCommand
        {
            get
            {
                // Created once on first access and then reused. The command parameter is cast
                // straight to ProductTransactionRowModel, so the binding must pass a row model.
                return _viewCommand ?? (_viewCommand = new DelegateCommand(param => View((ProductTransactionRowModel)param)));
            }
        }

        /// <summary>
        /// Gets the move up command.
        /// </summary>
        /// <value>
        /// The move up command.
        /// </value>
        public DelegateCommand MoveUpCommand
        {
            get
            {
                // The execute delegate moves the row passed as the parameter. The can-execute
                // delegate ignores that parameter and looks only at SelectedModel, so the button
                // state follows the current selection.
                return _moveUpCommand ?? (_moveUpCommand = new DelegateCommand(param => MoveUp((ProductTransactionRowModel)param), param => CanMoveUp()));
            }
        }

        /// <summary>
        /// Determines whether this instance can move up.
        /// </summary>
        /// <returns>If it can move up or not</returns>
        private bool CanMoveUp()
        {
            // With no list or no selection, nothing can move, so the command is disabled.
            if (ModelsList == null || SelectedModel == null)
            {
                return false;
            }

            // Only rows below the first can move up. With three rows, selecting index 0 gives 0 >
            // 0, which is false, while index 2 gives true.
            return ModelsList.IndexOf(SelectedModel) > 0;
        }

        /// <summary>
        /// Moves up the given product transaction row model.
        /// </summary>
        /// <param name="productTransactionRowModel">The product transaction row model.</param>
        private void MoveUp(ProductTransactionRowModel productTransactionRowModel)
        {
            // The row's position is looked up in the current in-memory list. The new order exists
            // only in ModelsList and is not written to the database here.
            int index = ModelsList.IndexOf(productTransactionRowModel);

            // Swaps the row with the one above it. For example, a row at index 2 goes to index 1
            // and the former index-1 row becomes index 2.
            ModelsList.Move(index, index - 1);

            // Raises a change for the ModelsList property so bindings on the whole list refresh
            // after the reorder.
            NotifyPropertyChanged(nameof(ModelsList));

            // After a move the selected row may have reached the top or bottom, so both move
            // commands must re-evaluate whether they can run.
            ReloadCommands();
        }

        /// <summary>
        /// Gets the move down command.
        /// </summary>
        /// <value>
        /// The move down command.
        /// </value>
        public DelegateCommand MoveDownCommand
        {
            get
            {
                // Same pattern as MoveUpCommand: the enabled state depends on SelectedModel, not
                // on the parameter.
                return _moveDownCommand ?? (_moveDownCommand = new DelegateCommand(param => MoveDown((ProductTransactionRowModel)param), param => CanMoveDown()));
            }
        }

        /// <summary>
        /// Determines whether this instance can move down.
        /// </summary>
        /// <returns>If it can move down or not</returns>
        private bool CanMoveDown()
        {
            if (ModelsList == null || SelectedModel == null)
            {
                return false;
            }

            // Only rows above the last can move down. With three rows (Count 3), index 1 gives 1 <
            // 2, which is true, while index 2 gives 2 < 2, which is false.
            return ModelsList.IndexOf(SelectedModel) < ModelsList.Count - 1;
        }

        /// <summary>
        /// Moves down the specified product transaction row model.
        /// </summary>
        /// <param name="productTransactionRowModel">The product transaction row model.</param>
        private void MoveDown(ProductTransactionRowModel productTransactionRowModel)
        {
            int index = ModelsList.IndexOf(productTransactionRowModel);

            // Mirror of MoveUp: a row at index 1 goes to index 2 and the former index-2 row takes
            // index 1.
            ModelsList.Move(index, index + 1);

            NotifyPropertyChanged(nameof(ModelsList));

            ReloadCommands();
        }

        /// <summary>
        /// Reloads the commands.
        /// </summary>
        public void ReloadCommands()
        {
            // Raising CanExecuteChanged makes bound controls call CanMoveUp and CanMoveDown again.
            // This is called after each move and each selection change.
            MoveUpCommand.RaiseCanExecuteChanged();
            MoveDownCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Gets or sets a value indicating whether IsPalletMovement
        /// </summary>
        public bool IsPalletMovement
        {
            get
            {
                return _isPalletMovement;
            }

            set
            {
                _isPalletMovement = value;

                NotifyPropertyChanged(nameof(IsPalletMovement));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether IsSavingRow
        /// </summary>
        public bool IsSavingRow
        {
            get
            {
                return _isSavingRow;
            }

            set
            {
                _isSavingRow = value;

                NotifyPropertyChanged(nameof(IsSavingRow));
            }
        }

        /// <summary>
        /// Gets the model.
        /// </summary>
        /// <value>
        /// The model.
        /// </value>
        public ProductTransactionModel Model
        {
            get
            {
                return _model;
            }

            set
            {
                _model = value;

                NotifyPropertyChanged(nameof(Model));
            }
        }

        /// <summary>
        /// Gets or sets the builder field value detail.
        /// </summary>
        public string BuilderFieldValueDetail
        {
            get
            {
                // The result is cached only once it holds a non-empty value. If the selected menu
                // is none of the three transaction menus, the field stays null and every read
                // repeats these checks.
                if (string.IsNullOrEmpty(_builderFieldValueDetail))
                {
                    // The kind of transaction is read from the main window's navigation state: the
                    // selected top-level menu, then its selected sub-menu.
                    MainWindowViewModel mainWindowViewModel = CurrentWindow.DataContext as MainWindowViewModel;

                    // Matches the three transaction menu names exactly and case-sensitively. Any
                    // other menu leaves the value null, and Add and Edit then match none of their
                    // branches and open no dialog.
                    if (mainWindowViewModel.MenusViewModel.SelectedMenuItem.MenuItemModel.Entity.Name.Equals("InboundProductTransactions")
                    || mainWindowViewModel.MenusViewModel.SelectedMenuItem.MenuItemModel.Entity.Name.Equals("OutboundProductTransactions")
                    || mainWindowViewModel.MenusViewModel.SelectedMenuItem.MenuItemModel.Entity.Name.Equals("TransformationProductTransactions"))
                    {
                        // The sub-menu's name is used as the key to find the transaction type by
                        // its Description.
                        string subMenuName = mainWindowViewModel.MenusViewModel.SelectedMenuItem.SelectedMenuItem.MenuItemModel.Entity.Name;

                        // First throws if no transaction type has this exact description, so each
                        // such sub-menu needs a matching TransactionTypes row.
                        TransactionType transactionType = DbContext.TransactionTypes.Where(x => x.Description.Equals(subMenuName)).First();

                        // The treatment ids for inbound and outbound come from application
                        // settings, not from constants. Both are compared against the transaction
                        // type's TreatmentId.
                        if (transactionType.TreatmentId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Inbound"))
                        {
                            _builderFieldValueDetail = "Inbound";
                        }
                        else if (transactionType.TreatmentId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Outbound"))
                        {
                            _builderFieldValueDetail = "Outbound";
                        }
                        else
                        {
                            // Any treatment id that is neither the configured inbound nor outbound
                            // id is treated as a transformation.
                            _builderFieldValueDetail = "Transformation";
                        }

                        // The transaction type found here is also cached through the
                        // TransactionTypeModel setter. This raises its change notification and
                        // saves a second lookup in that property's getter.
                        TransactionTypeModel = new TransactionTypeModel(transactionType);
                    }
                }

                // Only the setter raises a change for this property. Computing the value here
                // notifies only TransactionTypeModel.
                return _builderFieldValueDetail;
            }

            set
            {
                _builderFieldValueDetail = value;

                NotifyPropertyChanged(nameof(BuilderFieldValueDetail));
            }
        }

        /// <summary>
        /// Gets or sets the transaction type model.
        /// </summary>
        public TransactionTypeModel TransactionTypeModel
        {
            get
            {
                // Built lazily when nothing has been set yet, either by the
                // BuilderFieldValueDetail getter or by external code.
                if (_transactionTypeModel == null)
                {
                    MainWindowViewModel mainWindowViewModel = CurrentWindow.DataContext as MainWindowViewModel;
                    // Unlike BuilderFieldValueDetail, this does not check which top-level menu is
                    // selected. It reads the sub-menu name directly.
                    string subMenuName = mainWindowViewModel.MenusViewModel.SelectedMenuItem.SelectedMenuItem.MenuItemModel.Entity.Name;
                    // First throws when no transaction type description equals the sub-menu name.
                    TransactionType transactionType = DbContext.TransactionTypes.Where(x => x.Description.Equals(subMenuName)).First();

                    _transactionTypeModel = new TransactionTypeModel(transactionType);
                }

                return _transactionTypeModel;
            }

            set
            {
                _transactionTypeModel = value;

                NotifyPropertyChanged(nameof(TransactionTypeModel));
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProductTransactionRowsEditableListViewModel"/> class.
        /// </summary>
        /// <param name="productTransactionModel">The product transaction model.</param>
        /// <param name="shouldPaginate">If should paginate or not.</param>
        /// <param name="dbContext">The database context.</param>
        public ProductTransactionRowsEditableListViewModel(ProductTransactionModel productTransactionModel = null, bool shouldPaginate = true, ErpDatabaseContainer dbContext = null) : base(shouldPaginate)
        {
            // Database context
            if (dbContext == null)
            {
                // Without an explicit context, the application-wide context is shared. Passing one
                // lets callers keep this list's queries and saves on their own context.
                DbContext = App.DatabaseContext;
            }
            else
            {
                // DbContext must be set before the paginator below is built, because the query
                // builder takes DbContext.ProductTransactionRows from it.
                DbContext = dbContext;
            }

            // The filter view model gets a callback that runs Filter, so changing filter criteria
            // rebuilds the list.
            FilterViewModel = new ProductTransactionRowsFilterViewModel(() => Filter());

            // The parent transaction may be null. Add then returns without opening a dialog, while
            // Edit and the Add save step read Model.Entity.
            Model = productTransactionModel;

            // Paginator
            List<string> includes = new List<string>()
            {
                "ProductTransaction",
                "ProductTransaction.Customer",
                "ProductTransaction.Supplier",
                "ProductTransaction.Machine",
                "ProductTransaction.HolderDeposit",
                "ProductTransaction.TransactionType",
                "ProductTransaction.Deposit",
                "Product",
                "Product.ProductGroup",
                "MainMeasureUnit",
                "AlternativeMeasureUnit",
                "InvoiceMeasureUnit",
                "PurchaseOrderRow",
                "PurchaseOrderRow.PurchaseOrder",
                "Delivery",
                "Delivery.SalesOrderRow",
                "Delivery.SalesOrderRow.Order",
                "ProductionOrderRow",
                "ProductionOrderRow.Order"
            };

            // The query builder runs over every ProductTransactionRow in the context, with the
            // include paths above. Filter later adds its where expressions on top of it.
            IQueryBuilder<ProductTransactionRow> queryBuilder = new QueryBuilder<ProductTransactionRow>(DbContext.ProductTransactionRows, null, null, null, includes);
            // Default order: newest document date first, then highest Id first among rows that
            // share a date. Rows from the same day therefore list their most recently created row
            // first.
            List<SortableField<ProductTransactionRow>> defaultSortableFields = new List<SortableField<ProductTransactionRow>>()
            {
                new SortableField<ProductTransactionRow>(entity => entity.ProductTransaction.DocumentDate, SortDirection.Descending),
                new SortableField<ProductTransactionRow>(entity => entity.Id, SortDirection.Descending),
            };
            // The sorter holds only these defaults. The Sort override in this class leaves the
            // order unchanged.
            Sorter<ProductTransactionRow> sorter = new Sorter<ProductTransactionRow>(defaultSortableFields);

            // The paginator combines the query builder and sorter; 15 and 7 are passed to it
            // unchanged.
            Paginator = new Paginator<ProductTransactionRow>(queryBuilder, 15, 7, sorter);
        }

        /// <summary>
        /// Builds model based on the specified entity
        /// </summary>
        /// <param name="entity">The entity</param>
        /// <returns>The model</returns>
        public override ProductTransactionRowModel ModelBuilder(ProductTransactionRow entity)
        {
            // Each entity is wrapped in a new row model whenever a page or filter result is built.
            return new ProductTransactionRowModel(entity);
        }

        /// <summary>
        /// Determines whether this instance [can add]
        /// </summary>
        /// <param name="param">The parameter</param>
        /// <returns>If it can add or not</returns>
        public override bool CanAdd(object param)
        {
            // Adding is blocked while a row save is in progress.
            return !IsSavingRow;
        }

        /// <summary>
        /// Adds the specified parameter
        /// </summary>
        /// <param name="param">The parameter</param>
        public override void Add(object param)
        {
            // When there is a parent transaction, it is saved before any row is created, so the
            // new row can refer to a stored transaction.
            if (Model != null)
            {
                // An Id that is null or zero marks a transaction that is not yet in the database.
                // It is added to the context only if its own validation passes.
                if (MathExtensions.IsNullOrZero(Model.Entity.Id) && Model.Validate())
                {
                    DbContext.ProductTransactions.Add(Model.Entity);
                }

                // SaveChanges runs whenever Model is set, even when the transaction was already
                // stored or failed validation. This also flushes any other pending changes in the
                // shared context.
                DbContext.SaveChanges();
            }

            // No rows may be added once the transaction is waiting for accounting or accounted.
            // Both state ids come from application settings.
            if (Model == null
            || Model.Entity.StateId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:WaitingForAccounting")
            || Model.Entity.StateId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Accounted"))
            {
                return;
            }

            // The parent model is flagged as adding before the dialog opens, whichever branch is
            // taken below.
            Model.IsAdding = true;

            // The new row is not added to the context here; it is handed to the add dialog
            // together with its model.
            ProductTransactionRow productTransactionRow = new ProductTransactionRow();

            // The row takes the list's pallet-movement flag at creation time, so changing
            // IsPalletMovement later does not affect rows already opened.
            productTransactionRow.IsPalletMovement = IsPalletMovement;

            // Both the navigation property and the foreign key are set. The key is read after the
            // save above, when Model.Entity.Id can hold the stored value.
            productTransactionRow.ProductTransaction = Model.Entity;
            productTransactionRow.ProductTransactionId = Model.Entity.Id;

            ProductTransactionRowModel productTransactionRowModel = new ProductTransactionRowModel(productTransactionRow);

            // The row model starts with the parent transaction's deposit.
            productTransactionRowModel.Deposit = Model.Entity.Deposit;

            // The dialog type follows the transaction treatment. Reading BuilderFieldValueDetail
            // here can trigger its lazy menu and database lookup.
            if (BuilderFieldValueDetail == "Inbound")
            {
                productTransactionRowModel.IsInbound = true;

                InboundProductTransactionRowAdd inboundProductTransactionRowAdd = new InboundProductTransactionRowAdd(this, productTransactionRowModel);
                AddWindow addWindow = new AddWindow(inboundProductTransactionRowAdd, false);

                // The callback given to the dialog calls CancelAsync on the dialog's view model
                // and then saves the shared context. The outbound and transformation branches
                // follow the same pattern.
                WindowsManager.OpenWindowDialog(addWindow, Window, "InboundProductTransactionRows.InboundProductTransactionRowAdd.Title.Label", () =>
                {
                    (inboundProductTransactionRowAdd.DataContext as InboundProductTransactionRowAddViewModel).CancelAsync();
                    DbContext.SaveChanges();
                });
            }
            else if (BuilderFieldValueDetail == "Outbound")
            {
                // Marks the row model as outbound before the outbound add dialog receives it.
                productTransactionRowModel.IsOutbound = true;

                OutboundProductTransactionRowAdd outboundProductTransactionRowAdd = new OutboundProductTransactionRowAdd(this, productTransactionRowModel);
                AddWindow addWindow = new AddWindow(outboundProductTransactionRowAdd, false);

                WindowsManager.OpenWindowDialog(addWindow, Window, "OutboundProductTransactionRows.OutboundProductTransactionRowAdd.Title.Label", () =>
                {
                    (outboundProductTransactionRowAdd.DataContext as OutboundProductTransactionRowAddViewModel).CancelAsync();
                    DbContext.SaveChanges();
                });
            }
            else if (BuilderFieldValueDetail == "Transformation")
            {
                // Marks the row model as a transformation before the transformation add dialog
                // receives it.
                productTransactionRowModel.IsTransformation = true;

                TransformationProductTransactionRowAdd transformationProductTransactionRowAdd = new TransformationProductTransactionRowAdd(this, productTransactionRowModel);
                AddWindow addWindow = new AddWindow(transformationProductTransactionRowAdd, false);

                WindowsManager.OpenWindowDialog(addWindow, Window, "TransformationProductTransactionRows.TransformationProductTransactionRowAdd.Title.Label", () =>
                {
                    (transformationProductTransactionRowAdd.DataContext as TransformationProductTransactionRowAddViewModel).CancelAsync();
                    DbContext.SaveChanges();
                });
            }
        }

        /// <summary>
        /// Determines whether this instance [can edit] the specified product transaction row model
        /// </summary>
        /// <param name="model">The product transaction row model</param>
        /// <returns>If it can edit or not</returns>
        public override bool CanEdit(ProductTransactionRowModel model)
        {
            // Editing is blocked while a row save is in progress, like adding.
            return !IsSavingRow;
        }

        /// <summary>
        /// Edits the specified product transaction row model
        /// </summary>
        /// <param name="productTransactionRowModel">The product transaction row model</param>
        public override void Edit(ProductTransactionRowModel productTransactionRowModel)
        {
            // Edit can be called with no selected row. In that case nothing happens.
            if (productTransactionRowModel == null)
            {
                return;
            }

            // Rows of a transaction that is waiting for accounting or accounted cannot be edited,
            // using the same settings-based state ids as Add.
            if (Model.Entity.StateId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:WaitingForAccounting")
            || Model.Entity.StateId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Accounted"))
            {
                return;
            }

            // Pending context changes are saved before the dialog opens, so the edit starts from a
            // saved state of the shared context.
            DbContext.SaveChanges();

            // Dialogs are chosen by the same three-way treatment value as in Add. Each dialog
            // receives this list view model and the existing row model.
            if (BuilderFieldValueDetail == "Inbound")
            {
                // The direction flag is set on the existing model, so it stays set after the
                // dialog closes.
                productTransactionRowModel.IsInbound = true;

                InboundProductTransactionRowEdit inboundProductTransactionRowEdit = new InboundProductTransactionRowEdit(this, productTransactionRowModel);
                EditWindow editWindow = new EditWindow(inboundProductTransactionRowEdit, false);

                // As in Add, the callback cancels the dialog view model's async work through
                // CancelAsync and then saves the shared context.
                WindowsManager.OpenWindowDialog(editWindow, Window, "InboundProductTransactionRows.InboundProductTransactionRowEdit.Title.Label", () =>
                {
                    (inboundProductTransactionRowEdit.DataContext as InboundProductTransactionRowEditViewModel).CancelAsync();
                    DbContext.SaveChanges();
                });
            }
            else if (BuilderFieldValueDetail == "Outbound")
            {
                productTransactionRowModel.IsOutbound = true;

                OutboundProductTransactionRowEdit outboundProductTransactionRowEdit = new OutboundProductTransactionRowEdit(this, productTransactionRowModel);
                EditWindow editWindow = new EditWindow(outboundProductTransactionRowEdit, false);

                WindowsManager.OpenWindowDialog(editWindow, Window, "OutboundProductTransactionRows.OutboundProductTransactionRowEdit.Title.Label", () =>
                {
                    (outboundProductTransactionRowEdit.DataContext as OutboundProductTransactionRowEditViewModel).CancelAsync();
                    DbContext.SaveChanges();
                });
            }
            else if (BuilderFieldValueDetail == "Transformation")
            {
                productTransactionRowModel.IsTransformation = true;

                TransformationProductTransactionRowEdit transformationProductTransactionRowEdit = new TransformationProductTransactionRowEdit(this, productTransactionRowModel);
                EditWindow editWindow = new EditWindow(transformationProductTransactionRowEdit, false);

                WindowsManager.OpenWindowDialog(editWindow, Window, "TransformationProductTransactionRows.TransformationProductTransactionRowEdit.Title.Label", () =>
                {
                    (transformationProductTransactionRowEdit.DataContext as TransformationProductTransactionRowEditViewModel).CancelAsync();
                    DbContext.SaveChanges();
                });
            }
        }

        /// <summary>
        /// Deletes the specified model
        /// </summary>
        /// <param name="model">The model</param>
        public override void Delete(ProductTransactionRowModel model)
        {

        }

        /// <summary>
        /// Views the specified model.
        /// </summary>
        /// <param name="model">The model.</param>
        public void View(ProductTransactionRowModel model)
        {
            // View uses a separate context that is disposed when the method ends, so reading here
            // does not touch the shared DbContext.
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                // The row is reloaded by Id with its ProductTransaction included to get the
                // transaction type id. First throws if the row is no longer stored.
                DynaTransactionTypeModel dynaTransactionTypeModel = new DynaTransactionTypeModel(dbContext.ProductTransactionRows.Include($"{nameof(model.Entity.ProductTransaction)}").First(x => x.Id == model.Entity.Id).ProductTransaction.TransactionTypeId, dbContext);

                // The window is chosen from the treatment flags of the stored transaction type,
                // not from the menu-based BuilderFieldValueDetail used by Add and Edit.
                if (dynaTransactionTypeModel.IsTreatmentIdInbound)
                {
                    // Inbound return types get a dedicated control in a window with a width of
                    // 820, where only the height sizes to its content.
                    if (dynaTransactionTypeModel.Entity.IsReturn)
                    {
                        // The dynamic controls are given the row's Id, not the model, and load
                        // their own data; the first argument is null.
                        ViewWindow viewWindow = new ViewWindow(new DynaInboundProductTransactionRowReturnEdit(null, model.Entity.Id), false)
                        {
                            Width = 820,
                            SizeToContent = System.Windows.SizeToContent.Height
                        };

                        WindowsManager.OpenWindowDialog(viewWindow, Window, $"InboundProductTransactionRows.InboundProductTransactionRowView.Title.Label");
                    }
                    else
                    {
                        // Plain inbound rows use a window that sizes both width and height to its
                        // content.
                        ViewWindow viewWindow = new ViewWindow(new DynaInboundProductTransactionRowEdit(null, model.Entity.Id), false)
                        {
                            SizeToContent = System.Windows.SizeToContent.WidthAndHeight
                        };

                        WindowsManager.OpenWindowDialog(viewWindow, Window, $"InboundProductTransactionRows.InboundProductTransactionRowView.Title.Label");
                    }
                }
                else if (dynaTransactionTypeModel.IsTreatmentIdOutbound)
                {
                    // Outbound rows open the dynamic outbound control by row Id.
                    ViewWindow viewWindow = new ViewWindow(new DynaOutboundProductTransactionRowEdit(null, model.Entity.Id), false)
                    {
                        SizeToContent = System.Windows.SizeToContent.WidthAndHeight
                    };

                    WindowsManager.OpenWindowDialog(viewWindow, Window, $"OutboundProductTransactionRows.OutboundProductTransactionRowView.Title.Label");
                }
                else if (dynaTransactionTypeModel.IsTreatmentIdTransformation)
                {
                    // Transformation rows open the dynamic transformation control. A type with
                    // none of the three treatment flags opens no window.
                    ViewWindow viewWindow = new ViewWindow(new DynaTransformationProductTransactionRowEdit(null, model.Entity.Id), false)
                    {
                        SizeToContent = System.Windows.SizeToContent.WidthAndHeight
                    };

                    WindowsManager.OpenWindowDialog(viewWindow, Window, $"TransformationProductTransactionRows.TransformationProductTransactionRowView.Title.Label");
                }
            }
        }

        /// <summary>
        /// Changes the page
        /// </summary>
        /// <param name="page">The page</param>
        public override void ChangePage(Page page)
        {
            // Paging rebuilds the list through BuildListAsync, while Filter uses the synchronous
            // BuildList.
            BuildListAsync(ModelBuilder, page);
        }

        /// <summary>
        /// Gets or sets the callback that is called after a <see cref="BaseListViewModel{TModel, TEntity}"/> is filtered
        /// </summary>
        public Action OnFilterCallback
        {
            get
            {
                // When no callback is set, a new empty action is returned on each read, so Filter
                // can call OnFilterCallback without a null check.
                return _onFilterCallback ?? new Action(() =>
                {

                });
            }

            set
            {
                _onFilterCallback = value;

                NotifyPropertyChanged(nameof(OnFilterCallback));
            }
        }

        /// <summary>
        /// Perform the filtering operations
        /// </summary>
        public override void Filter()
        {
            if (Paginator != null)
            {
                // Resets the query builder's defaults before the current filter's where
                // expressions are applied.
                Paginator.QueryBuilder.ResetDefaults();

                // The filter view model turns its current criteria into a list of predicates over
                // ProductTransactionRow.
                List<Expression<Func<ProductTransactionRow, bool>>> whereExpressions = FilterViewModel.GetWhereExpressions();

                // A null page is passed to BuildList, and IsFiltering is cleared before the list
                // is built.
                Page page = null;
                IsFiltering = false;

                // Runs synchronously, so the rebuilt list is in place before the callback below
                // runs.
                BuildList(ModelBuilder, page, whereExpressions);

                // Called only when a paginator exists, after every rebuild triggered by filtering.
                OnFilterCallback();
            }
        }

        /// <summary>
        /// Sorts the model list based on the parameters.
        /// </summary>
        /// <param name="sortableField">The sortable field</param>
        public override void Sort(SortableField<ProductTransactionRow> sortableField)
        {

        }

        /// <summary>
        /// Called when [selected model set].
        /// </summary>
        public override void OnSelectedModelSet()
        {
            // Selection drives CanMoveUp and CanMoveDown, so both commands re-evaluate whenever
            // SelectedModel is set.
            ReloadCommands();
        }
    }
}
