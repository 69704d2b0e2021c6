using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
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
            set { SetProperty(ref _linkedEntityName, value, nameof(LinkedEntityName)); }
        }

        public int NoteUsageId
        {
            get { return _noteUsageId; }
            set { SetProperty(ref _noteUsageId, value, nameof(NoteUsageId)); }
        }

        public int NotificationType
        {
            get { return _notificationType; }
            set { SetProperty(ref _notificationType, value, nameof(NotificationType)); }
        }

        public bool ShouldNotify
        {
            get { return _shouldNotify; }
            set { SetProperty(ref _shouldNotify, value, nameof(ShouldNotify)); }
        }

        public virtual NoteUsage NoteUsage { get; set; }
    }
}
