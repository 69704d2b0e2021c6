/*
 * Backs a dialog that records an approval or rejection of one prototype, with a required note. The
 * constructor fills in a new log, and Save stores it through DbContext. Save then reads the
 * prototype's row from the views database and closes the dialog with that row as its result.
 * Cancel closes the dialog with a null result and disposes the view model. IsSaving blocks
 * repeated saves, and the attachments window works on the same log object.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Services;
using MaterialDesignThemes.Wpf;
using System;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.Prototypes
{
    public class PrototypeValidationViewModel : BaseViewModel
    {
        private bool _isLoading = false;
        public bool IsLoading 
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                NotifyPropertyChanged();
            }
        }

        private CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// The source is created on first read, so setting it to null makes the next read create a
        /// new one.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                if (_cancellationTokenSource == null)
                {
                    _cancellationTokenSource = new CancellationTokenSource();
                }
                return _cancellationTokenSource;
            }
            set
            {
                _cancellationTokenSource = value;
            }
        }
        private CancellationToken _currentCancellationToken = CancellationToken.None;

        private DelegateCommand _saveCommand;
        /// <summary>
        /// The async lambda awaits Save inside a try, so failures from validation, the insert or
        /// the views query are turned into a notification here instead of escaping the command.
        /// </summary>
        public DelegateCommand SaveCommand => _saveCommand ?? (_saveCommand = new DelegateCommand(async param =>
        {
            try
            {
                await Save(param as string);
            }
            catch (Exception ex)
            {
                // A log already written keeps the save blocked, so a retry does not write it twice.
                IsSaving = PrototypeValidationLog.Id != 0;
                IsLoading = false;
                NotificationAlertManager.Send(string.Empty, ex.Message);
            }
        }));
        private DelegateCommand _cancelCommand;
        public DelegateCommand CancelCommand => _cancelCommand ?? (_cancelCommand = new DelegateCommand(param =>
        {
            Cancel();
        }));
        private DelegateCommand _openAttachmentsCommand;
        public DelegateCommand OpenAttachmentsCommand => _openAttachmentsCommand ?? (_openAttachmentsCommand = new DelegateCommand(param =>
        {
            OpenAttachments();
        }));

        private PrototypeValidationLog _prototypeValidationLog;
        public PrototypeValidationLog PrototypeValidationLog
        {
            get { return _prototypeValidationLog; }
            set
            {
                _prototypeValidationLog = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The prototype id, the current time and the current session's user are set here, while
        /// Status is only set when Save runs.
        /// </summary>
        public PrototypeValidationViewModel(int id) : base(true)
        {
            PrototypeValidationLog = new PrototypeValidationLog();
            this.PrototypeValidationLog.PrototypeId = id;
            this.PrototypeValidationLog.Date = DateTime.Now;
            this.PrototypeValidationLog.UserId = SessionHandler.CurrentSession.UserId;
        }

        /// <summary>
        /// Plain flag with no change notification: it is set on entry to Save, cleared only when
        /// the note check fails, and otherwise stays true after a successful save.
        /// </summary>
        public bool IsSaving { get; set; }

        /// <summary>
        /// The parameter must be exactly the string "true" to approve; any other value, including
        /// null, records the prototype as unapproved.
        /// </summary>
        async Task Save(string param)
        {
            if (IsSaving)
                return;

            IsSaving = true;
            var approved = param == "true" ? true : false;

            // A null or empty note stops the save before anything is written, and IsSaving is
            // reset so the user can fill it in and retry.
            if (this.PrototypeValidationLog.Note == null || this.PrototypeValidationLog.Note.Length == 0)
            {
                NotificationAlertManager.Send(string.Empty, App.Resources.GetByKey("Default.Messages.NoteIsRequired.Snackbar"));
                IsSaving = false;
                return;
            }

            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                CancellationTokenSource = null;
            }

            System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                IsLoading = true;
            });

            // Status is stored as the integer value of ValidationStatusEnum.
            PrototypeValidationLog.Status = approved ? (int)ValidationStatusEnum.Approved : (int)ValidationStatusEnum.Unapproved;
            this.DbContext.PrototypeValidationLogs.Add(PrototypeValidationLog);
            // Once this insert succeeds, the catch in SaveCommand sees a non-zero Id and keeps
            // saving blocked.
            await DbContext.SaveChangesAsync();
            _currentCancellationToken = CancellationToken.None;

            // A separate views context, opened on the selected views connection string, is used
            // only to read the refreshed history row and is disposed afterwards.
            using (ViewsDbContext viewsDbContext = new ViewsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString))
            {
                // FirstAsync throws if no history row matches the prototype id; the exception
                // reaches the catch in SaveCommand after the log has already been stored.
                var prototypeHistoryItem = await viewsDbContext.PrototypeHistoriesEditableList.Where(x => x.Id == PrototypeValidationLog.PrototypeId).FirstAsync();

                // IsLoading is reset here only while the application has a main window.
                if (System.Windows.Application.Current.MainWindow != null)
                {
                    System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                    });
                }
                // The history row becomes the dialog's result, so whoever opened the dialog
                // receives the updated prototype entry.
                DialogHost.CloseDialogCommand.Execute(prototypeHistoryItem, null);
            }
        }
        /// <summary>
        /// The dialog closes with a null result, so the caller can tell a cancel apart from a save,
        /// and the view model is disposed afterwards.
        /// </summary>
        void Cancel()
        {
            DialogHost.CloseDialogCommand.Execute(null, null);
            Dispose();
        }

        /// <summary>
        /// The attachments view model wraps the current log in a PrototypeValidationLogModel and
        /// reads from the context's attachment types and attachments; the using block disposes it
        /// once OpenWindowDialog returns.
        /// </summary>
        void OpenAttachments()
        {
            using (AttachmentsViewModel<PrototypeValidationLog, PrototypeValidationLogModel> attachmentsViewModel =
                new AttachmentsViewModel<PrototypeValidationLog, PrototypeValidationLogModel>(
                    DbContext.AttachmentTypes,
                    DbContext.Attachments,
                    new PrototypeValidationLogModel(PrototypeValidationLog),
                    false))
            {
                AttachmentsWindow attachmentsWindow = new AttachmentsWindow(attachmentsViewModel);
                WindowsManager.OpenWindowDialog(attachmentsWindow, Window, App.Resources.GetByKey("Default.Tooltips.Attachments.Text"));
            }
        }

        // To detect redundant calls
        private bool disposedValue;
        /// <summary>
        /// Base disposal runs on every call, while the rest runs only once. Setting the command
        /// fields to null means the lazy getters would build new commands if they were read again.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (_currentCancellationToken != CancellationToken.None)
                    {
                        CancellationTokenSource.Cancel();
                        CancellationTokenSource.Dispose();
                        CancellationTokenSource = null;
                    }

                    if (_saveCommand != null)
                    {
                        _saveCommand = null;
                    }
                    if (_cancelCommand != null)
                    {
                        _cancelCommand = null;
                    }
                }
                disposedValue = true;
            }
        }
    }
}
