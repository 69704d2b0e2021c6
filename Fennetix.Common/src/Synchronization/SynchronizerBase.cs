using Fennetix.Common.Data.Core.Repositories;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Fennetix.Common.Synchronization
{
    public enum SyncState
    {
        None,
        DependencyPending,
        Downloading,
        Uploading,
        Starting,
        Recovering_version,
        Deleting,
        Getting_data,
        Saving,
        Committing,
        Finishing,
        Applying_patch,
        Error,
        SyncError,
        SyncCompleted,
    }

    /// <summary>
    /// How much a synchronization run writes into its record: Minimal keeps the summary only.
    /// </summary>
    public enum LogDetailLevel
    {
        Detailed,
        Minimal,
    }

    /// <summary>
    /// Brings one table from the server into the local store. The derived class does the work in
    /// SynchronizeAsync; this base keeps its state, progress and counters and copies the rows.
    /// </summary>
    public abstract class SynchronizerBase : INotifyPropertyChanged
    {
        private readonly Stopwatch _watch = new Stopwatch();

        protected SynchronizerBase(Type localType, Type remoteType)
        {
            LocalType = localType;
        }

        public static LogDetailLevel LogDetailLevel { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler ProgressChanged;

        public Type LocalType { get; }
        public string EntityName => LocalType.Name;
        public virtual IUnitOfWork UOWBase { get; set; }

        /// <summary>
        /// Only the rows changed since the stored version (else the table is reloaded whole).
        /// </summary>
        public bool ChangesOnly { get; set; }

        /// <summary>
        /// The server's version, stored with the table once it is saved.
        /// </summary>
        protected internal long currentServerVersion;

        public List<string> FieldsToUpdate { get; } = new List<string>();
        public List<string> FieldsToNotUpdate { get; } = new List<string>();
        public List<string> FieldsToNotInsert { get; } = new List<string>();

        public int CountToDelete { get; set; }
        public int CountToSave { get; set; }
        public int CountFinal { get; set; }
        public int IterationsToProgressStep { get; set; } = 100;
        public Exception SyncError { get; set; }
        internal TimeSpan ElapsedTime => _watch.Elapsed;

        private SyncState _state;
        public SyncState State
        {
            get => _state;
            set
            {
                _state = value;
                OnPropertyChanged();
            }
        }

        private double _progress;
        /// <summary>
        /// From 0 to 100.
        /// </summary>
        public double Progress
        {
            get => _progress;
            set
            {
                _progress = value;
                OnPropertyChanged();
                ProgressChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public abstract Task SynchronizeAsync();

        public void StartTracking()
        {
            Progress = 0;
            _watch.Restart();
            State = SyncState.Downloading;
        }

        public void FinishTracking()
        {
            _watch.Stop();
            State = SyncError == null ? SyncState.SyncCompleted : SyncState.SyncError;
        }

        /// <summary>
        /// Copies the public properties of the remote row into the local one by name. A new row
        /// takes every field but FieldsToNotInsert; an existing one only FieldsToUpdate (all when
        /// the list is empty) less FieldsToNotUpdate.
        /// </summary>
        public void CopyEntity(object source, object target, bool isNew)
        {
            foreach (var sourceProp in source.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                string name = sourceProp.Name;
                if (isNew ? FieldsToNotInsert.Contains(name)
                          : (FieldsToUpdate.Count > 0 && !FieldsToUpdate.Contains(name)) || FieldsToNotUpdate.Contains(name))
                {
                    continue;
                }
                var targetProp = target.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
                if (targetProp == null || !targetProp.CanWrite || !sourceProp.CanRead || sourceProp.GetIndexParameters().Length > 0)
                {
                    continue;
                }
                object value = sourceProp.GetValue(source);
                if (targetProp.PropertyType.IsAssignableFrom(sourceProp.PropertyType))
                {
                    targetProp.SetValue(target, value);
                }
                else if (value != null && (Nullable.GetUnderlyingType(targetProp.PropertyType) ?? targetProp.PropertyType) == value.GetType())
                {
                    targetProp.SetValue(target, value);
                }
            }
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
