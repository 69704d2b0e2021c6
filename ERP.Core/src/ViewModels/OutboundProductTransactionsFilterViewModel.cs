/*
 * Builds the filter fields for a product transaction search whose extra fields depend on a
 * transaction type. Seven fields are always present. Three match document number, carrier or
 * payment method text against MixedFilterString, and four read deposit, start date, end date and
 * carrier conditions from a ProductTransactionFilterModel. Each customer, supplier, machine or
 * deposit flag set on the type adds a pair: an id condition plus a name or description match. The
 * constructor stores the type and the filter callback before initializing, and the advanced
 * filter's view model receives the same type.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ProductTransactions;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class OutboundProductTransactionsFilterViewModel : BaseFilterViewModel<ProductTransactionModel, ProductTransaction>
    {
        private TransactionTypeModel _transactionTypeModel;

        public TransactionTypeModel TransactionTypeModel
        {
            get => _transactionTypeModel;
            set
            {
                _transactionTypeModel = value;
                NotifyPropertyChanged(nameof(TransactionTypeModel));
            }
        }

        /// <summary>
        /// Null goes to the base as the filter callback. FilterAction is assigned here instead,
        /// before the explicit InitializeViewModel call, because that method does nothing while
        /// FilterAction is null.
        /// </summary>
        public OutboundProductTransactionsFilterViewModel(System.Action filter, TransactionTypeModel transactionTypeModel) : base(null, true)
        {
            TransactionTypeModel = transactionTypeModel;
            FilterAction = filter;
            InitializeViewModel();
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Nothing is built until a filter callback exists, so any call made before the
            // constructor sets FilterAction leaves the fields untouched.
            if (FilterAction == null)
                return;

            // The advanced filter's DataContext is expected to be an
            // OutboundProductTransactionsAdvancedFilterViewModel, and it is handed the same
            // transaction type.
            AdvancedFilter = new OutboundProductTransactionsAdvancedFilter(this);
            (AdvancedFilter.DataContext as OutboundProductTransactionsAdvancedFilterViewModel).TransactionTypeModel = TransactionTypeModel;

            // The expressions below close over this instance, and the same instance becomes
            // FilterModel, so values set on FilterModel are what the id and date conditions read.
            ProductTransactionFilterModel filterModel = new ProductTransactionFilterModel(null);

            // A null value in filterModel lets every row pass that condition; otherwise rows must
            // match it. The date bounds work the same way: with only EndDate set, every row dated
            // up to EndDate passes.
            FilterableFields =
            [
                new FilterableField<ProductTransaction>(productTransaction => productTransaction.DocumentNumber.Contains(MixedFilterString), App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label"), true, false),

                new FilterableField<ProductTransaction>(productTransaction => filterModel.DepositId == null || (filterModel.DepositId != null && productTransaction.DepositId == filterModel.DepositId),
                    App.Resources.GetByKey("Entities.Default.Properties.Deposit.Label"), true, true),

                new FilterableField<ProductTransaction>(productTransaction => filterModel.StartDate == null || (filterModel.StartDate != null && productTransaction.DocumentDate >= filterModel.StartDate),
                    App.Resources.GetByKey("Entities.Default.Properties.From.Label"), false, true),

                new FilterableField<ProductTransaction>(productTransaction => filterModel.EndDate == null || (filterModel.EndDate != null && productTransaction.DocumentDate <= filterModel.EndDate),
                    App.Resources.GetByKey("Entities.Default.Properties.To.Label"), false, true),

                new FilterableField<ProductTransaction>(productTransaction => filterModel.CarrierId == null || (filterModel.CarrierId != null && productTransaction.CarrierId == filterModel.CarrierId),
                    App.Resources.GetByKey("Entities.ProductTransaction.Properties.Carrier.Label"), false, true),

                new FilterableField<ProductTransaction>(productTransaction => productTransaction.Carrier.Description.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.ProductTransaction.Properties.CarrierFilter.Label"), true, false),

                new FilterableField<ProductTransaction>(productTransaction => productTransaction.PaymentMethod.Description.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Customer.Properties.PaymentMethod.Label"), true, false)
            ];

            // Without a transaction type, only the seven common fields exist, FilterModel is not
            // assigned and no change notification is raised.
            if (TransactionTypeModel != null)
            {
                // A type can set several flags at once, and each set flag adds its own pair of
                // fields.
                if (TransactionTypeModel.IsCustomerRelated)
                {
                    FilterableFields.Add(new FilterableField<ProductTransaction>(productTransaction => filterModel.CustomerId == null || (filterModel.CustomerId != null && productTransaction.CustomerId == filterModel.CustomerId),
                    App.Resources.GetByKey("Entities.ProductTransaction.Properties.Customer.Label"), true, true));

                    this.FilterableFields.Add(new FilterableField<ProductTransaction>(productTransaction => productTransaction.Customer.Name1.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.ProductTransaction.Properties.CustomerFilter.Label"), true, false));
                }

                if (TransactionTypeModel.IsSupplierRelated)
                {
                    FilterableFields.Add(new FilterableField<ProductTransaction>(productTransaction => filterModel.SupplierId == null || (filterModel.SupplierId != null && productTransaction.SupplierId == filterModel.SupplierId),
                    App.Resources.GetByKey("Entities.ProductTransaction.Properties.Supplier.Label"), true, true));

                    this.FilterableFields.Add(new FilterableField<ProductTransaction>(productTransaction => productTransaction.Supplier.Name1.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.PurchaseOrder.SupplierFilter.Label"), true, false));
                }

                if (TransactionTypeModel.IsMachineRelated)
                {
                    FilterableFields.Add(new FilterableField<ProductTransaction>(productTransaction => filterModel.MachineId == null || (filterModel.MachineId != null && productTransaction.MachineId == filterModel.MachineId),
                    App.Resources.GetByKey("Entities.ProductTransaction.Properties.Machine.Label"), true, true));

                    this.FilterableFields.Add(new FilterableField<ProductTransaction>(productTransaction => productTransaction.Machine.Description.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.ProductTransaction.Properties.MachineFilter.Label"), true, false));
                }

                // Deposit-related types filter on HolderDeposit, labelled as the source,
                // separately from the DepositId condition above.
                if (TransactionTypeModel.IsDepositRelated)
                {
                    FilterableFields.Add(new FilterableField<ProductTransaction>(productTransaction => filterModel.HolderDepositId == null || (filterModel.HolderDepositId != null && productTransaction.HolderDepositId == filterModel.HolderDepositId),
                    App.Resources.GetByKey("Entities.Default.Properties.Source.Label"), true, true));

                    this.FilterableFields.Add(new FilterableField<ProductTransaction>(productTransaction => productTransaction.HolderDeposit.Description.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Default.Properties.SourceFilter.Label"), true, false));
                }

                // Assigned only after every conditional field is added; FilterableFields is then
                // announced so the view picks up the final list.
                this.FilterModel = filterModel;
                NotifyPropertyChanged(nameof(FilterableFields));
            }
        }
    }
}
