/*
 * Lets the user choose between reviewing, duplicating or aborting, and exposes that choice through
 * ResultType. Each of the three commands is created on first access and then cached. Each
 * command's action writes one DuplicateResultType value and then starts hiding the CustomDialog
 * from Window. The result is assigned before the hide call, so it already holds the choice when
 * the dialog begins to close. All three can-execute predicates return true, so every option is
 * always allowed.
 */
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.ViewModels.Dialogs
{
    public class ConfirmDuplicateOrReviewDialogViewModel : BaseViewModel
    {
        /// <summary>
        /// This is a public field, not a property. Until a command runs it holds the enum's default
        /// value, so read it only after one of the three actions has executed.
        /// </summary>
        public DuplicateResultType ResultType;
        public CustomDialog CustomDialog { get; set; }
        public MetroWindow Window { get; set; }

        public ConfirmDuplicateOrReviewDialogViewModel(MetroWindow window, CustomDialog customDialog) : base(true)
        {
            Window = window;
            CustomDialog = customDialog;
        }


        #region ClickActions

        private DelegateCommand _confirmReviewCommand;

        public DelegateCommand ConfirmReviewCommand
        {
            get
            {
                // Built on the first get and reused afterwards, so the view binds to the same
                // command instance every time.
                if (_confirmReviewCommand == null)
                {
                    _confirmReviewCommand = new DelegateCommand((param) => ConfirmReview(), (param) => CanConfirmReview());
                }
                return _confirmReviewCommand;
            }
        }

        private DelegateCommand _confirmDuplicateCommand;

        public DelegateCommand ConfirmDuplicateCommand
        {
            get
            {
                if (_confirmDuplicateCommand == null)
                {
                    _confirmDuplicateCommand = new DelegateCommand((param) => ConfirmDuplicate(), (param) => CanConfirmDuplicate());
                }
                return _confirmDuplicateCommand;
            }
        }

        private DelegateCommand _cancelCommand;

        public DelegateCommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                {
                    _cancelCommand = new DelegateCommand((param) => Cancel(), (param) => CanCancel());
                }
                return _cancelCommand;
            }
        }


        /// <summary>
        /// Checks if ConfirmReview can be executed.
        /// </summary>
        public bool CanConfirmReview()
        {
            return true;
        }

        /// <summary>
        /// Returns the result.
        /// </summary>
        public void ConfirmReview()
        {
            ResultType = DuplicateResultType.Review;
            // HideMetroDialogAsync returns a Task that is not awaited here, so this method returns
            // as soon as the hide has started.
            DialogManager.HideMetroDialogAsync(Window, CustomDialog);
        }

        /// <summary>
        /// Checks if ConfirmDuplicate can be executed.
        /// </summary>
        public bool CanConfirmDuplicate()
        {
            return true;
        }

        /// <summary>
        /// Returns the result.
        /// </summary>
        public void ConfirmDuplicate()
        {
            ResultType = DuplicateResultType.Duplicate;
            DialogManager.HideMetroDialogAsync(Window, CustomDialog);
        }

        /// <summary>
        /// Checks if Cancel can be executed.
        /// </summary>
        private bool CanCancel()
        {
            return true;
        }

        /// <summary>
        /// Cancels the dialog.
        /// </summary>
        private void Cancel()
        {
            // Cancel also writes a value, so ResultType reflects the last button pressed even if
            // the same view model backs the dialog again.
            ResultType = DuplicateResultType.Abort;
            DialogManager.HideMetroDialogAsync(Window, CustomDialog);
        }

        #endregion
    }
}
