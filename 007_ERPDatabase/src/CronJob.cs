using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class CronJob : BaseEntity
    {
        private DateTime? _extraRun;
        private DateTime _lastRun;
        private int? _senderUserId;

        public DateTime? ExtraRun
        {
            get { return _extraRun; }
            set { SetProperty(ref _extraRun, value, nameof(ExtraRun)); }
        }

        public DateTime LastRun
        {
            get { return _lastRun; }
            set { SetProperty(ref _lastRun, value, nameof(LastRun)); }
        }

        public int? SenderUserId
        {
            get { return _senderUserId; }
            set { SetProperty(ref _senderUserId, value, nameof(SenderUserId)); }
        }
    }
}
