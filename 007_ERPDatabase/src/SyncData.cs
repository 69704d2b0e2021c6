using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class SyncData : BaseEntity
    {
        private string _drDataTransferClass;
        private int? _statusId;
        private int? _statusIdComboBoxItemId;
        private int _tableRecordId;
        private int? _error;

        public string DrDataTransferClass
        {
            get { return _drDataTransferClass; }
            set { SetProperty(ref _drDataTransferClass, value, nameof(DrDataTransferClass)); }
        }

        public int? StatusId
        {
            get { return _statusId; }
            set { SetProperty(ref _statusId, value, nameof(StatusId)); }
        }

        public int? StatusIdComboBoxItemId
        {
            get { return _statusIdComboBoxItemId; }
            set { SetProperty(ref _statusIdComboBoxItemId, value, nameof(StatusIdComboBoxItemId)); }
        }

        public int TableRecordId
        {
            get { return _tableRecordId; }
            set { SetProperty(ref _tableRecordId, value, nameof(TableRecordId)); }
        }

        public int? Error
        {
            get { return _error; }
            set { SetProperty(ref _error, value, nameof(Error)); }
        }

        public virtual ComboBoxItem StatusIdComboBoxItem { get; set; }
    }
}
