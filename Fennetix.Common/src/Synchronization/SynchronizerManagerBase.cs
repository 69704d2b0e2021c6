/*
 * Runs a set of table synchronizers as one run. A run resets the clock, progress and failure list,
 * then checks ValidationsBeforeSynchronizing and picks the tables. It gives each table the unit of
 * work and the server version, and runs the first-of-all tables one after another. The remaining
 * tables go to either a sequential loop or a throttled parallel one, and a summary record is
 * written at the end. Subclasses supply the registrations, the server version and the list of
 * changed tables; failures are collected by table name and do not stop the other tables.
 */
using Fennetix.Common.Data.Core.Repositories;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Fennetix.Common.Synchronization
{
    /// <summary>
    /// Runs the synchronizers of an application: checks first, then the first-of-all tables in
    /// order, then the rest one by one or several at a time, and keeps a record of the run.
    /// </summary>
    public abstract class SynchronizerManagerBase : INotifyPropertyChanged
    {
        /// <summary>
        /// Restarted when a run begins and stopped before the record is written, so ElapsedTime
        /// counts live during a run and holds the total afterwards.
        /// </summary>
        private readonly Stopwatch _watch = new Stopwatch();

        protected SynchronizerManagerBase(IUnitOfWork uow)
        {
            UOWBase = uow;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Copied onto every chosen synchronizer when a run starts, so a replacement takes effect
        /// from the next run.
        /// </summary>
        public virtual IUnitOfWork UOWBase { get; set; }

        /// <summary>
        /// Tables reloaded whole on every run, even when only changes are asked for.
        /// </summary>
        public virtual string[] EntitiesToAlwaysFullSync => new string[0];

        public List<SynchronizerBase> Synchronizers { get; } = new List<SynchronizerBase>();
        public List<SynchronizerBase> FirstOfAllSynchronizers { get; } = new List<SynchronizerBase>();
        public List<SynchronizerBase> LongRunningSynchronizers { get; } = new List<SynchronizerBase>();

        public bool ChangesOnly { get; set; }
        public bool DeleteDocuments { get; set; }
        public int MaxNumberOfSimultaneousSyncs { get; set; } = 4;
        public TimeSpan ElapsedTime => _watch.Elapsed;

        public DateTime? SyncRecordDate { get; private set; }
        public string SyncRecordMessage { get; private set; }
        /// <summary>
        /// Keyed by table name, or by the manager's type name when the run itself throws.
        /// </summary>
        public Dictionary<string, string> SyncRecordFailedMessages { get; private set; } = new Dictionary<string, string>();

        private double _progress;
        /// <summary>
        /// Share of the run's synchronizers finished, from 0 to 1.
        /// </summary>
        public double Progress
        {
            get => _progress;
            private set
            {
                _progress = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Names of the tables changed on the server since the versions stored here.
        /// </summary>
        public abstract Task<List<string>> GetNotificationRemoteChangeTables();
        protected abstract Task<int> GetVersionSyncActual();
        protected abstract void InitializeSynchronizers();

        protected virtual Task<bool> ValidationsBeforeSynchronizing()
        {
            return Task.FromResult(true);
        }

        public SynchronizerBase GetSynchronizer<TLocal>()
        {
            return Synchronizers.FirstOrDefault(s => s.LocalType == typeof(TLocal));
        }

        /// <summary>
        /// Every table has one synchronizer, and the grouped ones are registered.
        /// </summary>
        protected void CheckSynchronizers()
        {
            // Groups by local type, so two synchronizers for the same type throw, and the message
            // names the first such type.
            var repeated = Synchronizers.GroupBy(s => s.LocalType).FirstOrDefault(g => g.Count() > 1);
            if (repeated != null)
            {
                throw new InvalidOperationException($"More than one synchronizer for '{repeated.Key.Name}'.");
            }
            // A null entry, or one missing from Synchronizers, fails here, because runs only pick
            // from Synchronizers and such an entry would otherwise just be skipped.
            if (FirstOfAllSynchronizers.Concat(LongRunningSynchronizers).Any(s => s == null || !Synchronizers.Contains(s)))
            {
                throw new InvalidOperationException("A first-of-all or long-running synchronizer is not registered.");
            }
        }

        public Task SyncronizeAllSecuencialyAsync()
        {
            return RunAsync(async pending =>
            {
                foreach (var synchronizer in pending)
                {
                    await RunOneAsync(synchronizer);
                }
            });
        }

        /// <summary>
        /// The tables after the first-of-all ones run at most MaxNumberOfSimultaneousSyncs at a
        /// time, the long-running ones started first.
        /// </summary>
        public Task SyncronizeAllSimultaneouslyAsync()
        {
            return RunAsync(async pending =>
            {
                // OrderBy is stable, so the long-running tables come first and everything keeps
                // its registered order; they therefore claim the first slots.
                var ordered = pending.OrderBy(s => LongRunningSynchronizers.Contains(s) ? 0 : 1).ToList();
                // With 10 tables and a limit of 4, four run at once, and each one that finishes
                // lets a waiting one in; a limit of 0 or less still allows one.
                using (var slots = new SemaphoreSlim(Math.Max(1, MaxNumberOfSimultaneousSyncs)))
                {
                    await Task.WhenAll(ordered.Select(async synchronizer =>
                    {
                        await slots.WaitAsync();
                        try
                        {
                            await RunOneAsync(synchronizer);
                        }
                        finally
                        {
                            // Released in finally so that a synchronizer which throws does not
                            // keep its slot and stall the rest.
                            slots.Release();
                        }
                    }));
                }
            });
        }

        /// <summary>
        /// Shared by every RunOneAsync of a run; _done is incremented atomically because parallel
        /// tables can finish at the same moment.
        /// </summary>
        private int _done;
        private int _total;

        private async Task RunAsync(Func<List<SynchronizerBase>, Task> runRest)
        {
            _watch.Restart();
            _done = 0;
            Progress = 0;
            // A new dictionary each run, so the record lists only this run's failures.
            SyncRecordFailedMessages = new Dictionary<string, string>();
            // Stays empty when validation fails or selection throws, and the record then reads "0
            // de 0".
            var run = new List<SynchronizerBase>();
            try
            {
                if (await ValidationsBeforeSynchronizing())
                {
                    run = await SelectSynchronizersAsync();
                    // Read once and given to every synchronizer, so all tables of a run work
                    // against the same server version.
                    long serverVersion = await GetVersionSyncActual();
                    foreach (var synchronizer in run)
                    {
                        synchronizer.UOWBase = UOWBase;
                        synchronizer.currentServerVersion = serverVersion;
                        synchronizer.SyncError = null;
                        synchronizer.State = SyncState.DependencyPending;
                    }
                    // The first-of-all tables count toward the total too; with 2 of 8 done,
                    // Progress is 0.25.
                    _total = run.Count;
                    // Follows the first-of-all list's own order, limited to the tables picked for
                    // this run.
                    var first = FirstOfAllSynchronizers.Where(run.Contains).ToList();
                    foreach (var synchronizer in first)
                    {
                        await RunOneAsync(synchronizer);
                    }
                    await runRest(run.Except(first).ToList());
                }
            }
            catch (Exception ex)
            {
                // Any exception ends up here: from validation, from a server call, or passed on by
                // a synchronizer. It is recorded under the manager's type name, and the record is
                // still written.
                SyncRecordFailedMessages[GetType().Name] = ex.Message;
            }
            _watch.Stop();
            WriteRecord(run);
        }

        /// <summary>
        /// All tables reloaded whole, or with ChangesOnly the tables the server reports changed
        /// (changes only) and those always reloaded whole.
        /// </summary>
        private async Task<List<SynchronizerBase>> SelectSynchronizersAsync()
        {
            // Each synchronizer's ChangesOnly is overwritten on every run, so a value set on it
            // beforehand is not kept.
            if (!ChangesOnly)
            {
                Synchronizers.ForEach(s => s.ChangesOnly = false);
                return Synchronizers.ToList();
            }
            var changed = await GetNotificationRemoteChangeTables();
            var always = EntitiesToAlwaysFullSync ?? new string[0];
            var run = new List<SynchronizerBase>();
            foreach (var synchronizer in Synchronizers)
            {
                // Always-full wins: a table in both lists is reloaded whole, and one in neither is
                // skipped. Names are matched exactly, case included.
                if (always.Contains(synchronizer.EntityName))
                {
                    synchronizer.ChangesOnly = false;
                    run.Add(synchronizer);
                }
                else if (changed.Contains(synchronizer.EntityName))
                {
                    synchronizer.ChangesOnly = true;
                    run.Add(synchronizer);
                }
            }
            return run;
        }

        private async Task RunOneAsync(SynchronizerBase synchronizer)
        {
            await synchronizer.SynchronizeAsync();
            if (synchronizer.SyncError != null)
            {
                // Locked because parallel tables can report at the same time; a later failure for
                // the same table replaces the earlier message.
                lock (SyncRecordFailedMessages)
                {
                    SyncRecordFailedMessages[synchronizer.EntityName] = synchronizer.SyncError.Message;
                }
            }
            // Counted even when the table failed, so a run that finishes with errors still reaches
            // 1; Math.Max guards against a zero total.
            Progress = (double)Interlocked.Increment(ref _done) / Math.Max(_total, 1);
        }

        private void WriteRecord(List<SynchronizerBase> run)
        {
            var message = new StringBuilder();
            // The success count is the run size minus the failures that name a table in this run,
            // so a run-level failure is not subtracted. Eight tables with two failures give "6 de
            // 8".
            message.Append($"{run.Count - SyncRecordFailedMessages.Count(f => run.Any(s => s.EntityName == f.Key))} de {run.Count} tablas sincronizadas en {ElapsedTime:mm\\:ss}.");
            // Minimal detail keeps only the summary line; other levels add one line per table with
            // its state, final row count and time.
            if (SynchronizerBase.LogDetailLevel != LogDetailLevel.Minimal)
            {
                foreach (var synchronizer in run)
                {
                    message.AppendLine();
                    message.Append($"{synchronizer.EntityName}: {synchronizer.State}, {synchronizer.CountFinal} filas, {synchronizer.ElapsedTime:mm\\:ss}");
                }
            }
            SyncRecordMessage = message.ToString();
            SyncRecordDate = DateTime.Now;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
