using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class AddressBook : BaseEntity
    {
        private int? _destinationId;
        private string _name;
        private int _rowNumber;
        private int? _supplierId;
        private int? _carrierId;
        private int? _customerId;
        private int? _depositId;

        public AddressBook()
        {
            AddressBookDetails = new ObservableCollection<AddressBookDetail>();
        }

        public int? DestinationId
        {
            get { return _destinationId; }
            set { SetProperty(ref _destinationId, value, nameof(DestinationId)); }
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value, nameof(Name)); }
        }

        public int RowNumber
        {
            get { return _rowNumber; }
            set { SetProperty(ref _rowNumber, value, nameof(RowNumber)); }
        }

        public int? SupplierId
        {
            get { return _supplierId; }
            set { SetProperty(ref _supplierId, value, nameof(SupplierId)); }
        }

        public int? CarrierId
        {
            get { return _carrierId; }
            set { SetProperty(ref _carrierId, value, nameof(CarrierId)); }
        }

        public int? CustomerId
        {
            get { return _customerId; }
            set { SetProperty(ref _customerId, value, nameof(CustomerId)); }
        }

        public int? DepositId
        {
            get { return _depositId; }
            set { SetProperty(ref _depositId, value, nameof(DepositId)); }
        }

        public virtual ObservableCollection<AddressBookDetail> AddressBookDetails { get; set; }
    }
}
