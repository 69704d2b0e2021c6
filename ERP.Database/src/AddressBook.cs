/*
 * Entity for a named contact whose owner is given by one of five nullable ids. It holds its detail
 * entries in an observable collection, and each property sets through the base class's
 * SetProperty.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A named contact of a customer, supplier, carrier, destination or deposit, with its detail rows.
    /// </summary>
    public class AddressBook : BaseEntity
    {
        /// <summary>
        /// The destination, supplier, carrier, customer and deposit ids are all nullable. The class
        /// itself does not restrict which of them, or how many, are set, and it declares no
        /// navigations for them.
        /// </summary>
        private int? _destinationId;
        private string _name;
        private int _rowNumber;
        private int? _supplierId;
        private int? _carrierId;
        private int? _customerId;
        private int? _depositId;

        /// <summary>
        /// The details collection starts empty, so new contacts can take entries without a null
        /// check.
        /// </summary>
        public AddressBook()
        {
            AddressBookDetails = new ObservableCollection<AddressBookDetail>();
        }

        public int? DestinationId
        {
            get { return _destinationId; }
            set { SetProperty(ref _destinationId, value); }
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        public int RowNumber
        {
            get { return _rowNumber; }
            set { SetProperty(ref _rowNumber, value); }
        }

        public int? SupplierId
        {
            get { return _supplierId; }
            set { SetProperty(ref _supplierId, value); }
        }

        public int? CarrierId
        {
            get { return _carrierId; }
            set { SetProperty(ref _carrierId, value); }
        }

        public int? CustomerId
        {
            get { return _customerId; }
            set { SetProperty(ref _customerId, value); }
        }

        public int? DepositId
        {
            get { return _depositId; }
            set { SetProperty(ref _depositId, value); }
        }

        public virtual ObservableCollection<AddressBookDetail> AddressBookDetails { get; set; }
    }
}
