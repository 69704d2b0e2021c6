using System;

namespace ERP.Database
{
    /// <summary>
    /// A scheduled job: name, last run, repetitions and execution time.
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
            set { SetProperty(ref _extraRun, value); }
        }

        public DateTime LastRun
        {
            get { return _lastRun; }
            set { SetProperty(ref _lastRun, value); }
        }

        public int? SenderUserId
        {
            get { return _senderUserId; }
            set { SetProperty(ref _senderUserId, value); }
        }

        public int? InternalCronJobId
        {
            get { return _internalCronJobId; }
            set { SetProperty(ref _internalCronJobId, value); }
        }

        public int? LogEventId
        {
            get { return _logEventId; }
            set { SetProperty(ref _logEventId, value); }
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        public int? ExecutedRepetitions
        {
            get { return _executedRepetitions; }
            set { SetProperty(ref _executedRepetitions, value); }
        }

        public string ExecutionTime
        {
            get { return _executionTime; }
            set { SetProperty(ref _executionTime, value); }
        }

        public int? MaxRepetitions
        {
            get { return _maxRepetitions; }
            set { SetProperty(ref _maxRepetitions, value); }
        }
    }
}
