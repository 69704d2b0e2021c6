using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class SyncData : BaseEntity
    {
        /// <summary>
        /// The status a row takes when the data transfer failed (SyncDataState.Error).
        /// </summary>
        public const int Error = (int)SyncDataState.Error;

        private string _drDataTransferClass;
        private int? _statusId;
        private int? _statusIdComboBoxItemId;
        private int _tableRecordId;
        private DateTime _timeStamp;
        private int? _fatherId;
        private bool _isCancel;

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

        public DateTime TimeStamp
        {
            get { return _timeStamp; }
            set { SetProperty(ref _timeStamp, value, nameof(TimeStamp)); }
        }

        public int? FatherId
        {
            get { return _fatherId; }
            set { SetProperty(ref _fatherId, value, nameof(FatherId)); }
        }

        public bool IsCancel
        {
            get { return _isCancel; }
            set { SetProperty(ref _isCancel, value, nameof(IsCancel)); }
        }

        public virtual ComboBoxItem StatusIdComboBoxItem { get; set; }
    }
}
