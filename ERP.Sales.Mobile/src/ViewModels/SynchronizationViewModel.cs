/*
 * Drives a synchronization screen by wrapping a SynchronizerManager built from the unit of work,
 * model and device ID, and showing one SynchronizerViewModel per synchronizer. Progress and
 * per-synchronizer state changes are moved onto the supplied UI synchronization context. A run
 * goes through SyncSequential or SyncParalell, which wrap the manager's run between PreSync and
 * PostSync so that the settings keep an in-progress flag and the last sync record.
 * ProcessSyncRecord then turns that record into a short summary, a full log and a warning about an
 * interrupted run. OnlyChanges and DeleteDocuments push their values into the manager, so they
 * take effect on the next run.
 */
using Fennetix.Common.Core.Extensions;
using ERP.Constants;
using ERP.Core.Mobile;
using ERP.DAL.Mobile;
using ERP.DAL.Mobile.Repositories;
using ERP.Lic;
using ERP.Sales.Mobile.Synchronization;
using ERP.Sales.Mobile.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ERP.Sales.Mobile.ViewModels
{
    public class SynchronizationViewModel : Fennetix.Common.MVVM.ViewModelBase
    {
        /// <summary>
        /// Shared with the manager; DropAndCreateDatabase recreates its database in place.
        /// </summary>
        private UnitOfWorkSL UOW;
        private SynchronizerManager SyncManager;
        private SalesSettings settings;

        /// <summary>
        /// Calls ProcessSyncRecord from settings, so the screen shows the previous run's record
        /// before any sync has happened in this instance.
        /// </summary>
        public SynchronizationViewModel(UnitOfWorkSL uow, SalesModel model,SalesSettings settings,string deviceID, System.Threading.SynchronizationContext syncContext)
        {
            this.UOW = uow;
            this.SyncManager = new SynchronizerManager(UOW,model, deviceID);
            this.settings = settings;
            // If pdaRep has rows, this goes from false to true through the setter: DeleteDocuments
            // becomes false, the delete option is enabled and the manager's ChangesOnly is set. If
            // it has none, false equals the initial field value, so the setter does nothing:
            // DeleteDocuments stays true, the option stays disabled and ChangesOnly is not
            // assigned here.
            this.OnlyChanges = uow.pdaRep.Count() > 0;

            // Each row gets the same synchronization context, so its state updates reach bindings
            // on the UI thread.
            foreach (var tracker in this.SyncManager.Synchronizers)
            { this.Synchros.Add(new SynchronizerViewModel(tracker, syncContext)); }

            // Progress events may come from worker threads, so only the Progress property is
            // marshalled and formatted. A fraction such as 0.25 is shown with the "P0" percent
            // format, which gives 25 with the culture's percent sign.
            this.SyncManager.PropertyChanged += (s, a) =>
            {
                if (a.PropertyName == nameof(this.SyncManager.Progress))
                {
                    syncContext.InvokeIfRequired(() => this.Progress = this.SyncManager.Progress.ToString("P0"));
                }
            };

            // fromSettings is true because the manager has no record of its own yet. This also
            // raises the failed-attempt warning when the stored in-progress flag was left set.
            this.ProcessSyncRecord(true);
        }

        /// <summary>
        /// Re-entry guard for the two sync methods. It raises no change notification.
        /// </summary>
        public bool IsRunning { get; set; }

        private bool _OnlyChanges;
        public bool OnlyChanges
        {
            get
            {
                return this._OnlyChanges;
            }
            set
            {
                if (value != this._OnlyChanges)
                {
                    this._OnlyChanges = value;

                    // Turning OnlyChanges on clears DeleteDocuments and lets the user change it.
                    // Turning it off forces DeleteDocuments back to true and locks the option.
                    DeleteDocuments = !value;

                    EnableOptionDeleteDocuments = value;
                    SyncManager.ChangesOnly = value;

                    this.OnPropertyChanged(nameof(OnlyChanges));
                }
            }


        }

        private bool _DeleteDocuments = true;
        public bool DeleteDocuments
        {
            get
            {
                return this._DeleteDocuments;
            }
            set
            {
                if (value != this._DeleteDocuments)
                {
                    this._DeleteDocuments = value;
                    // Mirrored into the manager so the next run uses the current choice.
                    this.SyncManager.DeleteDocuments = value;
                    this.OnPropertyChanged(nameof(DeleteDocuments));
                }

            }
        }

        private bool _EnableOptionDeleteDocuments;
        public bool EnableOptionDeleteDocuments
        {
            get => _EnableOptionDeleteDocuments;
            set
            {
                if(value!=_EnableOptionDeleteDocuments)
                {
                    _EnableOptionDeleteDocuments = value;
                    this.OnPropertyChanged(nameof(EnableOptionDeleteDocuments));
                }
            }
        }

        public ObservableCollection<SynchronizerViewModel> Synchros { get; } = new ObservableCollection<SynchronizerViewModel>();

        /// <summary>
        /// Read straight from the manager on each get, and no change notification is raised for it.
        /// "mm" is the minutes component only, so 1 h 5 min 3 s shows as 05:03.
        /// </summary>
        public String ElapsedTime { get { return this.SyncManager.ElapsedTime.ToString(@"mm\:ss"); } }

        /// <summary>
        /// Starts as zero formatted with the same "P0" pattern used for updates.
        /// </summary>
        private string _Progress = 0.ToString("P0");
        public string Progress
        {
            get { return this._Progress; }
            private set { _Progress = value; this.OnPropertyChanged(nameof(Progress)); }
        }

        private string _SyncRecordDateMessage;
        public string SyncRecordDateMessage
        {
            get
            {
                return _SyncRecordDateMessage;
            }
            set
            {
                _SyncRecordDateMessage = value;
                OnPropertyChanged(nameof(SyncRecordDateMessage));
            }
        }

        private string _SyncRecordCompletedMessage;
        public string SyncRecordCompletedMessage
        {
            get
            {
                return _SyncRecordCompletedMessage;
            }
            set
            {
                _SyncRecordCompletedMessage = value;
                OnPropertyChanged(nameof(SyncRecordCompletedMessage));
            }
        }


        /// <summary>
        /// Stored as object and read back through Convert.ToString, so assigning null reads back as
        /// an empty string.
        /// </summary>
        private object _SyncRecordFullMessage;
        public string SyncRecordFullMessage
        {
            get
            {
                return Convert.ToString(_SyncRecordFullMessage);
            }
            set
            {
                _SyncRecordFullMessage = value;
                OnPropertyChanged(nameof(SyncRecordFullMessage));
            }
        }

        private bool _LastSyncAttemptHasFailed;
        /// <summary>
        /// Set by ProcessSyncRecord from the persisted in-progress flag.
        /// </summary>
        public bool LastSyncAttemptHasFailed
        {
            get => _LastSyncAttemptHasFailed;
            set
            {
                _LastSyncAttemptHasFailed = value;
                OnPropertyChanged(nameof(LastSyncAttemptHasFailed));
            }
        }

        private string _LastSyncAttemptMessage;
        public string LastSyncAttemptMessage
        {
            get => _LastSyncAttemptMessage;
            set
            {
                _LastSyncAttemptMessage = value;
                OnPropertyChanged(nameof(LastSyncAttemptMessage));
            }
        }


        /// <summary>
        /// Recreates the unit of work's database and reports success to the user. It returns true
        /// when ReCreate does not throw.
        /// </summary>
        public bool DropAndCreateDatabase()
        {
            Messaging.ShowLoading("Eliminando BD...");
            UOW.DB.ReCreate();
            Messaging.HideLoading();
            Messaging.ShowMsgBox("Se ha eliminado y creado la BD correctamente", "Atención");
            return true;
        }

        /// <summary>
        /// Does nothing while another run is active. The order matters: PreSync marks the run as in
        /// progress, PostSync copies the manager's record into settings, and ProcessSyncRecord then
        /// reads that fresh record from the manager.
        /// </summary>
        public async Task SyncSequential()
        {
            if (IsRunning) { return; }

            Messaging.ShowLoading("Sincronizando...");
            IsRunning = true;

            // A static setting, so it applies to every synchronizer, not just this manager's.
            Fennetix.Common.Synchronization.SynchronizerBase.LogDetailLevel = Fennetix.Common.Synchronization.LogDetailLevel.Minimal;
            PreSync();
            await SyncManager.SyncronizeAllSecuencialyAsync();
            PostSync();

            ProcessSyncRecord();

            IsRunning = false;
            Messaging.HideLoading();
        }

        public async Task SyncParalell()
        {
            if (IsRunning) { return; }

            Messaging.ShowLoading("Sincronizando...");
            IsRunning = true;

            // Caps the parallel run at 12 synchronizers at once. The value stays on the manager
            // after this call.
            SyncManager.MaxNumberOfSimultaneousSyncs = 12;

            Fennetix.Common.Synchronization.SynchronizerBase.LogDetailLevel = Fennetix.Common.Synchronization.LogDetailLevel.Minimal;
            PreSync();
            await SyncManager.SyncronizeAllSimultaneouslyAsync();
            PostSync();

            ProcessSyncRecord();

            IsRunning = false;
            Messaging.HideLoading();
        }

        public void PreSync()
        {
            // Persisted before the run, so if the run never reaches PostSync, the next
            // ProcessSyncRecord sees true and shows the interrupted-sync warning.
            settings.IsSyncInProgress = true;
        }

        public void PostSync()
        {
            settings.IsSyncInProgress = false;
            // Copies the record into settings so a later constructor can show it through
            // ProcessSyncRecord(true).
            settings.LastSyncRecordDate = SyncManager.SyncRecordDate;
            settings.LastSyncRecordMessage = SyncManager.SyncRecordMessage;
            settings.LastSyncRecordFailedMessages = SyncManager.SyncRecordFailedMessages;
        }

        /// <summary>
        /// Takes date, log and failures from one source only: settings when fromSettings is true,
        /// otherwise the manager. A null date means no recorded sync, which clears the completed
        /// and full messages.
        /// </summary>
        public void ProcessSyncRecord(bool fromSettings = false)
        {
            var date = fromSettings ? settings.LastSyncRecordDate : SyncManager.SyncRecordDate;
            var logMessages = fromSettings ? settings.LastSyncRecordMessage : SyncManager.SyncRecordMessage;
            var failedMessages = fromSettings ? settings.LastSyncRecordFailedMessages : SyncManager.SyncRecordFailedMessages;


            if (date == null)
            {
                SyncRecordDateMessage = $"No se ha sincronizado el dispositivo.";
                SyncRecordCompletedMessage = null;
                SyncRecordFullMessage = null;
            }
            else
            {
                // Once a date is present, failedMessages must be non-null. With three failures the
                // summary reads "Fallidos: 3"; with none it reads "Completado".
                bool hasFailed = failedMessages.Count > 0;

                // "hh" is the 12-hour clock and the pattern has no AM/PM designator, so 14:30
                // appears as 02:30.
                SyncRecordDateMessage = "Ult. " + ((DateTime)date).ToString("ddd dd/MM, hh:mm") + ". ";
                SyncRecordCompletedMessage = hasFailed ? $"Fallidos: " + failedMessages.Count : "Completado";

                // The full log holds the date line, a blank line, the log messages and a blank
                // line. When there are failures, a header follows, then each failure's key, its
                // value and a blank line.
                StringBuilder log = new StringBuilder();
                log.AppendLine(SyncRecordDateMessage);
                log.AppendLine();
                log.AppendLine(logMessages);
                log.AppendLine();
                if (failedMessages.Any())
                {
                    log.AppendLine("DETALLES");
                    log.AppendLine("-------------------------------");
                    foreach (var item in failedMessages)
                    {
                        log.AppendLine(item.Key);
                        log.AppendLine(item.Value);
                        log.AppendLine();
                    }
                }

                SyncRecordFullMessage = log.ToString();
            }


            // After a run, PostSync has already cleared the flag, so this is only true when
            // reading a record whose run was cut off between PreSync and PostSync.
            if (settings.IsSyncInProgress)
            {
                LastSyncAttemptHasFailed = true;
                LastSyncAttemptMessage = "La última sincronización no se completó. Intente de nuevo";
            }
            else
            {
                LastSyncAttemptHasFailed = false;
                LastSyncAttemptMessage = string.Empty;
            }
         
        }

        /// <summary>
        /// Shows an empty message box text when no sync has been recorded, because the null full
        /// message reads back as an empty string.
        /// </summary>
        public void ViewSyncDetails()
        {
            Messaging.ShowMsgBox(SyncRecordFullMessage);
        }
    }

    /// <summary>
    /// Shows one synchronizer as a row: it copies the synchronizer's State onto the UI context and
    /// derives a color and a glyph from it.
    /// </summary>
    public class SynchronizerViewModel : Fennetix.Common.MVVM.ViewModelBase
    {
        Fennetix.Common.Synchronization.SynchronizerBase Synchro;
        System.Threading.SynchronizationContext Contex;

        public SynchronizerViewModel(Fennetix.Common.Synchronization.SynchronizerBase synchro, System.Threading.SynchronizationContext contex)
        {
            this.Contex = contex;
            this.Synchro = synchro;
            // Goes through the State setter so that Color and Symbol match the initial state
            // straight away.
            this.State = Synchro.State;

            this.Attach();
        }

        private void Attach()
        {
            this.Synchro.PropertyChanged += Synchro_PropertyChanged;
            this.Synchro.ProgressChanged += Synchro_ProgressChanged;
        }

        private void Synchro_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only State changes are forwarded; other synchronizer properties are read live
            // through EntityName and SyncError.
            if (e.PropertyName == "State")
            {
                Contex.InvokeIfRequired(() => this.State = this.Synchro.State);
            }
        }

        public string EntityName => Synchro.EntityName;

        private Fennetix.Common.Synchronization.SyncState _State;
        public Fennetix.Common.Synchronization.SyncState State
        {
            get
            {
                return _State;
            }
            set
            {
                // SetState runs before the State notification, so Color and Symbol have already
                // changed when State observers react.
                this._State = value;
                SetState();
                this.OnPropertyChanged(nameof(State));
            }
        }

        /// <summary>
        /// Color before the first SetState. It is kept for any state that SetState leaves
        /// unchanged.
        /// </summary>
        private string _Color = "#FF00FF00";

        public string Color
        {
            get { return _Color; }
            set { _Color = value; this.OnPropertyChanged(nameof(Color)); }
        }

        private string _Symbol;
        public string Symbol
        {
            get { return _Symbol; }
            set { _Symbol = value; this.OnPropertyChanged(nameof(Symbol)); }
        }

        public Exception SyncError => Synchro.SyncError;

        /// <summary>
        /// The enum's zero value matches the explicit default(SyncState) case, not the default
        /// label. Uploading changes only the symbol and keeps the previous color. States without a
        /// case leave both Color and Symbol as they were.
        /// </summary>
        private void SetState()
        {
            switch (this.State)
            {
                default:
                    break;

                case default(Fennetix.Common.Synchronization.SyncState):
                    Color = "#FFB8B8B8";
                    Symbol = string.Empty;
                    break;

                case Fennetix.Common.Synchronization.SyncState.DependencyPending:
                    Color = "#FF515151";
                    Symbol = SegoeUISymbols.TimerGlyphStr;
                    break;

                case Fennetix.Common.Synchronization.SyncState.Downloading:
                    Color = "#66006960";
                    Symbol = SegoeUISymbols.DownloadGlyphStr;
                    break;


                case Fennetix.Common.Synchronization.SyncState.Uploading:
                    Symbol = SegoeUISymbols.SyncGlyphStr;
                    break;

                case Fennetix.Common.Synchronization.SyncState.SyncCompleted:
                    Color = "#FF006960";
                    Symbol = string.Empty;
                    break;

                case Fennetix.Common.Synchronization.SyncState.SyncError:
                    Color = "#FF7E0000";
                    Symbol = SegoeUISymbols.ExclamationGlyphStr;
                    break;
            }
        }

        private void Synchro_ProgressChanged(object sender, EventArgs e)
        {

        }
    }
}
