/*
 * Records one data transfer of a table row: the record, the transfer class, the time, the status,
 * whether it was cancelled and an optional father row. Values are assigned through SetProperty of
 * BaseEntity. The Error constant lets callers compare StatusId with the enum value without
 * repeating the cast, and as a C# const it is compiled into the calling code.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A data transfer of a record: its class, status, time and whether it is cancelled.
    /// </summary>
    public class SyncData : BaseEntity
    {
        /// <summary>
        /// The status a row takes when the data transfer failed (SyncDataState.Error).
        /// </summary>
        public const int Error = (int)SyncDataState.Error;

        private string _drDataTransferClass;
        /// <summary>
        /// Nullable, so a row with no status matches no value: StatusId == SyncData.Error is false
        /// when StatusId is null.
        /// </summary>
        private int? _statusId;
        private int? _statusIdComboBoxItemId;
        private int _tableRecordId;
        private DateTime _timeStamp;
        /// <summary>
        /// Null when the row has no father, and this class has no navigation property for it.
        /// </summary>
        private int? _fatherId;
        private bool _isCancel;

        public string DrDataTransferClass
        {
            get { return _drDataTransferClass; }
            set { SetProperty(ref _drDataTransferClass, value); }
        }

        public int? StatusId
        {
            get { return _statusId; }
            set { SetProperty(ref _statusId, value); }
        }

        public int? StatusIdComboBoxItemId
        {
            get { return _statusIdComboBoxItemId; }
            set { SetProperty(ref _statusIdComboBoxItemId, value); }
        }

        public int TableRecordId
        {
            get { return _tableRecordId; }
            set { SetProperty(ref _tableRecordId, value); }
        }

        public DateTime TimeStamp
        {
            get { return _timeStamp; }
            set { SetProperty(ref _timeStamp, value); }
        }

        public int? FatherId
        {
            get { return _fatherId; }
            set { SetProperty(ref _fatherId, value); }
        }

        public bool IsCancel
        {
            get { return _isCancel; }
            set { SetProperty(ref _isCancel, value); }
        }

        public virtual ComboBoxItem StatusIdComboBoxItem { get; set; }
    }
}
