/*
 * Backs a dialog where the user writes a validation note on a BomProjectVersion and marks it valid
 * or not valid. The save command needs a non-empty note. It then sets ValidationStatus from its
 * string parameter and closes the MaterialDesign dialog, passing the version back as the dialog
 * result. Cancel closes the dialog with a null result and disposes the view model. A third command
 * opens a modal attachments window for the same version.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.NotificationAlert;
using MaterialDesignThemes.Wpf;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace ERP.Core.ViewModels.BomProjects
{
    public class BomProjectValidationViewModel : BaseViewModel
    {
        private bool _isLoading;
        public bool IsLoading { get => _isLoading; set { _isLoading = value; NotifyPropertyChanged("IsLoading"); } }

        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Created lazily on first get. After Save or Dispose set the field to null, the next get
        /// returns a fresh source.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                if (_cancellationTokenSource == null)
                    _cancellationTokenSource = new CancellationTokenSource();

                return _cancellationTokenSource;
            }
            set { _cancellationTokenSource = value; }
        }

        private DelegateCommand _saveCommand;
        /// <summary>
        /// Built once on first access. The parameter is cast with "as string", so a non-string
        /// parameter arrives as null and is treated as not valid.
        /// </summary>
        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                    _saveCommand = new DelegateCommand(param => Save(param as string));

                return _saveCommand;
            }
        }

        private DelegateCommand _cancelCommand;
        public DelegateCommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                    _cancelCommand = new DelegateCommand(param => Cancel());

                return _cancelCommand;
            }
        }

        private DelegateCommand _openAttachmentsCommand;
        public DelegateCommand OpenAttachmentsCommand
        {
            get
            {
                if (_openAttachmentsCommand == null)
                    _openAttachmentsCommand = new DelegateCommand(param => OpenAttachments());

                return _openAttachmentsCommand;
            }
        }

        private BomProjectVersion _bomProjectVersion;
        public BomProjectVersion BomProjectVersion { get => _bomProjectVersion; set { _bomProjectVersion = value; NotifyPropertyChanged("BomProjectVersion"); } }

        private CancellationToken _currentCancellationToken = CancellationToken.None;

        public BomProjectValidationViewModel(BomProjectVersion bomProjectVersion) : base(true)
        {
            BomProjectVersion = bomProjectVersion;
        }
        /// <summary>
        /// Blocks re-entry into Save. It is reset only when the note is missing, so after a
        /// completed save it stays true and further save clicks return at once.
        /// </summary>
        public bool IsSaving { get; set; }

        private async Task Save(string param)
        {
            if (IsSaving) return;
            IsSaving = true;

            // Only the exact string "true" counts as valid. "True", "false" or null all give
            // false.
            bool IsValid = param == "true" ? true : false;

            // A null or empty note shows an error snackbar and releases the IsSaving guard, so the
            // user can add a note and save again.
            if (BomProjectVersion.ValidationNote == null || BomProjectVersion.ValidationNote.Length == 0)
            {
                NotificationAlertManager.Send("", App.Resources.GetByKey("Default.Messages.NoteIsRequired.Snackbar"), Notification.Wpf.NotificationType.Error);
                IsSaving = false;
                return;
            }

            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            // Dispatcher.CurrentDispatcher belongs to the calling thread, so this runs
            // synchronously on whichever thread runs Save.
            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                IsLoading = true;
            });

            // Yields 3 when the parameter was "true", otherwise 0.
            BomProjectVersion.ValidationStatus = IsValid == true ? 3 : 0;
            _currentCancellationToken = CancellationToken.None;
            // The edited version becomes the dialog result, which the caller can tell apart from
            // the null that Cancel sends.
            DialogHost.CloseDialogCommand.Execute(BomProjectVersion, null);
        }

        private void Cancel()
        {
            DialogHost.CloseDialogCommand.Execute(null, null);
            // Disposing after closing also clears the save and cancel command fields.
            Dispose();
        }
        private void OpenAttachments()
        {
            // The using block disposes the attachments view model as soon as OpenWindowDialog
            // returns.
            using (AttachmentsViewModel<BomProjectVersion, BomProjectVersionModel> viewModel = new AttachmentsViewModel<BomProjectVersion, BomProjectVersionModel>(DbContext.AttachmentTypes, DbContext.Attachments, new BomProjectVersionModel(BomProjectVersion), false))
            {
                AttachmentsWindow window = new AttachmentsWindow(viewModel);
                WindowsManager.OpenWindowDialog(window, Window, App.Resources.GetByKey("Default.Tooltips.Attachments.Text"));
            }
        }

        #region IDisposable Support

        private bool disposedValue = false;

        /// <summary>
        /// Base cleanup runs on every call. The disposedValue flag makes this class's own cleanup
        /// run only once. Nulled command fields are rebuilt by their getters if a binding reads
        /// them again.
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
                        _cancellationTokenSource = null;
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

        #endregion
    }
}
