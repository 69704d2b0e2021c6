/*
 * Entity for one entry of an AddressBook, holding a typed value. Its properties set through the
 * base class's SetProperty.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// One entry of a contact: an address type with its value and document type.
    /// </summary>
    public class AddressBookDetail : BaseEntity
    {
        private int? _addressBookId;
        private int _addressTypeId;
        private int _documentTypeId;
        private bool _isHolder;
        private string _value;

        /// <summary>
        /// Nullable, so an entry can exist without its AddressBook.
        /// </summary>
        public int? AddressBookId
        {
            get { return _addressBookId; }
            set { SetProperty(ref _addressBookId, value); }
        }

        /// <summary>
        /// The address type is a ComboBoxItem, reached through the AddressTypeIdComboBoxItem
        /// navigation.
        /// </summary>
        public int AddressTypeId
        {
            get { return _addressTypeId; }
            set { SetProperty(ref _addressTypeId, value); }
        }

        public int DocumentTypeId
        {
            get { return _documentTypeId; }
            set { SetProperty(ref _documentTypeId, value); }
        }

        public bool IsHolder
        {
            get { return _isHolder; }
            set { SetProperty(ref _isHolder, value); }
        }

        public string Value
        {
            get { return _value; }
            set { SetProperty(ref _value, value); }
        }

        public virtual AddressBook AddressBook { get; set; }
        public virtual ComboBoxItem AddressTypeIdComboBoxItem { get; set; }
    }
}
