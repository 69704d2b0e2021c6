/*
 * Builds the simple and advanced filter definitions for the outbound product transaction list,
 * choosing the fields from the selected delivery note type. InitializeViewModel fills
 * FilterableFields with predicates over ProductTransaction. Text predicates match
 * MixedFilterString, and structured ones read a shared DynaOutboundProductTransactionFilterModel
 * whose null values let every row through. It then creates the advanced filter control and hands
 * that control's view model the same transaction type. The constructor must set
 * TransactionTypeModel and FilterAction before calling InitializeViewModel, because the method
 * reads both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Windows;
using ERP.Core.Models;
using ERP.Core.UserControls.DynaOutboundProductTransactions;
using ERP.Database;
using ERP.Domain.Components;

namespace ERP.Core.ViewModels
{
    public class DynaOutboundProductTransactionsFilterViewModel : BaseFilterViewModel<DynaOutboundProductTransactionModel, ProductTransaction>
    {
        // Variable que determina el tipo de albarán seleccionado
        private DynaTransactionTypeModel _transactionTypeModel;

        public DynaTransactionTypeModel TransactionTypeModel
        {
            get { return _transactionTypeModel; }
            set
            {
                // Setting this alone does not rebuild the filter fields. InitializeViewModel has
                // to run again for a new type to change them.
                _transactionTypeModel = value;
                NotifyPropertyChanged("TransactionTypeModel");
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="transactionTypeModel"></param>
        public DynaOutboundProductTransactionsFilterViewModel(Action filter, DynaTransactionTypeModel transactionTypeModel)
            : base(null, true)
        {
            // Both assignments come before InitializeViewModel because that method returns early
            // without FilterAction and picks type-specific fields from TransactionTypeModel.
            TransactionTypeModel = transactionTypeModel;
            FilterAction = filter;
            InitializeViewModel();
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Without a filter callback nothing is built, and FilterableFields, FilterModel and
            // AdvancedFilter keep whatever they held before.
            if (FilterAction == null)
                return;

            // Every predicate below closes over this local instance, so it reads the values
            // present when it is evaluated, not when it is built. If FilterModel were later
            // replaced by another object, these predicates would still read this one. Example:
            // with StartDate null and EndDate set to a day D, the From predicate is true for every
            // transaction, and the To predicate keeps only those with DocumentDate <= D.
            DynaOutboundProductTransactionFilterModel filterModel = new DynaOutboundProductTransactionFilterModel();
            // The text fields are ORed into the free text search; the advanced ones (true as the
            // fourth argument) use the structured values in filterModel, each on its own.
            FilterableFields = new List<FilterableField<ProductTransaction>>
            {
                new FilterableField<ProductTransaction>(productTransaction => productTransaction.DocumentNumber.Contains(this.MixedFilterString),
                    ERP.Core.App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label"), true){},
                new FilterableField<ProductTransaction>(
                    productTransaction => filterModel.StartDate == null || filterModel.StartDate != null &&
                    productTransaction.DocumentDate >= filterModel.StartDate,
                    ERP.Core.App.Resources.GetByKey("Entities.Default.Properties.From.Label"), true, true){},
                new FilterableField<ProductTransaction>(
                    productTransaction => filterModel.EndDate == null || filterModel.EndDate != null &&
                    productTransaction.DocumentDate <= filterModel.EndDate,
                    ERP.Core.App.Resources.GetByKey("Entities.Default.Properties.To.Label"), true, true){},
                new FilterableField<ProductTransaction>( productTransaction => filterModel.DepositId == null ||
                    (filterModel.DepositId != null && productTransaction.DepositId == filterModel.DepositId),
                    ERP.Core.App.Resources.GetByKey("Entities.Default.Properties.Deposit.Label"), true, true){},
                 new FilterableField<ProductTransaction>(
                    productTransaction => productTransaction.Deposit.Description.Contains(this.MixedFilterString),
                    ERP.Core.App.Resources.GetByKey("Entities.ProductTransaction.Properties.DepositFilter.Label"), true){},
            };

            // With no delivery note type, only common fields are added.
            if (TransactionTypeModel != null)
            {
                // The flags are checked independently, so a type with several flags set gets every
                // matching pair of fields. Each pair is an id predicate on filterModel plus a
                // free-text search on a name. The customer pair filters on CustomerId and on
                // Customer.Name1.
                if (TransactionTypeModel.IsAccountTypeIdCustomer)
                {
                    FilterableFields.Add(new FilterableField<ProductTransaction>(productTransaction => filterModel.CustomerId == null ||
                    (filterModel.CustomerId != null && productTransaction.CustomerId == filterModel.CustomerId),
                    ERP.Core.App.Resources.GetByKey("Entities.ProductTransaction.Properties.Customer.Label"), true, true){});

                    FilterableFields.Add(new FilterableField<ProductTransaction>(
                    productTransaction => productTransaction.Customer.Name1.Contains(this.MixedFilterString),
                    ERP.Core.App.Resources.GetByKey("Entities.ProductTransaction.Properties.CustomerFilter.Label"), true){});
                }

                // The supplier pair filters on SupplierId from filterModel and matches the free
                // text against Supplier.Name1.
                if (TransactionTypeModel.IsAccountTypeIdSupplier)
                {
                    FilterableFields.Add(new FilterableField<ProductTransaction>(productTransaction => filterModel.SupplierId == null ||
                    (filterModel.SupplierId != null && productTransaction.SupplierId == filterModel.SupplierId),
                    ERP.Core.App.Resources.GetByKey("Entities.ProductTransaction.Properties.Supplier.Label"), true, true){});

                    FilterableFields.Add(new FilterableField<ProductTransaction>(
                    productTransaction => productTransaction.Supplier.Name1.Contains(this.MixedFilterString),
                    ERP.Core.App.Resources.GetByKey("Entities.PurchaseOrder.SupplierFilter.Label"), true){});
                }

                // The machine pair filters on MachineId and matches the free text against the
                // machine Description.
                if (TransactionTypeModel.IsAccountTypeIdMachine)
                {
                    FilterableFields.Add(new FilterableField<ProductTransaction>(productTransaction => filterModel.MachineId == null ||
                        (filterModel.MachineId != null && productTransaction.MachineId == filterModel.MachineId),
                        ERP.Core.App.Resources.GetByKey("Entities.ProductTransaction.Properties.Machine.Label"), true, true){});

                    FilterableFields.Add(new FilterableField<ProductTransaction>(
                    productTransaction => productTransaction.Machine.Description.Contains(this.MixedFilterString),
                    ERP.Core.App.Resources.GetByKey("Entities.ProductTransaction.Properties.MachineFilter.Label"), true){});
                }
                // The destination pair uses HolderDepositId, which is separate from DepositId
                // above. The source deposit and the destination deposit can therefore be filtered
                // independently.
                if (TransactionTypeModel.IsAccountTypeIdDeposit)
                {
                    FilterableFields.Add(new FilterableField<ProductTransaction>(
                        productTransaction => filterModel.HolderDepositId == null || (filterModel.HolderDepositId != null &&
                        productTransaction.HolderDepositId == filterModel.HolderDepositId),
                        ERP.Core.App.Resources.GetByKey("Entities.ProductTransaction.Properties.DestinationDeposit.Label"), true, true
                        ){});

                    FilterableFields.Add(new FilterableField<ProductTransaction>(
                    productTransaction => productTransaction.HolderDeposit.Description.Contains(this.MixedFilterString),
                    ERP.Core.App.Resources.GetByKey("Entities.Default.Properties.HolderDestinationFilter.Label"), true){});
                }
            }

            // FilterModel receives the same instance the predicates captured, so values written
            // through FilterModel reach them. The fields added after this line capture it too.
            FilterModel = filterModel;

            // Fields from here on are added for every transaction type, including when
            // TransactionTypeModel is null.
            FilterableFields.Add(new FilterableField<ProductTransaction>(productTransaction => filterModel.CarrierId == null ||
                    (filterModel.CarrierId != null && productTransaction.CarrierId == filterModel.CarrierId),
                    ERP.Core.App.Resources.GetByKey("Entities.ProductTransaction.Properties.Carrier.Label"), true, true){});


            FilterableFields.Add(new FilterableField<ProductTransaction>(
                    productTransaction => productTransaction.Carrier.Description.Contains(this.MixedFilterString),
                    ERP.Core.App.Resources.GetByKey("Entities.ProductTransaction.Properties.CarrierFilter.Label"), true){});

            FilterableFields.Add(new FilterableField<ProductTransaction>(
                    productTransaction => productTransaction.PaymentMethod.Description.Contains(this.MixedFilterString),
                    ERP.Core.App.Resources.GetByKey("Entities.Customer.Properties.PaymentMethod.Label"), true){});

            FilterableFields.Add(new FilterableField<ProductTransaction>(
                    productTransaction => productTransaction.ExternalDocumentNumber.Contains(this.MixedFilterString),
                    ERP.Core.App.Resources.GetByKey("Entities.ProductTransaction.Properties.ExternalDocumentNumber.Label"), true){});

            FilterableFields.Add(new FilterableField<ProductTransaction>(
                    productTransaction => productTransaction.Trip.DocumentNumber.Contains(this.MixedFilterString),
                    ERP.Core.App.Resources.GetByKey("Entities.ProductTransaction.Properties.TripDocumentNumber.Label"), true){});

            FilterableFields.Add(new FilterableField<ProductTransaction>(
                    productTransaction => productTransaction.InvoiceNumber.Contains(this.MixedFilterString),
                    ERP.Core.App.Resources.GetByKey("Entities.Default.Properties.InvoiceNumber.Label")){});

            // Matches when a non-deleted row belongs to a delivery whose sales order document
            // number contains the search text. For example, the text "12" matches a transaction
            // with a live row linked to order number 1203.
            FilterableFields.Add(new FilterableField<ProductTransaction>(
                    productTransaction => productTransaction.ProductTransactionRows.Any(x => !x.IsDeleted) && 
                    productTransaction.ProductTransactionRows.Any(x => !x.IsDeleted && x.Delivery.SalesOrderRow.Order.DocumentNumber.Contains(this.MixedFilterString )),
                    ERP.Core.Properties.Resources.ComboBoxes_PalletsInvetoryAddFilterParameters_Order_Box){});

            // With ProductId null every transaction passes. Otherwise a transaction passes if any
            // of its non-deleted rows has that ProductId, so one matching line is enough.
            FilterableFields.Add(new FilterableField<ProductTransaction>(productTransaction => filterModel.ProductId == null ||
            (filterModel.ProductId != null && productTransaction.ProductTransactionRows.Any(x => !x.IsDeleted && x.ProductId == filterModel.ProductId)),
                    ERP.Core.App.Resources.GetByKey("ComboBoxes.PaperPrevisionsProductsReportFilter.Product.Box"), true, true));

            // List<T>.Add raises no change event, so the property is announced by name once all
            // fields are in the list.
            NotifyPropertyChanged("FilterableFields");

            // Each run creates a new advanced filter control bound to this view model, then copies
            // the transaction type into its DataContext. The cast throws InvalidCastException if
            // that DataContext is not a DynaOutboundProductTransactionsAdvancedFilterViewModel.
            this.AdvancedFilter = new DynaOutboundProductTransactionsAdvancedFilter(this);
            ((DynaOutboundProductTransactionsAdvancedFilterViewModel)this.AdvancedFilter.DataContext).TransactionTypeModel = TransactionTypeModel;
        }

    }
}
