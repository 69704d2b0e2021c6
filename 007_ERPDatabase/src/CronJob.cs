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
        private int? _internalCronJobId;
        private int? _logEventId;
        private string _name;
        private int? _executedRepetitions;
        private string _executionTime;
        private int? _maxRepetitions;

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

        public int? InternalCronJobId
        {
            get { return _internalCronJobId; }
            set { SetProperty(ref _internalCronJobId, value, nameof(InternalCronJobId)); }
        }

        public int? LogEventId
        {
            get { return _logEventId; }
            set { SetProperty(ref _logEventId, value, nameof(LogEventId)); }
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value, nameof(Name)); }
        }

        public int? ExecutedRepetitions
        {
            get { return _executedRepetitions; }
            set { SetProperty(ref _executedRepetitions, value, nameof(ExecutedRepetitions)); }
        }

        public string ExecutionTime
        {
            get { return _executionTime; }
            set { SetProperty(ref _executionTime, value, nameof(ExecutionTime)); }
        }

        public int? MaxRepetitions
        {
            get { return _maxRepetitions; }
            set { SetProperty(ref _maxRepetitions, value, nameof(MaxRepetitions)); }
        }
    }
}
