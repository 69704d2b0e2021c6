/*
 * Models a rebate, optionally for one customer, valid from an effective date to an expiration
 * date. It owns four collections: transaction types, rows, product groups and product categories.
 * The constructor creates all four empty, so none is null on a new rebate, and each scalar setter
 * hands its field by reference to SetProperty.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A customer rebate valid between two dates, with its rows, categories, groups and transaction types.
    /// </summary>
    public class Rebate : BaseEntity
    {
        /// <summary>
        /// Nullable, so a rebate need not name a customer.
        /// </summary>
        private int? _customerId;
        /// <summary>
        /// Both dates are required and start at DateTime.MinValue; the setters accept an expiration
        /// date earlier than the effective date.
        /// </summary>
        private DateTime _effectiveDate;
        private DateTime _expirationDate;
        /// <summary>
        /// Nullable enum, so a rebate may have no recurring effectiveness type.
        /// </summary>
        private RebateRecurringEffectivenessEnum? _rebateRecurringEffectivenessType;
        /// <summary>
        /// Type is a plain int, not an enum, so any integer value is accepted.
        /// </summary>
        private int _type;

        public Rebate()
        {
            RebateTransactionTypes = new ObservableCollection<RebateTransactionType>();
            RebateRows = new ObservableCollection<RebateRow>();
            RebateProductGroups = new ObservableCollection<RebateProductGroup>();
            RebateProductCategories = new ObservableCollection<RebateProductCategory>();
        }

        public int? CustomerId
        {
            get { return _customerId; }
            set { SetProperty(ref _customerId, value); }
        }

        public DateTime EffectiveDate
        {
            get { return _effectiveDate; }
            set { SetProperty(ref _effectiveDate, value); }
        }

        public DateTime ExpirationDate
        {
            get { return _expirationDate; }
            set { SetProperty(ref _expirationDate, value); }
        }

        public RebateRecurringEffectivenessEnum? RebateRecurringEffectivenessType
        {
            get { return _rebateRecurringEffectivenessType; }
            set { SetProperty(ref _rebateRecurringEffectivenessType, value); }
        }

        public int Type
        {
            get { return _type; }
            set { SetProperty(ref _type, value); }
        }

        public virtual Customer Customer { get; set; }
        public virtual ObservableCollection<RebateProductCategory> RebateProductCategories { get; set; }
        public virtual ObservableCollection<RebateProductGroup> RebateProductGroups { get; set; }
        public virtual ObservableCollection<RebateRow> RebateRows { get; set; }
        public virtual ObservableCollection<RebateTransactionType> RebateTransactionTypes { get; set; }
    }
}
