/*
 * Expands one stored product transaction into a set of unsaved child transactions, one per
 * children rule of its transaction type, and shows them in an editable list. The constructor reads
 * the source from the base class's Model.Entity. For each rule it fills a new transaction's
 * number, date, holder, destination and deposit, then builds one row per source row with order
 * links, product and signed quantities. The lazily created list property collects the children.
 * The PropertyChanged handler is attached only after all children exist. Saving and cancelling
 * both just close the dialog, so nothing built here reaches the database from this class.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Controls;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components;
using System.Linq;
using System.Data;
using System.Linq.Expressions;
using System.Windows;
using System.Collections.Generic;
using MaterialDesignThemes.Wpf;
using static ERP.Domain.DatabaseContextManager;
using System.Data.Entity;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Builds one unsaved child document for each children rule of the source document's
    /// transaction type, following that rule's numbering, holder, destination, deposit and
    /// order-link settings.
    /// </summary>
    public class ProductTransactionChildrenAddViewModel : BaseAddViewModel<ProductTransactionModel, ProductTransaction>
    {
        /// <summary>
        /// Backing store for the list below, created on first read by the getter rather than here.
        /// </summary>
        private ProductTransactionsEditableListViewModel _productTransactionsEditableListViewModel { get; set; }
        public ProductTransactionsEditableListViewModel ProductTransactionsEditableListViewModel
        {
            get
            {
                if (_productTransactionsEditableListViewModel == null)
                {
                    // The getter creates the list without raising a change notification; only the
                    // setter below notifies bindings.
                    _productTransactionsEditableListViewModel = new ProductTransactionsEditableListViewModel(false);
                    // An always-false filter keeps the list from loading stored transactions, so
                    // it shows only the children built in the constructor.
                    _productTransactionsEditableListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(entity => false);
                    // The always-false filter is added before BuildList, so the list is built with
                    // that filter in place and starts empty.
                    _productTransactionsEditableListViewModel.BuildList(_productTransactionsEditableListViewModel.ModelBuilder);
                }
                return _productTransactionsEditableListViewModel;
            }
            set
            {
                _productTransactionsEditableListViewModel = value;
                // Replacing the list raises the notification, but the children built by the
                // constructor are not carried over to the new list.
                NotifyPropertyChanged("ProductTransactionsEditableListViewModel");
            }
        }

        /// <summary>
        /// Rule option ids are read once per instance from settings and compared with the ids
        /// stored on each rule, so they must match the combo box item ids in the database.
        /// </summary>
        int _childDocumentNumberRulesCopyFromOriginalId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ChildDocumentNumberRules:CopyFromOriginal");
        int _childDocumentNumberRulesNewNumerationId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ChildDocumentNumberRules:NewNumeration");
        int _childDocumentNumberRulesAskDuringCreationId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ChildDocumentNumberRules:AskDuringCreation");

        int _childDocumentDateRulesCopyFromOriginalId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ChildDocumentDateRules:CopyFromOriginal");
        int _childDocumentDateRulesAskDuringCreationId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ChildDocumentDateRules:AskDuringCreation");

        int _childHolderRulesCopyFromOriginalId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ChildHolderRules:CopyFromOriginal");
        int _childHolderRulesAskDuringCreationId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ChildHolderRules:AskDuringCreation");

        int _childDestinationRulesCopyFromOriginalId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ChildDestinationRules:CopyFromOriginal");
        int _childDestinationRulesAskDuringCreationId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ChildDestinationRules:AskDuringCreation");

        int _childDepositRulesCopyFromOriginalId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ChildDepositRules:CopyFromOriginal");
        int _childDepositRulesAskDuringCreationId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ChildDepositRules:AskDuringCreation");

        /// <summary>
        /// Of the four sales order options, only CopyFromOriginal writes to the row; Automatic
        /// leaves it untouched, and Manual and None change flags on the child document.
        /// </summary>
        int _childSalesOrderRulesCopyFromOriginalId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ChildSalesOrderRules:CopyFromOriginal");
        int _childSalesOrderRulesAutomaticId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ChildSalesOrderRules:Automatic");
        int _childSalesOrderRulesManualId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ChildSalesOrderRules:Manual");
        int _childSalesOrderRulesNoneId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ChildSalesOrderRules:None");

        int _childPurchaseOrderRulesCopyFromOriginalId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ChildPurchaseOrderRules:CopyFromOriginal");
        int _childPurchaseOrderRulesAutomaticId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ChildPurchaseOrderRules:Automatic");
        int _childPurchaseOrderRulesManualId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ChildPurchaseOrderRules:Manual");
        int _childPurchaseOrderRulesNoneId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ChildPurchaseOrderRules:None");

        /// <summary>
        /// Production order rules have only these two options. Any other id leaves the row's
        /// production order link unset, just as None does.
        /// </summary>
        int _childProductionOrderRulesCopyFromOriginalId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ChildProductionOrderRules:CopyFromOriginal");
        int _childProductionOrderRulesNoneId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ChildProductionOrderRules:None");


        /// <summary>
        /// The rules come from App.DatabaseContext and the counter from DbContext, while each
        /// related entity is loaded through its own short-lived context. With no matching rules,
        /// the loop does nothing and no child is added.
        /// </summary>
        public ProductTransactionChildrenAddViewModel(IEditableListViewModel<ProductTransactionModel, ProductTransaction> editableListViewModel, ProductTransactionModel entityModel) : base(editableListViewModel, entityModel)
        {

            //generate ProductTransactionModel for each grandchild ProductTransaction
            List<TransactionTypeChildrenRule> transactionTypeChildrenRules = App.DatabaseContext.TransactionTypeChildrenRules.Where(x => x.TransactionTypeId == Model.Entity.TransactionTypeId).ToList();
            // The query has no ordering, so the children appear in whatever order the database
            // returns the rules.
            foreach (TransactionTypeChildrenRule transactionTypeChildrenRule in transactionTypeChildrenRules)
            {
                // The entity is created in memory and attached to no context, so it has no Id
                // until something else stores it.
                ProductTransactionModel productTransactionModel = new ProductTransactionModel(new ProductTransaction());
                productTransactionModel.Entity.TransactionType = transactionTypeChildrenRule.GeneratedTransactionType;
                // Both the navigation property and the foreign key are set, so the child's type is
                // usable at once without another lookup.
                productTransactionModel.Entity.TransactionTypeId = transactionTypeChildrenRule.GeneratedTransactionTypeId;
                // Every generated child starts in the Printed state, whatever the source
                // document's state.
                productTransactionModel.Entity.StateId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Printed");

                #region DOCUMENT NUMBER

                // A rule id that matches none of the three options leaves DocumentNumber unset.
                // CopyFromOriginal and AskDuringCreation give the same value here.
                if (transactionTypeChildrenRule.DocumentNumberRuleId == _childDocumentNumberRulesCopyFromOriginalId)
                {
                    productTransactionModel.Entity.DocumentNumber = Model.Entity.DocumentNumber;
                }
                else if (transactionTypeChildrenRule.DocumentNumberRuleId == _childDocumentNumberRulesNewNumerationId)
                {
                    // New numeration uses the counter of the source document's table for the
                    // current user. If no counter is found, the number stays unset.
                    CounterModel counterModel = CountersViewModel.GetCounter(Model.Table.Id, SessionHandler.GetUser(), DbContext);
                    // The counter found for the table is passed through the source model, and the
                    // result may be null; that case is handled below.
                    CounterModel counterModelToUse = Model.GetCounterModel(counterModel);

                    if (counterModelToUse != null)
                    {
                        // GetNextAvailableCodeAndId returns the code as the number and gives the
                        // counter's id through the out parameter, so the child records which
                        // counter produced its number.
                        productTransactionModel.Entity.DocumentNumber = counterModelToUse.GetNextAvailableCodeAndId(out int generatedDocumentNumberCounterId);
                        productTransactionModel.Entity.DocumentNumberCounterId = generatedDocumentNumberCounterId;
                    }
                }
                else if (transactionTypeChildrenRule.DocumentNumberRuleId == _childDocumentNumberRulesAskDuringCreationId)
                {
                    // Ask during creation starts from the source number so the user has a value to
                    // edit.
                    productTransactionModel.Entity.DocumentNumber = Model.Entity.DocumentNumber;
                }

                #endregion

                #region DOCUMENT DATE

                // The date is copied from the source for every rule, whatever the rule's date
                // setting.
                productTransactionModel.Entity.DocumentDate = Model.Entity.DocumentDate;

                #endregion

                #region HOLDER

                // Only the first matching holder kind is copied, checked in this order: customer,
                // supplier, machine, deposit. A zero id on the source skips that kind.
                if (transactionTypeChildrenRule.HolderRuleId == _childHolderRulesCopyFromOriginalId)
                {
                    // CustomerId is nullable, so a null id passes the != 0 test. For example, with
                    // CustomerId null the child gets null, no customer is loaded, and the
                    // supplier, machine and deposit branches are not tried.
                    if (Model.IsCustomerRelated && Model.Entity.CustomerId != 0)
                    {
                        productTransactionModel.Entity.CustomerId = Model.Entity.CustomerId;
                        // This check stops a null or zero id from reaching the query below; only a
                        // real id loads the customer.
                        if (productTransactionModel.Entity.CustomerId != null && productTransactionModel.Entity.CustomerId != 0)
                        {
                            // A short-lived context loads the customer. First throws if the id no
                            // longer exists.
                            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                            {
                                // The lambda reads the source's CustomerId, which has the same
                                // value as the child's at this point.
                                productTransactionModel.Entity.Customer = dbContext.Customers.First(x => x.Id == Model.Entity.CustomerId);
                            }
                        }
                    }
                    else if (Model.IsSupplierRelated && Model.Entity.SupplierId != 0)
                    {
                        productTransactionModel.Entity.SupplierId = Model.Entity.SupplierId;
                        // The same null and zero guard as for customers applies before the
                        // supplier is loaded.
                        if (productTransactionModel.Entity.SupplierId != null && productTransactionModel.Entity.SupplierId != 0)
                        {
                            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                            {
                                productTransactionModel.Entity.Supplier = dbContext.Suppliers.First(x => x.Id == Model.Entity.SupplierId);
                            }
                        }
                    }
                    else if (Model.IsMachineRelated && Model.Entity.MachineId != 0)
                    {
                        // Machine and holder deposit get only the foreign key; no navigation
                        // object is loaded for them.
                        productTransactionModel.Entity.MachineId = Model.Entity.MachineId;
                    }
                    else if (Model.IsDepositRelated && Model.Entity.HolderDepositId != 0)
                    {
                        productTransactionModel.Entity.HolderDepositId = Model.Entity.HolderDepositId;
                    }
                }

                #endregion

                #region DESTINATION

                // Any destination rule other than CopyFromOriginal leaves both DestinationId and
                // PlantId unset.
                if (transactionTypeChildrenRule.DestinationRuleId == _childDestinationRulesCopyFromOriginalId)
                {
                    // This tests the child's own type, not the source's. Customer-related children
                    // take the destination and supplier-related ones take the plant.
                    if (productTransactionModel.IsCustomerRelated)
                    {
                        // IsCustomerRelated is read from the child, whose TransactionType was set
                        // above, so the child's generated type decides this branch.
                        productTransactionModel.Entity.DestinationId = Model.Entity.DestinationId;
                    }
                    else if (productTransactionModel.IsSupplierRelated)
                    {
                        productTransactionModel.Entity.PlantId = Model.Entity.PlantId;
                    }
                }

                #endregion

                #region DEPOSIT

                if (transactionTypeChildrenRule.DepositRuleId == _childDepositRulesCopyFromOriginalId)
                {
                    // The navigation property is assigned, so the child refers to the same Deposit
                    // object as the source; DepositId is not set here.
                    productTransactionModel.Entity.Deposit = Model.Entity.Deposit;
                }

                #endregion

                #region PRODUCT TRANSACTION ROWS

                //generate ProductTransactionRowModel for each grandchild ProductTransactionRow
                productTransactionModel.ProductTransactionRowsEditableListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(entity => false);
                // This applies the same empty-start pattern used for the transaction list to the
                // child's row list, so it holds only the rows added in the loop below.
                productTransactionModel.ProductTransactionRowsEditableListViewModel.BuildList(productTransactionModel.ProductTransactionRowsEditableListViewModel.ModelBuilder);

                // One new row is made per source row. Quantities are copied from the source row
                // before the sign flip below.
                foreach (var productTransactionRow in Model.Entity.ProductTransactionRows)
                {
                    // Each new row starts blank; only the order links, product and quantities
                    // below are filled in from the source row.
                    ProductTransactionRowModel productTransactionRowModel = new ProductTransactionRowModel(new ProductTransactionRow());

                    // The sales order rule is tested once per source row, although it is the same
                    // for every row of this child.
                    if (transactionTypeChildrenRule.SalesOrderRuleId == _childSalesOrderRulesCopyFromOriginalId)
                    {
                        productTransactionRowModel.Entity.DeliveryId = productTransactionRow.DeliveryId;
                        // A copied DeliveryId of null or 0 keeps the link empty and loads no
                        // delivery.
                        if (productTransactionRowModel.Entity.DeliveryId != null && productTransactionRowModel.Entity.DeliveryId != 0)
                        {
                            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                            {
                                // First throws if the delivery id no longer exists, which ends the
                                // constructor for every child.
                                productTransactionRowModel.Entity.Delivery = dbContext.Deliveries.First(x => x.Id == productTransactionRow.DeliveryId);
                            }
                        }
                    }
                    else if (transactionTypeChildrenRule.SalesOrderRuleId == _childSalesOrderRulesAutomaticId)
                    {
                        //calculated
                    }
                    else if (transactionTypeChildrenRule.SalesOrderRuleId == _childSalesOrderRulesManualId)
                    {
                        // Manual and None change flags on the whole child document, so one source
                        // row is enough to set them.
                        productTransactionModel.IsSalesOrderReadOnly = false;
                    }
                    else if (transactionTypeChildrenRule.SalesOrderRuleId == _childSalesOrderRulesNoneId)
                    {
                        // With None, the sales order column of the child is hidden, and the row
                        // keeps no delivery link.
                        productTransactionModel.IsSalesOrderVisible = false;
                    }

                    // Purchase order links follow the same four options as sales orders, but they
                    // act on PurchaseOrderRowId and the purchase order flags.
                    if (transactionTypeChildrenRule.PurchaseOrderRuleId == _childPurchaseOrderRulesCopyFromOriginalId)
                    {
                        productTransactionRowModel.Entity.PurchaseOrderRowId = productTransactionRow.PurchaseOrderRowId;
                        // Null and zero ids both skip loading, so the row's PurchaseOrderRow stays
                        // null in those cases.
                        if (productTransactionRowModel.Entity.PurchaseOrderRowId != null && productTransactionRowModel.Entity.PurchaseOrderRowId != 0)
                        {
                            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                            {
                                productTransactionRowModel.Entity.PurchaseOrderRow = dbContext.PurchaseOrderRows.First(x => x.Id == productTransactionRow.PurchaseOrderRowId);
                            }
                        }
                    }
                    else if (transactionTypeChildrenRule.PurchaseOrderRuleId == _childPurchaseOrderRulesAutomaticId)
                    {
                        //calculated
                    }
                    else if (transactionTypeChildrenRule.PurchaseOrderRuleId == _childPurchaseOrderRulesManualId)
                    {
                        // Manual makes the purchase order editable on the child and leaves the
                        // row's link empty for the user to fill in.
                        productTransactionModel.IsPurchaseOrderReadOnly = false;
                    }
                    else if (transactionTypeChildrenRule.PurchaseOrderRuleId == _childPurchaseOrderRulesNoneId)
                    {
                        productTransactionModel.IsPurchaseOrderVisible = false;
                    }

                    // Only CopyFromOriginal writes a production order link; the id is copied first
                    // and the entity is loaded only when it is nonzero.
                    if (transactionTypeChildrenRule.ProductionOrderRuleId == _childProductionOrderRulesCopyFromOriginalId)
                    {
                        productTransactionRowModel.Entity.ProductionOrderRowId = productTransactionRow.ProductionOrderRowId;
                        if (productTransactionRowModel.Entity.ProductionOrderRowId != null && productTransactionRowModel.Entity.ProductionOrderRowId != 0)
                        {
                            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                            {
                                // The lambda reads the new row's id, which equals the source row's
                                // id here.
                                productTransactionRowModel.Entity.ProductionOrderRow = dbContext.ProductionOrderRows.First(x => x.Id == productTransactionRowModel.Entity.ProductionOrderRowId);
                            }
                        }
                    }
                    else if (transactionTypeChildrenRule.ProductionOrderRuleId == _childProductionOrderRulesNoneId)
                    {
                        //calculated
                    }

                    #region PRODUCT

                    // The product is always copied, whatever the rules; the rules affect only
                    // order links and the sign of the quantities.
                    productTransactionRowModel.Entity.ProductId = productTransactionRow.ProductId;
                    // A separate context per row loads the product together with its group and
                    // material, so these are usable after the context is disposed. First throws if
                    // the product is gone.
                    using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Include must come before First for the group and material to be loaded
                        // in the same query. With three source rows, three contexts are opened per
                        // child.
                        productTransactionRowModel.Entity.Product = dbContext.Products
                                                              .Include(product => product.ProductGroup)
                                                              .Include(product => product.ProductGroup.Material)
                                                              .First(x => x.Id == productTransactionRow.ProductId);
                    }

                    // When the rule asks for negative quantities, both quantities change sign, for
                    // example 5 becomes -5.
                    productTransactionRowModel.Entity.MainQuantity = productTransactionRow.MainQuantity * (transactionTypeChildrenRule.UseNegativeQuantity ? -1 : 1);
                    // AlternativeQuantity uses the same flag as MainQuantity, so both quantities
                    // keep the same sign.
                    productTransactionRowModel.Entity.AlternativeQuantity = productTransactionRow.AlternativeQuantity * (transactionTypeChildrenRule.UseNegativeQuantity ? -1 : 1);

                    #endregion

                    // The row is added only after it is fully filled, so the list never holds a
                    // half-built row.
                    productTransactionModel.ProductTransactionRowsEditableListViewModel.ModelsList.Add(productTransactionRowModel);

                }
                // This first read of the property in the constructor creates the list lazily, then
                // adds the child with all its rows.
                ProductTransactionsEditableListViewModel.ModelsList.Add(productTransactionModel);

                #endregion
            }
            // Subscribed after the children are built, so changes during construction do not
            // trigger the handler.
            this.PropertyChanged += _onProductTransactionChildrenAddViewModelPropertyChanged;
        }

        /// <summary>
        /// Runs on every PropertyChanged of this view model and acts only on
        /// ApplicationFunctionality. Other property names are ignored.
        /// </summary>
        void _onProductTransactionChildrenAddViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // When ApplicationFunctionality changes, every child and child row loses its dialog
            // host identifier.
            if (e.PropertyName == "ApplicationFunctionality")
            {
                // This walks the children currently in the list, including any the user added or
                // removed after construction.
                foreach (ProductTransactionModel productTransactionModel in ProductTransactionsEditableListViewModel.ModelsList)
                {
                    productTransactionModel.DialogHostIdentifier = string.Empty;
                    // The row lists used here are the ones filled in the constructor.
                    foreach (ProductTransactionRowModel productTransactionRowModel in productTransactionModel.ProductTransactionRowsEditableListViewModel.ModelsList)
                    {
                        productTransactionRowModel.DialogHostIdentifier = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// The children were never added to a database context, so closing the dialog drops them.
        /// </summary>
        public override void Cancel()
        {
            CloseDialog();
        }

        /// <summary>
        /// Only closes the dialog and stores nothing. The catch covers failures from CloseDialog.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            try
            {
                // Closing is the only step, so the children in the list are not written to the
                // database here.
                CloseDialog();
                // True is returned only when CloseDialog finishes without throwing.
                return true;
            }
            catch (Exception exception)
            {
                // The exception is written to the console and is not rethrown, so the caller sees
                // only the false result.
                Console.WriteLine(exception);
                // The user sees the shared save error message from the resources, which does not
                // name the cause.
                MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar"));
                // False tells the caller the save step failed.
                return false;
            }
        }
    }
}
