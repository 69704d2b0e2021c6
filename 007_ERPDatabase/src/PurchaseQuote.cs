using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class PurchaseQuote : BaseEntity
    {
        private int? _carriageTypeId;
        private DateTime _date;
        private int? _deadlineId;
        private string _documentNumber;
        private int? _paymentMethodId;
        private string _supplier;
        private int _supplierId;
        private int? _transportTypeId;
        private int? _userId;

        public PurchaseQuote()
        {
            PurchaseQuoteRows = new ObservableCollection<PurchaseQuoteRow>();
        }

        public int? CarriageTypeId
        {
            get { return _carriageTypeId; }
            set { SetProperty(ref _carriageTypeId, value, nameof(CarriageTypeId)); }
        }

        public DateTime Date
        {
            get { return _date; }
            set { SetProperty(ref _date, value, nameof(Date)); }
        }

        public int? DeadlineId
        {
            get { return _deadlineId; }
            set { SetProperty(ref _deadlineId, value, nameof(DeadlineId)); }
        }

        public string DocumentNumber
        {
            get { return _documentNumber; }
            set { SetProperty(ref _documentNumber, value, nameof(DocumentNumber)); }
        }

        public int? PaymentMethodId
        {
            get { return _paymentMethodId; }
            set { SetProperty(ref _paymentMethodId, value, nameof(PaymentMethodId)); }
        }

        public string Supplier
        {
            get { return _supplier; }
            set { SetProperty(ref _supplier, value, nameof(Supplier)); }
        }

        public int SupplierId
        {
            get { return _supplierId; }
            set { SetProperty(ref _supplierId, value, nameof(SupplierId)); }
        }

        public int? TransportTypeId
        {
            get { return _transportTypeId; }
            set { SetProperty(ref _transportTypeId, value, nameof(TransportTypeId)); }
        }

        public int? UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value, nameof(UserId)); }
        }

        public virtual ObservableCollection<PurchaseQuoteRow> PurchaseQuoteRows { get; set; }
        public virtual CarriageType CarriageType { get; set; }
        public virtual PaymentMethod PaymentMethod { get; set; }
        public virtual TransportType TransportType { get; set; }
    }
}
