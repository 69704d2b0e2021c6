/*
 * Three view models serve product transaction rows: one builds the rules for filtering rows, and
 * two editable lists hold the rows of a transaction. The filter view model creates a filter model,
 * builds a list of rule lambdas that read it when the query runs, and picks the date rules by an
 * app setting. Both lists reorder rows with move-up and move-down commands whose enabled state is
 * refreshed after each move. Both also work out the current transaction type lazily from the main
 * window's selected submenu. One list opens view windows for an existing row by its kind flags,
 * and the other saves pending changes and then builds a new row for the current transaction.
 */
using ERP.Core.UserControls.ProductTransactionRows;
using ERP.Core.UserControls.ProductTransactionRows.InboundProductTransactionRows;
using ERP.Core.UserControls.ProductTransactionRows.TransformationProductTransactionRows;
using ERP.Core.UserControls.ProductTransactionRows.OutboundProductTransactionRows;
using ERP.Domain.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Data.Entity;
using ERP.Database;
using ERP.Core.Models;
using ERP.Core.UserControls.SalesOrderRows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.Interfaces;


namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Builds the filter for transaction rows. InitializeViewModel creates the advanced filter
    /// control, a filter model and the rule list that the base class holds as FilterableFields.
    /// </summary>
    public class ProductTransactionRowsFilterViewModel : BaseFilterViewModel<ProductTransactionRowModel, Database.ProductTransactionRow>
    {
        
        #region CONSTRUCTORS

        /// <summary>
        /// Passes the filter callback and a fixed true flag to the base class. No rules exist until
        /// InitializeViewModel runs.
        /// </summary>
        public ProductTransactionRowsFilterViewModel(Action filter) : base(filter, true) { }
        /// <summary>
        /// Order matters here: the rules are built around a local filter model, and only at the end
        /// is that model published as FilterModel. That way FilterModel and every rule refer to the
        /// same object.
        /// </summary>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            #region INITIALIZES ADVANCED FILTER USER CONTROL
            // The advanced filter is a WPF control, so it is created on the UI thread even when
            // initialization runs elsewhere.
            App.Current.Dispatcher.Invoke(delegate ()
            {
                // The control is given this view model in its constructor, and FilterModel is
                // assigned only after the rules below. So when the control is built, this method
                // has not yet set FilterModel.
                AdvancedFilter = new ProductTransactionRowsAdvancedFilter(this);
            });
            #endregion

            #region INITIALIZES ADVANCED FILTER VIEW MODEL
            // The filter lambdas capture this instance and read its current values whenever the
            // query runs. FilterModel must stay this same object, or edits to it will not reach
            // the rules.
            ProductTransactionRowFilterModel filterModel = new ProductTransactionRowFilterModel();

            // The two date bounds are declared here and filled by one of the two branches below,
            // so the rest of the rule list is the same whichever date rule applies.
            FilterableField<Database.ProductTransactionRow> DocumentDateFromComparison;
            FilterableField<Database.ProductTransactionRow> DocumentDateToComparison;

            // The setting is read once per initialization, so a change applies only to view models
            // initialized after it.
            var isActiveShouldUseTransportDateTime = Domain.Components.AppSettings.GetValue<bool>("DepositInformations.ShouldUseTransportDateTime");

            // TruncateTime is a DbFunctions canonical function that Entity Framework translates
            // into the database query. So these comparisons run in SQL, and the lambdas can be
            // used only in LINQ to Entities queries, not on in-memory rows.
            if (isActiveShouldUseTransportDateTime) 
            {
                 // With the transport-date setting on, a row's date is its transport date when
                 // set, otherwise its document date, and both sides are truncated to the day so
                 // any time on the same calendar day still matches. A null StartDate disables this
                 // bound.
                 DocumentDateFromComparison = new FilterableField<Database.ProductTransactionRow>(x => filterModel.StartDate == null || (filterModel.StartDate != null && 
                                                                                                                                        ((x.ProductTransaction.TransportDateTime != null && 
                                                                                                                                        DbFunctions.TruncateTime(x.ProductTransaction.TransportDateTime) >= DbFunctions.TruncateTime(filterModel.StartDate)) || 
                                                                                                                                        (x.ProductTransaction.TransportDateTime == null && 
                                                                                                                                        DbFunctions.TruncateTime(x.ProductTransaction.DocumentDate) >= DbFunctions.TruncateTime(filterModel.StartDate)))),
                                                                                                    App.Resources.GetByKey("Entities.Default.Properties.From.Label"), true);

                 // Same fallback rule as the lower bound: compare the transport date when present,
                 // else the document date, at day precision. For example, a row with no transport
                 // date and document date 10 March 18:30 passes an EndDate of 10 March 00:00.
                 DocumentDateToComparison = new FilterableField<Database.ProductTransactionRow>(x => filterModel.EndDate == null || (filterModel.EndDate != null && 
                                                                                                                                       ((x.ProductTransaction.TransportDateTime != null && 
                                                                                                                                        DbFunctions.TruncateTime(x.ProductTransaction.TransportDateTime) <= DbFunctions.TruncateTime(filterModel.EndDate)) || 
                                                                                                                                        (x.ProductTransaction.TransportDateTime == null && 
                                                                                                                                        DbFunctions.TruncateTime(x.ProductTransaction.DocumentDate) <= DbFunctions.TruncateTime(filterModel.EndDate)))),
                                                                                                    App.Resources.GetByKey("Entities.Default.Properties.To.Label"), true);
            }
            else
            {
                // Without the setting only the document date is compared, with its time part kept.
                // So an EndDate of 10 March 00:00 excludes a row dated 10 March 18:30, unlike the
                // truncated variant above.
                DocumentDateFromComparison = new FilterableField<Database.ProductTransactionRow>(x => filterModel.StartDate == null || x.ProductTransaction.DocumentDate >= filterModel.StartDate,
                                                                                         App.Resources.GetByKey("Entities.Default.Properties.From.Label"), true);
                // Both bounds are inclusive. A row whose document date equals StartDate or EndDate
                // exactly passes the rule.
                DocumentDateToComparison = new FilterableField<Database.ProductTransactionRow>(x => filterModel.EndDate == null || x.ProductTransaction.DocumentDate <= filterModel.EndDate,
                                                                                    App.Resources.GetByKey("Entities.Default.Properties.To.Label"), true);
            }



            #region DEFINES FILTER RULES
            // In every rule, null or zero (or an empty string for text) means "no filter", so an
            // unset field matches every row.
            FilterableFields = new List<FilterableField<Database.ProductTransactionRow>>
                    {
                        new FilterableField<Database.ProductTransactionRow>(x => filterModel.DepositTypeId == null || filterModel.DepositTypeId == 0 || (filterModel.DepositTypeId != null && filterModel.DepositTypeId != 0 && (x.ProductTransaction.Deposit.DepositTypeId == filterModel.DepositTypeId || x.ProductTransaction.HolderDeposit.DepositTypeId == filterModel.DepositTypeId)),
                                                                               App.Resources.GetByKey("Entities.Deposit.Properties.DepositType.Label")),
                        new FilterableField<Database.ProductTransactionRow>(x => filterModel.DepositId == null || filterModel.DepositId == 0 || (filterModel.DepositId != null && filterModel.DepositId != 0 && (x.ProductTransaction.DepositId == filterModel.DepositId || x.ProductTransaction.HolderDepositId == filterModel.DepositId)),
                                                                               App.Resources.GetByKey("Views.MainWindow.Menu.Items.Deposits.Text")),
                        DocumentDateFromComparison,
                        DocumentDateToComparison,
                        new FilterableField<Database.ProductTransactionRow>(x => filterModel.DocumentNumber == null || filterModel.DocumentNumber == "" || (filterModel.DocumentNumber != null && filterModel.DocumentNumber != "" && x.ProductTransaction.DocumentNumber.Contains(filterModel.DocumentNumber)),
                                                                                App.Resources.GetByKey("Entities.Order.Properties.DocumentNumber.Label")),
                        new FilterableField<Database.ProductTransactionRow>(x => filterModel.PurchaseOrderId == null || filterModel.PurchaseOrderId == 0 || (filterModel.PurchaseOrderId != null && filterModel.PurchaseOrderId != 0 && x.PurchaseOrderRow.PurchaseOrderId == filterModel.PurchaseOrderId),
                                                                            App.Resources.GetByKey("Entities.PurchaseOrders.Properties.PurchaseOrder.Label")),
                        new FilterableField<Database.ProductTransactionRow>(x => filterModel.ProductionOrderId == null || filterModel.ProductionOrderId == 0 || (filterModel.ProductionOrderId != null && filterModel.ProductionOrderId != 0 && x.ProductionOrderRow.ProductionOrderId == filterModel.ProductionOrderId),
                                                                            App.Resources.GetByKey("Entities.SalesOrder.Properties.ProductionOrder.Label")),
                        new FilterableField<Database.ProductTransactionRow>(x => filterModel.SalesOrderId == null || filterModel.SalesOrderId == 0 || (filterModel.SalesOrderId != null && filterModel.SalesOrderId != 0 && x.Delivery.SalesOrderRow.SalesOrderId == filterModel.SalesOrderId),
                                                                            App.Resources.GetByKey("ComboBoxes.TransactionTypeReferences.Items.SalesOrder")),
                        new FilterableField<Database.ProductTransactionRow>(x => filterModel.ProductId == null || filterModel.ProductId == 0 || (filterModel.ProductId != null && filterModel.ProductId != 0 && x.ProductId == filterModel.ProductId),
                                                                            App.Resources.GetByKey("ComboBoxes.TransactionTypeReferences.Items.SalesOrder")),
                    };

            // The lambdas above captured the local filterModel, so this assignment makes
            // FilterModel the instance they read. The two deposit rules match when either the
            // transaction's deposit or its holder deposit matches. DocumentNumber is a substring
            // match, so "12" matches "120" and "A12". The order rules reach through the row's
            // purchase order row, production order row, or delivery and sales order row.
            FilterModel = filterModel;
            #endregion
            #endregion
        }
        #endregion

        #region EVENTS
        /// <summary>
        /// The handler is empty, so the labels read from App.Resources in InitializeViewModel are
        /// not refreshed by it.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, System.ComponentModel.PropertyChangedEventArgs args)
        {
        }
        #endregion
    }

    /// <summary>
    /// List of a transaction's rows for viewing. Edit opens a view window for each kind flag set on
    /// a row, and the move commands reorder rows in ModelsList.
    /// </summary>
    public class ProductTransactionRowsInnerViewEditableListViewModel : BaseInnerEditableListViewModel<ProductTransactionRowModel, Database.ProductTransactionRow>
    {
                #region COMMANDS
        /// <summary>
        /// Created on the first read of MoveUpCommand and reused after that, so
        /// RaiseCanExecuteChanged reaches the same instance the view holds.
        /// </summary>
        private DelegateCommand _moveUpCommand;
        public DelegateCommand MoveUpCommand
        {
            get
            {
                // The execute delegate casts the command parameter to a row model and moves that
                // row, while the enabled check ignores the parameter and reads SelectedModel. The
                // parameter must therefore be the selected row for the check to match the move.
                if (_moveUpCommand == null)
                    _moveUpCommand = new DelegateCommand(param => MoveUp((ProductTransactionRowModel)param), param => CanMoveUp());
                return _moveUpCommand;
            }
        }

        /// <summary>
        /// This is false on the first row, when nothing is selected, or when the list is not
        /// loaded. That keeps Move from getting index -1.
        /// </summary>
        private bool CanMoveUp()
        {
            if (ModelsList == null || SelectedModel == null)
                return false;

            // Example: with three rows and the second selected, IndexOf returns 1, so the command
            // is enabled. With the first selected it returns 0 and the command is disabled. A
            // selected model that is not in the list gives -1 and also disables it.
            return ModelsList.IndexOf(SelectedModel) > 0;
        }

        /// <summary>
        /// Moves the given row one place up. Example: for rows A, B, C with B passed in, the index
        /// is 1 and Move(1, 0) gives B, A, C.
        /// </summary>
        private void MoveUp(ProductTransactionRowModel productTransactionRowModel)
        {
            //moveUp selectedrow in ModelsList
            var index = ModelsList.IndexOf(productTransactionRowModel);
            // ObservableCollection.Move shifts the item and raises a Move change, so bound lists
            // reorder without a rebuild.
            ModelsList.Move(index, index - 1);
            // Raises a change for the ModelsList property itself, on top of the collection's own
            // Move notification.
            NotifyPropertyChanged("ModelsList");
            // The selected row's position changed, so the up and down buttons must re-evaluate
            // their enabled state.
            ReloadCommands();
            return;
        }

        private DelegateCommand _moveDownCommand;
        public DelegateCommand MoveDownCommand 
        {
            get
            {
                // Same pattern as MoveUpCommand: the parameter decides which row moves, and
                // SelectedModel decides whether the command is enabled.
                if (_moveDownCommand == null)
                    _moveDownCommand = new DelegateCommand(param => MoveDown((ProductTransactionRowModel)param), param => CanMoveDown());
                return _moveDownCommand;
            }
        }

        /// <summary>
        /// This is false on the last row, so MoveDown never targets an index past Count - 1.
        /// </summary>
        private bool CanMoveDown()
        {
            if (ModelsList == null || SelectedModel == null)
                return false;

            // Example: with three rows, Count - 1 is 2, so the command is enabled at indexes 0 and
            // 1 and disabled on the last row.
            return ModelsList.IndexOf(SelectedModel) < (ModelsList.Count - 1);
        }

        /// <summary>
        /// Moves the given row one place down. Example: for rows A, B, C with A passed in, the
        /// index is 0 and Move(0, 1) gives B, A, C.
        /// </summary>
        private void MoveDown(ProductTransactionRowModel productTransactionRowModel)
        {
            //moveDown selectedrow in ModelsList
            var index = ModelsList.IndexOf(productTransactionRowModel);
            ModelsList.Move(index, index + 1);
            NotifyPropertyChanged("ModelsList");
            ReloadCommands();
            return;
        }

        /// <summary>
        /// Both enabled checks read SelectedModel and the list, so this must run whenever either
        /// changes. The move methods call it themselves after each move.
        /// </summary>
        public void ReloadCommands()
        {
            // Going through the properties rather than the fields creates either command if it has
            // not been read yet, so neither is null here.
            this.MoveUpCommand.RaiseCanExecuteChanged();
            this.MoveDownCommand.RaiseCanExecuteChanged();
        }
        #endregion

        #region PROPERTIES
        /// <summary>
        /// Stored and raised only in this class. The editable list below copies its own flag onto
        /// each row it creates.
        /// </summary>
        private bool _isPalletMovement;
        public bool IsPalletMovement
        {
            get
            {
                return _isPalletMovement;
            }
            set
            {
                _isPalletMovement = value;
                NotifyPropertyChanged("IsPalletMovement");
            }
        }

        /// <summary>
        /// While true, CanAdd and CanEdit both return false.
        /// </summary>
        private bool _isSavingRow;
        public bool IsSavingRow
        {
            get
            {
                return _isSavingRow;
            }
            set
            {
                _isSavingRow = value;
                NotifyPropertyChanged("IsSavingRow");
            }
        }

        /// <summary>
        /// The transaction that the listed rows belong to. This class only stores it and raises its
        /// change.
        /// </summary>
        private ProductTransactionModel _model;
        public ProductTransactionModel Model
        {
            get
            {
                return _model;
            }
            set
            {
                _model = value;
                NotifyPropertyChanged("Model");
            }
        }

        /// <summary>
        /// Null or empty means not resolved yet. The getter treats both the same way and looks the
        /// value up again.
        /// </summary>
        private string _builderFieldValueDetail;
        public string BuilderFieldValueDetail
        {
            get
            {
                // The value is computed lazily from the current menu selection and cached. It
                // stays empty when the top-level menu is not one of the three movement menus, so a
                // later read retries the lookup.
                if (String.IsNullOrEmpty(_builderFieldValueDetail))
                {
                    // This assumes the current window's DataContext is the main window view model
                    // with a selected submenu. Otherwise it throws.
                    var contextMenu = (((FrameworkElement)CurrentWindow).DataContext as MainWindowViewModel);
                    // Only the top-level menu name is checked here. The submenu name below selects
                    // the transaction type.
                    if (contextMenu.MenusViewModel.SelectedMenuItem.MenuItemModel.Entity.Name.Equals("InboundProductTransactions")
                        || contextMenu.MenusViewModel.SelectedMenuItem.MenuItemModel.Entity.Name.Equals("OutboundProductTransactions")
                        || contextMenu.MenusViewModel.SelectedMenuItem.MenuItemModel.Entity.Name.Equals("TransformationProductTransactions"))
                    {
                        // The transaction type is found where its description equals this submenu
                        // entity name. String.Equals is translated into the database query, so
                        // whether case matters depends on the database collation.
                        string subMenuName = contextMenu.MenusViewModel.SelectedMenuItem.SelectedMenuItem.MenuItemModel.Entity.Name;// nome da submenu (ex. INBOUND1,2 3 OUTBOUND1 2 3)
                        // First() throws when no transaction type has a description equal to the
                        // submenu name.
                        var transactionType = App.DatabaseContext.TransactionTypes.Where(x => x.Description.Equals(subMenuName)).First();
                        // Only the configured inbound and outbound treatment ids are checked
                        // explicitly. Any other treatment id counts as a transformation.
                        if (transactionType.TreatmentId == Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Inbound"))
                            _builderFieldValueDetail = "Inbound";
                        else if (transactionType.TreatmentId == Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Outbound"))
                            _builderFieldValueDetail = "Outbound";
                        else
                            _builderFieldValueDetail = "Transformation";
                        // This caches the type found here, so TransactionTypeModel does not query
                        // the database again.
                        this.TransactionTypeModel = new TransactionTypeModel(transactionType);
                    }
                }
                // May still be null here if the top-level menu check failed, because nothing was
                // cached in that case.
                return _builderFieldValueDetail;
            }
            set
            {
                // Setting a non-empty value skips the menu lookup on later reads. Setting null or
                // an empty string brings the lookup back.
                _builderFieldValueDetail = value;
                NotifyPropertyChanged("BuilderFieldValueDetail");
            }
        }

        /// <summary>
        /// Null until the first read, or until BuilderFieldValueDetail finds a type and sets it
        /// through the property.
        /// </summary>
        private TransactionTypeModel _transactionTypeModel;
        public TransactionTypeModel TransactionTypeModel
        {
            get
            {
                // This is loaded lazily from the selected submenu's name. It has the same
                // preconditions as BuilderFieldValueDetail and is cached after the first read.
                if (_transactionTypeModel == null)
                {
                    var contextMenu = (((FrameworkElement)CurrentWindow).DataContext as MainWindowViewModel);
                    string subMenuName = contextMenu.MenusViewModel.SelectedMenuItem.SelectedMenuItem.MenuItemModel.Entity.Name;// nome da submenu (ex. INBOUND1,2 3 OUTBOUND1 2 3)
                    // Unlike BuilderFieldValueDetail, no top-level menu check guards this lookup,
                    // so it runs for whatever submenu is selected.
                    var transactionType = App.DatabaseContext.TransactionTypes.Where(x => x.Description.Equals(subMenuName)).First();

                    _transactionTypeModel = new TransactionTypeModel(transactionType);
                    
                }
                return _transactionTypeModel;
            }
            set
            {
                // Setting null makes the next read query the database again.
                _transactionTypeModel = value;
                NotifyPropertyChanged("TransactionTypeModel");
            }
        }
        #endregion
        #region CONSTRUCTORS

        /// <summary>
        /// The base class receives the parent's row collection and the database context. The
        /// transaction type and detail are worked out only when first read, not here.
        /// </summary>
        public ProductTransactionRowsInnerViewEditableListViewModel(ObservableCollection<Database.ProductTransactionRow> fatherCollection, Database.ErpDatabaseContainer dbContext)
            : base(fatherCollection, dbContext) { }
        #endregion

        #region METHODS

        /// <summary>
        /// Wraps each entity in a new model, so two calls for the same entity return two distinct
        /// model objects.
        /// </summary>
        public override ProductTransactionRowModel ModelBuilder(Database.ProductTransactionRow entity)
        {
            return new ProductTransactionRowModel(entity);
        }

        #region ADD
        /// <summary>
        /// Adding and editing are blocked while a row is being saved.
        /// </summary>
        public override bool CanAdd(object param)
        {
            return !IsSavingRow;
        }

        public override void Add(object param)
        {

        }
        #endregion

        #region EDIT
        public override bool CanEdit(ProductTransactionRowModel model)
        {
            return !IsSavingRow;
        }

        /// <summary>
        /// A model flagged for more than one kind opens one view window per flag.
        /// </summary>
        public override void Edit(ProductTransactionRowModel model)
        {
            if (model != null)
            {
                // The kind checks are separate ifs, so a row with no kind flag opens nothing. Each
                // view receives this list view model together with the row.
                if (model.IsInbound)
                {
                    // The title here is a fixed literal, while the add dialog in the other list
                    // passes a resource key.
                    WindowsManager.OpenWindow(new ViewWindow(new InboundProductTransactionRowView(this, model)), "VISUALIZZA MOVIMENTO EPICOs condidos");
                }
                if (model.IsOutbound)
                {
                    WindowsManager.OpenWindow(new ViewWindow(new OutboundProductTransactionRowView(this, model)), "VISUALIZZA MOVIMENTO EPICOs condidos");
                }
                if (model.IsTransformation)
                {
                    WindowsManager.OpenWindow(new ViewWindow(new TransformationProductTransactionRowView(this, model)), "VISUALIZZA MOVIMENTO EPICOs condidos");
                }
            }
        }
        #endregion

        #region DELETE
        public override void Delete(ProductTransactionRowModel model)
        {
            
        }
        #endregion

        #endregion
    }

    /// <summary>
    /// Editable list of a transaction's rows. Add saves pending changes, builds a new row tied to
    /// Model, and uses BuilderFieldValueDetail to pick the row kind. The move commands, properties
    /// and lazy lookups follow the same rules as in the view list above.
    /// </summary>
    public class ProductTransactionRowsInnerEditableListViewModel : BaseInnerEditableListViewModel<ProductTransactionRowModel, Database.ProductTransactionRow>
    {
                #region COMMANDS
        private DelegateCommand _moveUpCommand;
        public DelegateCommand MoveUpCommand
        {
            get
            {
                if (_moveUpCommand == null)
                    _moveUpCommand = new DelegateCommand(param => MoveUp((ProductTransactionRowModel)param), param => CanMoveUp());
                return _moveUpCommand;
            }
        }

        /// <summary>
        /// Enabled only when a row is selected, is in the list, and is not first.
        /// </summary>
        private bool CanMoveUp()
        {
            if (ModelsList == null || SelectedModel == null)
                return false;

            return ModelsList.IndexOf(SelectedModel) > 0;
        }

        private void MoveUp(ProductTransactionRowModel productTransactionRowModel)
        {
            //moveUp selectedrow in ModelsList
            var index = ModelsList.IndexOf(productTransactionRowModel);
            // Example: for rows A, B, C with C passed in, the index is 2 and Move(2, 1) gives A,
            // C, B.
            ModelsList.Move(index, index - 1);
            NotifyPropertyChanged("ModelsList");
            ReloadCommands();
            return;
        }

        private DelegateCommand _moveDownCommand;
        public DelegateCommand MoveDownCommand 
        {
            get
            {
                if (_moveDownCommand == null)
                    _moveDownCommand = new DelegateCommand(param => MoveDown((ProductTransactionRowModel)param), param => CanMoveDown());
                return _moveDownCommand;
            }
        }

        private bool CanMoveDown()
        {
            if (ModelsList == null || SelectedModel == null)
                return false;

            // Disabled on the last row. Example: with four rows, indexes 0 to 2 enable the
            // command.
            return ModelsList.IndexOf(SelectedModel) < (ModelsList.Count - 1);
        }

        private void MoveDown(ProductTransactionRowModel productTransactionRowModel)
        {
            //moveDown selectedrow in ModelsList
            var index = ModelsList.IndexOf(productTransactionRowModel);
            // Example: for rows A, B, C with B passed in, the index is 1 and Move(1, 2) gives A,
            // C, B.
            ModelsList.Move(index, index + 1);
            NotifyPropertyChanged("ModelsList");
            ReloadCommands();
            return;
        }

        /// <summary>
        /// Called by both moves so that each command checks again whether the selected row can
        /// still move.
        /// </summary>
        public void ReloadCommands()
        {
            this.MoveUpCommand.RaiseCanExecuteChanged();
            this.MoveDownCommand.RaiseCanExecuteChanged();
        }
        #endregion

        #region PROPERTIES
        /// <summary>
        /// Copied onto each new row when Add builds it.
        /// </summary>
        private bool _isPalletMovement;
        public bool IsPalletMovement
        {
            get
            {
                return _isPalletMovement;
            }
            set
            {
                _isPalletMovement = value;
                NotifyPropertyChanged("IsPalletMovement");
            }
        }

        /// <summary>
        /// Blocks CanAdd and CanEdit while true.
        /// </summary>
        private bool _isSavingRow;
        public bool IsSavingRow
        {
            get
            {
                return _isSavingRow;
            }
            set
            {
                _isSavingRow = value;
                NotifyPropertyChanged("IsSavingRow");
            }
        }

        /// <summary>
        /// Add reads Model.Entity and sets Model.IsAdding, so Model must be set before the add
        /// command runs. With a null Model, Add throws right after saving.
        /// </summary>
        private ProductTransactionModel _model;
        public ProductTransactionModel Model
        {
            get
            {
                return _model;
            }
            set
            {
                _model = value;
                NotifyPropertyChanged("Model");
            }
        }

        private string _builderFieldValueDetail;
        public string BuilderFieldValueDetail
        {
            get
            {
                // On the first successful read this resolves Inbound, Outbound or Transformation
                // from the selected submenu's transaction type. Add compares the result against
                // exactly these three strings.
                if (String.IsNullOrEmpty(_builderFieldValueDetail))
                {
                    var contextMenu = (((FrameworkElement)CurrentWindow).DataContext as MainWindowViewModel);
                    if (contextMenu.MenusViewModel.SelectedMenuItem.MenuItemModel.Entity.Name.Equals("InboundProductTransactions")
                        || contextMenu.MenusViewModel.SelectedMenuItem.MenuItemModel.Entity.Name.Equals("OutboundProductTransactions")
                        || contextMenu.MenusViewModel.SelectedMenuItem.MenuItemModel.Entity.Name.Equals("TransformationProductTransactions"))
                    {
                        string subMenuName = contextMenu.MenusViewModel.SelectedMenuItem.SelectedMenuItem.MenuItemModel.Entity.Name;// nome da submenu (ex. INBOUND1,2 3 OUTBOUND1 2 3)
                        var transactionType = App.DatabaseContext.TransactionTypes.Where(x => x.Description.Equals(subMenuName)).First();
                        // Example: if the configured inbound id equals the type's TreatmentId, the
                        // detail is Inbound. If neither configured id matches, it is
                        // Transformation. Both settings are read again on each lookup.
                        if (transactionType.TreatmentId == Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Inbound"))
                            _builderFieldValueDetail = "Inbound";
                        else if (transactionType.TreatmentId == Domain.Components.AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Outbound"))
                            _builderFieldValueDetail = "Outbound";
                        else
                            _builderFieldValueDetail = "Transformation";
                        // Setting the property raises its change and saves TransactionTypeModel
                        // from running its own query.
                        this.TransactionTypeModel = new TransactionTypeModel(transactionType);
                    }
                }
                // Null when the top-level menu is not one of the three movement menus. Add then
                // matches none of its branches and leaves the new row without a kind flag.
                return _builderFieldValueDetail;
            }
            set
            {
                _builderFieldValueDetail = value;
                NotifyPropertyChanged("BuilderFieldValueDetail");
            }
        }

        private TransactionTypeModel _transactionTypeModel;
        public TransactionTypeModel TransactionTypeModel
        {
            get
            {
                if (_transactionTypeModel == null)
                {
                    // Throws if the current window's DataContext is not the main window view
                    // model. The First call below throws if no transaction type matches the
                    // submenu name.
                    var contextMenu = (((FrameworkElement)CurrentWindow).DataContext as MainWindowViewModel);
                    string subMenuName = contextMenu.MenusViewModel.SelectedMenuItem.SelectedMenuItem.MenuItemModel.Entity.Name;// nome da submenu (ex. INBOUND1,2 3 OUTBOUND1 2 3)
                    var transactionType = App.DatabaseContext.TransactionTypes.Where(x => x.Description.Equals(subMenuName)).First();

                    _transactionTypeModel = new TransactionTypeModel(transactionType);
                    
                }
                return _transactionTypeModel;
            }
            set
            {
                _transactionTypeModel = value;
                NotifyPropertyChanged("TransactionTypeModel");
            }
        }
        #endregion
        #region CONSTRUCTORS

        /// <summary>
        /// Same construction as the view list: the parent collection and context go to the base
        /// class, and nothing is resolved until first read.
        /// </summary>
        public ProductTransactionRowsInnerEditableListViewModel(ObservableCollection<Database.ProductTransactionRow> fatherCollection, Database.ErpDatabaseContainer dbContext)
            : base(fatherCollection, dbContext) { }
        #endregion

        #region METHODS

        /// <summary>
        /// Returns a fresh model for each entity, so one entity can back two distinct models.
        /// </summary>
        public override ProductTransactionRowModel ModelBuilder(Database.ProductTransactionRow entity)
        {
            return new ProductTransactionRowModel(entity);
        }

        #region ADD
        /// <summary>
        /// No add is allowed while IsSavingRow is true.
        /// </summary>
        public override bool CanAdd(object param)
        {
            return !IsSavingRow;
        }

        /// <summary>
        /// Pending changes are saved before the new row is built. Model must already be set,
        /// because the row is linked to its transaction both by navigation and by id.
        /// </summary>
        public override void Add(object param)
        {
            // Writes any changes pending in the shared context before the new row exists. If the
            // save throws, no row is built and IsAdding stays as it was.
            DbContext.SaveChanges();
            // Puts the parent transaction into add mode before any dialog opens.
            this.Model.IsAdding = true;
            Database.ProductTransactionRow productTransactionRow = new Database.ProductTransactionRow();
            // The row takes the pallet flag as it is at this moment. Later changes to
            // IsPalletMovement do not reach rows already built.
            productTransactionRow.IsPalletMovement = IsPalletMovement;
            productTransactionRow.ProductTransaction = this.Model.Entity;
            productTransactionRow.ProductTransactionId = this.Model.Entity.Id;

            ProductTransactionRowModel productTransactionRowModel = new ProductTransactionRowModel(productTransactionRow);
            // The new row starts with the parent transaction's deposit.
            productTransactionRowModel.Deposit = this.Model.Entity.Deposit;

            // Only inbound rows open an add dialog here. Outbound and transformation rows are only
            // flagged.
            if (BuilderFieldValueDetail == "Inbound")
            {
                productTransactionRowModel.IsInbound = true;
                // The dialog receives this list and the new row model, so it can use their state.
                // Window and the title resource key are passed to the dialog helper.
                WindowsManager.OpenWindowDialog(new AddWindow(new InboundProductTransactionRowAdd(this, productTransactionRowModel)), Window, "InboundProductTransactionRows.InboundProductTransactionRowAdd.Title.Label");
            }
            else if (BuilderFieldValueDetail == "Outbound")
            {
                productTransactionRowModel.IsOutbound = true;
            }
            else if (BuilderFieldValueDetail == "Transformation")
            {
                productTransactionRowModel.IsTransformation = true;
            }
        }
        #endregion

        #region EDIT
        /// <summary>
        /// No editing is allowed while IsSavingRow is true.
        /// </summary>
        public override bool CanEdit(ProductTransactionRowModel model)
        {
            return !IsSavingRow;
        }

        public override
         void Edit(ProductTransactionRowModel model)
        {
            
        }
        #endregion

        #region DELETE
        public override void Delete(ProductTransactionRowModel model)
        {
            
        }
        #endregion

        #endregion
    }
}
