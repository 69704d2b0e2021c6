/*
 * Builds the fields a product transaction list can be filtered on and passes them, with a shared
 * filter model, to the base filter view model and an advanced-filter control. Each field pairs a
 * predicate with a localized label. Some predicates test the free-text MixedFilterString; others
 * read values from one DynaInboundProductTransactionFilterModel, which they capture and which is
 * then exposed as FilterModel. The flags of the transaction type model decide which extra fields
 * exist. The filter action must be set before InitializeViewModel runs, because without it the
 * method returns without building anything.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.DynaInboundProductTransactions;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Class DynaInboundProductTransactionsFilterViewModel.
    /// Implements the <see cref="BaseFilterViewModel{DynaInboundProductTransactionModel, ProductTransaction}" />
    /// </summary>
    /// <seealso cref="BaseFilterViewModel{DynaInboundProductTransactionModel, ProductTransaction}" />
    public class DynaInboundProductTransactionsFilterViewModel : BaseFilterViewModel<DynaInboundProductTransactionModel, ProductTransaction>
    {
        /// <summary>
        /// Decides which account and reference fields InitializeViewModel adds. Changing it later
        /// leaves the fields as they are until InitializeViewModel runs again.
        /// </summary>
        private DynaTransactionTypeModel _transactionTypeModel;
        public DynaTransactionTypeModel TransactionTypeModel
        {
            get { return _transactionTypeModel; }
            set
            {
                _transactionTypeModel = value;
                this.NotifyPropertyChanged(nameof(TransactionTypeModel));
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DynaInboundProductTransactionsFilterViewModel"/> class.
        /// </summary>
        /// <param name="filter">Action(s) when requesting filtering.</param>
        /// <param name="transactionTypeModel">The transaction type model.</param>
        public DynaInboundProductTransactionsFilterViewModel(Action filter, DynaTransactionTypeModel transactionTypeModel) : base(null,true)
        {
            // Both assignments must come before the call below: the type selects the fields, and a
            // null FilterAction makes InitializeViewModel return at once.
            TransactionTypeModel = transactionTypeModel;
            this.FilterAction = filter;
            this.InitializeViewModel();
        }

        /// <summary>
        /// Initializes the view model.
        /// </summary>
        /// <param name="shouldLoadAdvancedFilters">if set to <c>true</c> [should load advanced filters].</param>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Initializing default when calling inside a Function
            if (this.FilterAction == null)
            {
                // A call made before FilterAction is assigned leaves FilterableFields and
                // FilterModel untouched.
                return;
            }

            // Every value-based predicate captures this one instance, so each run reads its
            // current StartDate, DepositId and other values. A null value means that field does
            // not restrict anything. Each call creates a new model, dropping the values set on the
            // previous one.
            var filterModel = new DynaInboundProductTransactionFilterModel(null);

            // Fields built with the extra (false, true) arguments read the filter model, and the
            // others match the free text against one property. Both date bounds are inclusive (>=
            // StartDate, <= EndDate).
            this.FilterableFields = new List<FilterableField<ProductTransaction>>()
            {
            new FilterableField<ProductTransaction>(
               predicate: productTransaction => productTransaction.DocumentNumber.Contains(this.MixedFilterString),
                fieldDisplayName: App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label")),
                new FilterableField<ProductTransaction>(
                    predicate: productTransaction => filterModel.StartDate == null || filterModel.StartDate != null && productTransaction.DocumentDate >= filterModel.StartDate,
                    fieldDisplayName: App.Resources.GetByKey("Entities.Default.Properties.From.Label"),
                    false, true),
                new FilterableField<ProductTransaction>(
                    predicate: productTransaction => filterModel.EndDate == null || filterModel.EndDate != null && productTransaction.DocumentDate <= filterModel.EndDate,
                    fieldDisplayName: App.Resources.GetByKey("Entities.Default.Properties.To.Label"),
                    false, true),
                 new FilterableField<ProductTransaction>(
                    predicate: productTransaction => filterModel.DepositId == null || filterModel.DepositId != null && productTransaction.DepositId == filterModel.DepositId,
                    fieldDisplayName: App.Resources.GetByKey("Entities.Default.Properties.Deposit.Label"),
                    false, true),
                 new FilterableField<ProductTransaction>(
                    predicate: productTransaction => productTransaction.Deposit.Description.Contains(this.MixedFilterString),
                    fieldDisplayName: App.Resources.GetByKey("Entities.ProductTransaction.Properties.DepositFilter.Label")),
            };

            // With no transaction type, only the number, date, warehouse and payment fields exist.
            if (TransactionTypeModel != null)
            {
                // The flag checks are independent, so a type with several flags gets every
                // matching pair of fields. Each pair is an id filter plus a free-text name filter.
                if (TransactionTypeModel.IsAccountTypeIdCustomer) // Outbound
                {

                    this.FilterableFields.Add(
                        new FilterableField<ProductTransaction>(
                        predicate: productTransaction => filterModel.CustomerId == null || filterModel.CustomerId != null && productTransaction.CustomerId == filterModel.CustomerId,
                            fieldDisplayName: App.Resources.GetByKey("Entities.ProductTransaction.Properties.Customer.Label"),
                            false, true));
                    this.FilterableFields.Add(
                           new FilterableField<ProductTransaction>(
                               predicate: productTransaction => productTransaction.Customer.Name1.Contains(this.MixedFilterString),
                               fieldDisplayName: App.Resources.GetByKey("Entities.ProductTransaction.Properties.CustomerFilter.Label")));
                }
                if (TransactionTypeModel.IsAccountTypeIdSupplier) // Inbound
                {
                    this.FilterableFields.Add(
                        new FilterableField<ProductTransaction>(
                        predicate: productTransaction => filterModel.SupplierId == null || filterModel.SupplierId != null && productTransaction.SupplierId == filterModel.SupplierId,
                            fieldDisplayName: App.Resources.GetByKey("Entities.ProductTransaction.Properties.Supplier.Label"),
                            false, true));
                    this.FilterableFields.Add(
                           new FilterableField<ProductTransaction>(
                              predicate: productTransaction => productTransaction.Supplier.Name1.Contains(this.MixedFilterString),
                              fieldDisplayName: App.Resources.GetByKey("Entities.PurchaseOrder.SupplierFilter.Label")));
                }
                // Deposit-type transactions add the holder deposit as the source, filtered either
                // by id or by its description.
                if (TransactionTypeModel.IsAccountTypeIdDeposit)
                {
                    this.FilterableFields.Add(
                       new FilterableField<ProductTransaction>(
                           predicate: productTransaction => filterModel.HolderDepositId == null || filterModel.HolderDepositId != null && productTransaction.HolderDepositId == filterModel.HolderDepositId,
                           fieldDisplayName: App.Resources.GetByKey("Entities.Default.Properties.Source.Label"),
                           false, true));
                    this.FilterableFields.Add(
                        new FilterableField<ProductTransaction>(
                            predicate: productTransaction => productTransaction.HolderDeposit.Description.Contains(this.MixedFilterString),
                            fieldDisplayName: App.Resources.GetByKey("Entities.Default.Properties.SourceFilter.Label")));
                }
                if (TransactionTypeModel.IsReferenceIdPurchaseOrder) // Inbound
                {
                    // Matches when any non-deleted row points at the chosen purchase order row. A
                    // null PurchaseOrderRowId lets every transaction through.
                    this.FilterableFields.Add(
                      new FilterableField<ProductTransaction>(
                         predicate: productTransaction => 
                         filterModel.PurchaseOrderRowId == null || 
                         filterModel.PurchaseOrderRowId != null && 
                         productTransaction.ProductTransactionRows.Any(x => x.PurchaseOrderRowId == filterModel.PurchaseOrderRowId && !x.IsDeleted),
                         fieldDisplayName: App.Resources.GetByKey("Entities.PurchaseOrders.Properties.PurchaseOrderRow.Label"),
                         false, true));
                    // The length check runs first, so an empty search lets through a transaction
                    // with no rows, which Any alone would reject. When text is entered, only
                    // non-deleted rows whose purchase order number contains it count.
                    this.FilterableFields.Add(
                        new FilterableField<ProductTransaction>(
                           predicate: productTransaction =>
                           MixedFilterString.Length == 0 ||
                           productTransaction.ProductTransactionRows.Any(x =>
                               x.PurchaseOrderRow.PurchaseOrder.DocumentNumber.Contains(this.MixedFilterString) &&
                               !x.IsDeleted),
                           fieldDisplayName: App.Resources.GetByKey("Entities.ProductTransaction.Properties.PurchaseOrderFilter.Label")));
                }
            }

            // This is published after all captured fields have been added, with or without a
            // transaction type.
            FilterModel = filterModel;

            // Added for every transaction type, after FilterModel is set. It uses only the free
            // text, so it needs no filter model.
            this.FilterableFields.Add(
               new FilterableField<ProductTransaction>(
                   predicate: productTransaction => productTransaction.PaymentMethod.Description.Contains(this.MixedFilterString),
                   fieldDisplayName: App.Resources.GetByKey("Entities.Customer.Properties.PaymentMethod.Label")));

            // Raised once the list is complete, because Add on the List goes through no property
            // setter.
            NotifyPropertyChanged(nameof(this.FilterableFields));

            // Each call creates a new advanced-filter control and passes it this view model. The
            // control's DataContext is expected to be a
            // DynaInboundProductTransactionsAdvancedFilterViewModel, which then receives the same
            // transaction type.
            this.AdvancedFilter = new DynaInboundProductTransactionsAdvancedFilter(this);
            (this.AdvancedFilter.DataContext as DynaInboundProductTransactionsAdvancedFilterViewModel).TransactionTypeModel = this.TransactionTypeModel;
        }
    }
}
