using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class AddressBookDetail : BaseEntity
    {
        private int? _addressBookId;
        private int _addressTypeId;
        private int _documentTypeId;
        private bool _isHolder;
        private string _value;

        public int? AddressBookId
        {
            get { return _addressBookId; }
            set { SetProperty(ref _addressBookId, value, nameof(AddressBookId)); }
        }

        public int AddressTypeId
        {
            get { return _addressTypeId; }
            set { SetProperty(ref _addressTypeId, value, nameof(AddressTypeId)); }
        }

        public int DocumentTypeId
        {
            get { return _documentTypeId; }
            set { SetProperty(ref _documentTypeId, value, nameof(DocumentTypeId)); }
        }

        public bool IsHolder
        {
            get { return _isHolder; }
            set { SetProperty(ref _isHolder, value, nameof(IsHolder)); }
        }

        public string Value
        {
            get { return _value; }
            set { SetProperty(ref _value, value, nameof(Value)); }
        }

        public virtual AddressBook AddressBook { get; set; }
        public virtual ComboBoxItem AddressTypeIdComboBoxItem { get; set; }
    }
}
