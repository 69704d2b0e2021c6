/*
 * Holds the filter state for an invoice list and exposes it as a list of predicates over
 * InvoiceItem, each paired with a label from App.Resources. The text predicates match
 * MixedFilterString. The others read nullable id and date properties, and a null property lets
 * every invoice through. Each setter raises a change notification, so the advanced filter control,
 * which is built with this same instance, and the predicates always see the same values. The
 * filter callback is passed straight to the base constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using ERP.Core.UserControls.Invoices;
using ERP.Database.Views;

namespace ERP.Core.ViewModels.InvoicesView
{
    public class InvoicesViewFilterViewModel : BaseViewFilterViewModel<InvoiceItem>
    {
        /// <summary>
        /// Cache for the predicate list; it stays null until FilterableFields is first read and is
        /// never rebuilt afterwards.
        /// </summary>
        private List<FilterableViewField<InvoiceItem>> _filterableFields;

        public override List<FilterableViewField<InvoiceItem>> FilterableFields
        {
            get
            {
                if (_filterableFields == null)
                {
                    // Each lambda captures this view model rather than copying values, so a
                    // predicate reads the current CustomerId, dates or search text every time it
                    // runs. Changing a property later therefore changes the results of the same
                    // cached list.
                    _filterableFields = new List<FilterableViewField<InvoiceItem>>()
                    {
                        new FilterableViewField<InvoiceItem>(item => item.DocumentNumber.Contains(MixedFilterString), App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentNumber.Label") ,true),

                        new FilterableViewField<InvoiceItem>(item => item.FiscalNumber.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Invoice.Properties.FiscalNumber.Label")),

                        new FilterableViewField<InvoiceItem>(item => (CustomerId == null ||  (CustomerId != null && item.CustomerId == CustomerId)) , App.Resources.GetByKey("Entities.ProductStock.Properties.Holder.Label"), isAdvanced: true),

                        new FilterableViewField<InvoiceItem>(item => ProductId == null || ProductId != null && item.InvoiceRowItems.Where(x=> x.ProductId == ProductId).Any() , App.Resources.GetByKey("Entities.Product.Properties.Product.Label"), isAdvanced: true),

                        new FilterableViewField<InvoiceItem>(item => (DepositId == null ||  (DepositId != null && item.DepositId == DepositId)) , App.Resources.GetByKey("Entities.ProductTransaction.Properties.Deposit.Label"), isAdvanced: true),

                        new FilterableViewField<InvoiceItem>(item => (StartDate == null ||  (StartDate != null && item.DocumentDate >= StartDate)) , App.Resources.GetByKey("Entities.Default.Properties.From.Label"), isAdvanced: true),

                        new FilterableViewField<InvoiceItem>(item => (EndDate == null ||  (EndDate != null && item.DocumentDate <= EndDate)) , App.Resources.GetByKey("Entities.Default.Properties.To.Label"), isAdvanced: true),

                        new FilterableViewField<InvoiceItem>(item => item.DepositDescription.Contains(MixedFilterString) , App.Resources.GetByKey("Entities.ProductTransaction.Properties.DepositFilter.Label")),

                        new FilterableViewField<InvoiceItem>(item => (PaymentMethodId == null ||  (PaymentMethodId != null && item.PaymentMethodId == PaymentMethodId)) , App.Resources.GetByKey("Entities.Customer.Properties.PaymentMethod.Label"), isAdvanced: true),

                        new FilterableViewField<InvoiceItem>(item => (DeadLineId == null ||  (DeadLineId != null && item.DeadlineId == DeadLineId)), App.Resources.GetByKey("Entities.Default.Properties.Deadline.Label"), isAdvanced: true),
                        new FilterableViewField<InvoiceItem>(item => (CurrencyId == null ||  (CurrencyId != null && item.CurrencyId == CurrencyId)) , App.Resources.GetByKey("Entities.Default.Properties.Currency.Label"), isAdvanced: true),
                    };
                }
                return _filterableFields;
            }
        }

        #region Ordered Date Between
        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                // A start date later than the current end date is rejected and the start is
                // cleared to null. With an end of 10 March, a start of 12 March becomes null,
                // while 10 March is kept.
                _startDate = EndDate != null && value <= EndDate || EndDate == null ? value : null;
                NotifyPropertyChanged(nameof(StartDate));
            }
        }

        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                // Mirror of StartDate: an end date earlier than the start is cleared to null
                // rather than stored. Both bounds are inclusive, so start and end may be the same
                // day.
                _endDate = StartDate != null && value >= StartDate || StartDate == null ? value : null;
                NotifyPropertyChanged(nameof(EndDate));
            }
        }
        #endregion

        #region Dropdown Filter Fields

        /// <summary>
        /// The dropdown ids below are stored as given with no range check; setting one back to null
        /// removes that restriction from its predicate.
        /// </summary>
        public int? DepositId
        {
            get => _depositId;
            set
            {
                _depositId = value;
                NotifyPropertyChanged(nameof(DepositId));
            }
        }

        public int? ProductId
        {
            get => _productId;
            set
            {
                _productId = value;
                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        public int? CustomerId
        {
            get => _customerId;
            set
            {
                _customerId = value;
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }

        public int? PaymentMethodId
        {
            get => _paymentMethodId;
            set
            {
                _paymentMethodId = value;
                NotifyPropertyChanged(nameof(PaymentMethodId));
            }
        }

        public int? DeadLineId
        {
            get => _deadLineId;
            set
            {
                _deadLineId = value;
                NotifyPropertyChanged(nameof(DeadLineId));
            }
        }

        public int? CurrencyId
        {
            get => _currencyId;
            set
            {
                _currencyId = value;
                NotifyPropertyChanged(nameof(CurrencyId));
            }
        }
        #endregion

        /// <summary>
        /// All backing fields start null, so a new instance applies no advanced restriction until
        /// the user picks a value.
        /// </summary>
        private DateTime? _startDate;
        private DateTime? _endDate;
        private int? _depositId;
        private int? _productId;
        private int? _customerId;
        private int? _paymentMethodId;
        private int? _deadLineId;
        private int? _currencyId;

        /// <summary>
        /// Holds the single advanced filter control once it is created; later reads return the same
        /// instance.
        /// </summary>
        private UserControl _advancedFilter;

        /// <summary>
        /// Built lazily once and bound to this view model, so the control and the filter list share
        /// the same property values.
        /// </summary>
        public override UserControl AdvancedFilter
        {
            get
            {
                if (_advancedFilter == null)
                {
                    _advancedFilter = new InvoicesViewAdvancedFilter(this);
                }

                return _advancedFilter;
            }
        }

        /// <summary>
        /// The Func&lt;Task&gt; is handed to the base constructor unchanged; this class never calls
        /// it itself.
        /// </summary>
        public InvoicesViewFilterViewModel(Func<Task> filter) : base(filter)
        {
        }
        /// <summary>
        /// Empty on purpose: the filter has nothing to load when it starts, and the fields are
        /// built on first access.
        /// </summary>
        public override void InitializeViewModel()
        {
            return;
        }
    }
}
