/*
 * Holds one scheduled job record as settable properties, each kept in a private field and written
 * through SetProperty from BaseEntity, plus a ComboBoxItem navigation and an observable collection
 * of CronJobUser rows that starts empty.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A scheduled job: name, program and arguments, last run, repetitions and execution time,
    /// and the users told of its outcome.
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
        private string _executablePath;
        private string _executableArguments;

        /// <summary>
        /// Creates CronJobUsers empty so code can add users to a new job without a null check; the
        /// public setter can still replace it afterwards.
        /// </summary>
        public CronJob()
        {
            CronJobUsers = new ObservableCollection<CronJobUser>();
        }

        public DateTime? ExtraRun
        {
            get { return _extraRun; }
            set { SetProperty(ref _extraRun, value); }
        }

        /// <summary>
        /// LastRun is non-nullable, so a new job reports DateTime.MinValue here until a run time is
        /// assigned, while ExtraRun stays null when unset.
        /// </summary>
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

        /// <summary>
        /// ExecutedRepetitions and MaxRepetitions are nullable and independent: nothing in this
        /// class increments the first or compares it with the second.
        /// </summary>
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

        /// <summary>
        /// This setter and the ExecutableArguments one pass the property name to SetProperty
        /// explicitly; the other setters compile without it because SetProperty accepts calls that
        /// omit that argument.
        /// </summary>
        public string ExecutablePath
        {
            get { return _executablePath; }
            set { SetProperty(ref _executablePath, value, nameof(ExecutablePath)); }
        }

        public string ExecutableArguments
        {
            get { return _executableArguments; }
            set { SetProperty(ref _executableArguments, value, nameof(ExecutableArguments)); }
        }

        public virtual ComboBoxItem InternalCronJobComboBoxItem { get; set; }
        public virtual ObservableCollection<CronJobUser> CronJobUsers { get; set; }
    }
}
