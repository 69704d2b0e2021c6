using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class PurchaseOrderReason : BaseEntity
    {
        private string _code;
        private string _description;
        private bool _isDefault;
        private bool _isSubcontractorWork;

        public PurchaseOrderReason()
        {
            PurchaseOrderReasonTransactionTypes = new ObservableCollection<PurchaseOrderReasonTransactionType>();
        }

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value, nameof(Code)); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value, nameof(Description)); }
        }

        public bool IsDefault
        {
            get { return _isDefault; }
            set { SetProperty(ref _isDefault, value, nameof(IsDefault)); }
        }

        public bool IsSubcontractorWork
        {
            get { return _isSubcontractorWork; }
            set { SetProperty(ref _isSubcontractorWork, value, nameof(IsSubcontractorWork)); }
        }

        public virtual ObservableCollection<PurchaseOrderReasonTransactionType> PurchaseOrderReasonTransactionTypes { get; set; }
    }
}
