/*
 * Builds the search fields for the list of transformation product transactions, tailored to one
 * TransactionTypeModel. A fixed set of fields matches document number, deposit, date range and
 * production order row. Each relation flag on the transaction type (customer, supplier, machine,
 * holder deposit) then adds an id field, read from the filter model, and a text field matched
 * against MixedFilterString. All id and date fields read one ProductTransactionFilterModel, and
 * that instance becomes FilterModel. The advanced filter control is created first and receives the
 * same transaction type.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ProductTransactions;
using ERP.Database;
using Humanizer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class TransformationProductTransactionsFilterViewModel : BaseFilterViewModel<ProductTransactionModel, ProductTransaction>
    {
        /// <summary>
        /// The setter only notifies, so a new type has no effect on FilterableFields until
        /// InitializeViewModel runs again.
        /// </summary>
        private TransactionTypeModel _transactionTypeModel;
        public TransactionTypeModel TransactionTypeModel
        {
            get
            {
                return _transactionTypeModel;
            }

            set
            {
                _transactionTypeModel = value;
                NotifyPropertyChanged("TransactionTypeModel");
            }
        }

        /// <summary>
        /// The base gets null instead of the action, which is assigned afterwards. The order
        /// matters because InitializeViewModel does nothing while FilterAction is null and reads
        /// TransactionTypeModel, so both are set before the call at the end.
        /// </summary>
        public TransformationProductTransactionsFilterViewModel(Action filter, TransactionTypeModel transactionTypeModel) : base(null)
        {
            TransactionTypeModel = transactionTypeModel;
            FilterAction = filter;
            InitializeViewModel();
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Without a filter action nothing is built, and FilterableFields, FilterModel and
            // AdvancedFilter stay as they were.
            if (FilterAction == null)
            {
                return;
            }

            // The control's DataContext must be a
            // TransformationProductTransactionsAdvancedFilterViewModel; otherwise the as-cast
            // yields null and the assignment of TransactionTypeModel on the next line throws a
            // NullReferenceException.
            AdvancedFilter = new TransformationProductTransactionsAdvancedFilter(this);
            (AdvancedFilter.DataContext as TransformationProductTransactionsAdvancedFilterViewModel).TransactionTypeModel = TransactionTypeModel;

            // One filter model is captured by all the predicates; its values are read when a
            // predicate runs, not now.
            ProductTransactionFilterModel filterModel = new ProductTransactionFilterModel(null);

            // Id and date fields treat a null filter value as matching everything. Dates are
            // compared with the time included, and both bounds are inclusive: with StartDate set
            // and EndDate null, every transaction at or after StartDate passes. The production
            // order row field passes a transaction when at least one of its rows not flagged
            // IsDeleted has that row id.
            FilterableFields = new List<FilterableField<ProductTransaction>>
            {
                new FilterableField<ProductTransaction>(
                    productTransaction => productTransaction.DocumentNumber.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label"),
                    true,
                    false,
                    null),
                new FilterableField<ProductTransaction>(
                    productTransaction => filterModel.DepositId == null || filterModel.DepositId != null && productTransaction.DepositId == filterModel.DepositId,
                    App.Resources.GetByKey("Entities.Default.Properties.Deposit.Label"),
                    true,
                    true,
                    null),
                new FilterableField<ProductTransaction>(
                    productTransaction => filterModel.StartDate == null || filterModel.StartDate != null && productTransaction.DocumentDate >= filterModel.StartDate,
                    App.Resources.GetByKey("Entities.Default.Properties.From.Label"),
                    false,
                    true,
                    null),
                new FilterableField<ProductTransaction>(
                    productTransaction => filterModel.EndDate == null || filterModel.EndDate != null && productTransaction.DocumentDate <= filterModel.EndDate,
                    App.Resources.GetByKey("Entities.Default.Properties.To.Label"),
                    false,
                    true,
                    null),
                new FilterableField<ProductTransaction>(
                    productTransaction => filterModel.ProductionOrderRowId == null || filterModel.ProductionOrderRowId != null && productTransaction.ProductTransactionRows.Any(x => x.ProductionOrderRowId == filterModel.ProductionOrderRowId && !x.IsDeleted),
                    App.Resources.GetByKey("Entities.SalesOrder.Properties.ProductionOrderRow.Label"),
                    false,
                    true,
                    null),
            };

            // With no transaction type, only the five fields above exist.
            if (TransactionTypeModel != null)
            {
                // The flags are checked independently, so a type related to both customers and
                // machines ends up with 5 + 2 + 2 = 9 fields.
                if (TransactionTypeModel.IsCustomerRelated)
                {
                    FilterableFields.Add(new FilterableField<ProductTransaction>(
                        productTransaction => filterModel.CustomerId == null || filterModel.CustomerId != null && productTransaction.CustomerId == filterModel.CustomerId,
                        App.Resources.GetByKey("Entities.ProductTransaction.Properties.Customer.Label"),
                        true,
                        true,
                        null));

                    FilterableFields.Add(new FilterableField<ProductTransaction>(
                        productTransaction => productTransaction.Customer.Name1.Contains(MixedFilterString),
                        App.Resources.GetByKey("Entities.ProductTransaction.Properties.CustomerFilter.Label"),
                        true,
                        false,
                        null));
                }

                if (TransactionTypeModel.IsSupplierRelated)
                {
                    FilterableFields.Add(new FilterableField<ProductTransaction>(
                        productTransaction => filterModel.SupplierId == null || filterModel.SupplierId != null && productTransaction.SupplierId == filterModel.SupplierId,
                        App.Resources.GetByKey("Entities.ProductTransaction.Properties.Supplier.Label"),
                        true,
                        true,
                        null));

                    FilterableFields.Add(new FilterableField<ProductTransaction>(
                        productTransaction => productTransaction.Supplier.Name1.Contains(MixedFilterString),
                        App.Resources.GetByKey("Entities.PurchaseOrder.SupplierFilter.Label"),
                        true,
                        false,
                        null));
                }

                if (TransactionTypeModel.IsMachineRelated)
                {
                    FilterableFields.Add(new FilterableField<ProductTransaction>(
                        productTransaction => filterModel.MachineId == null || filterModel.MachineId != null && productTransaction.MachineId == filterModel.MachineId,
                        App.Resources.GetByKey("Entities.ProductTransaction.Properties.Machine.Label"),
                        true,
                        true,
                        null));

                    FilterableFields.Add(new FilterableField<ProductTransaction>(
                        productTransaction => productTransaction.Machine.Description.Contains(MixedFilterString),
                        App.Resources.GetByKey("Entities.ProductTransaction.Properties.MachineFilter.Label"),
                        true,
                        false,
                        null));
                }

                if (TransactionTypeModel.IsDepositRelated)
                {
                    // HolderDepositId filters by the source deposit, separately from the DepositId
                    // field above.
                    FilterableFields.Add(new FilterableField<ProductTransaction>(
                        productTransaction => filterModel.HolderDepositId == null || filterModel.HolderDepositId != null && productTransaction.HolderDepositId == filterModel.HolderDepositId,
                        App.Resources.GetByKey("Entities.Default.Properties.Source.Label"),
                        true,
                        true,
                        null));

                    FilterableFields.Add(new FilterableField<ProductTransaction>(
                        productTransaction => productTransaction.HolderDeposit.Description.Contains(MixedFilterString),
                        App.Resources.GetByKey("Entities.Default.Properties.SourceFilter.Label"),
                        true,
                        false,
                        null));
                }
            }

            FilterModel = filterModel;
            // The list is replaced rather than changed in place, so bindings are told to re-read
            // FilterableFields.
            NotifyPropertyChanged("FilterableFields");
        }
    }
}
