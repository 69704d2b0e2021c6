using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class Rebate : BaseEntity
    {
        private string _customer;
        private int? _customerId;
        private DateTime _effectiveDate;
        private DateTime _expirationDate;
        private RebateRecurringEffectivenessEnum? _rebateRecurringEffectivenessType;
        private int _type;

        public Rebate()
        {
            RebateTransactionTypes = new ObservableCollection<RebateTransactionType>();
            RebateRows = new ObservableCollection<RebateRow>();
            RebateProductGroups = new ObservableCollection<RebateProductGroup>();
            RebateProductCategories = new ObservableCollection<RebateProductCategory>();
        }

        public string Customer
        {
            get { return _customer; }
            set { SetProperty(ref _customer, value, nameof(Customer)); }
        }

        public int? CustomerId
        {
            get { return _customerId; }
            set { SetProperty(ref _customerId, value, nameof(CustomerId)); }
        }

        public DateTime EffectiveDate
        {
            get { return _effectiveDate; }
            set { SetProperty(ref _effectiveDate, value, nameof(EffectiveDate)); }
        }

        public DateTime ExpirationDate
        {
            get { return _expirationDate; }
            set { SetProperty(ref _expirationDate, value, nameof(ExpirationDate)); }
        }

        public RebateRecurringEffectivenessEnum? RebateRecurringEffectivenessType
        {
            get { return _rebateRecurringEffectivenessType; }
            set { SetProperty(ref _rebateRecurringEffectivenessType, value, nameof(RebateRecurringEffectivenessType)); }
        }

        public int Type
        {
            get { return _type; }
            set { SetProperty(ref _type, value, nameof(Type)); }
        }

        public virtual ObservableCollection<RebateProductCategory> RebateProductCategories { get; set; }
        public virtual ObservableCollection<RebateProductGroup> RebateProductGroups { get; set; }
        public virtual ObservableCollection<RebateRow> RebateRows { get; set; }
        public virtual ObservableCollection<RebateTransactionType> RebateTransactionTypes { get; set; }
    }
}
