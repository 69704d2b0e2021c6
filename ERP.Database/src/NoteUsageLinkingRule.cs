using System;

namespace ERP.Database
{
    /// <summary>
    /// Names an entity whose notes of a use are shown linked to another record, and whom it notifies.
    /// </summary>
    public class NoteUsageLinkingRule : BaseEntity
    {
        private string _linkedEntityName;
        private int _noteUsageId;
        private int _notificationType;
        private bool _shouldNotify;

        public string LinkedEntityName
        {
            get { return _linkedEntityName; }
            set { SetProperty(ref _linkedEntityName, value); }
        }

        public int NoteUsageId
        {
            get { return _noteUsageId; }
            set { SetProperty(ref _noteUsageId, value); }
        }

        public int NotificationType
        {
            get { return _notificationType; }
            set { SetProperty(ref _notificationType, value); }
        }

        public bool ShouldNotify
        {
            get { return _shouldNotify; }
            set { SetProperty(ref _shouldNotify, value); }
        }

        public virtual NoteUsage NoteUsage { get; set; }
    }
}
