/*
 * Holds a purchase order reason: its code, its description and two flags, each written through
 * SetProperty, plus the collection of link rows that tie the reason to transaction types. A new
 * instance starts with that collection already made, so link rows can be added before any are
 * loaded.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A reason for a purchase order, with the transaction types it allows.
    /// </summary>
    public class PurchaseOrderReason : BaseEntity
    {
        private string _code;
        private string _description;
        private bool _isDefault;
        private bool _isSubcontractorWork;

        public PurchaseOrderReason()
        {
            // Made here so that a new reason's collection is empty rather than null.
            PurchaseOrderReasonTransactionTypes = new ObservableCollection<PurchaseOrderReasonTransactionType>();
        }

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public bool IsDefault
        {
            get { return _isDefault; }
            set { SetProperty(ref _isDefault, value); }
        }

        public bool IsSubcontractorWork
        {
            get { return _isSubcontractorWork; }
            set { SetProperty(ref _isSubcontractorWork, value); }
        }

        public virtual ObservableCollection<PurchaseOrderReasonTransactionType> PurchaseOrderReasonTransactionTypes { get; set; }
    }
}
