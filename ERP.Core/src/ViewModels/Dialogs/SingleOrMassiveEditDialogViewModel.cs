/*
 * Asks whether an edit applies to a single item or to many, or is aborted, and records the answer
 * in the EditOption field. Three commands are created on first access and cached, each pairing an
 * action with a predicate that always returns true. Each action writes an EditOption value and
 * then starts hiding the CustomDialog from Window without awaiting the returned task.
 */
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.ViewModels.Dialogs
{
    public class SingleOrMassiveEditDialogViewModel : BaseViewModel
    {
        /// <summary>
        /// The field and its type share the name EditOption. C# permits this, so
        /// EditOption.MassiveEdit inside the class still resolves to the enum member. The field
        /// holds the enum's default until an action runs.
        /// </summary>
        public EditOption EditOption;
        public CustomDialog CustomDialog { get; set; }
        public MetroWindow Window { get; set; }

        public SingleOrMassiveEditDialogViewModel(MetroWindow window, CustomDialog customDialog) : base(true)
        {
            Window = window;
            CustomDialog = customDialog;
        }


        #region ClickActions

        private DelegateCommand _massiveEditCommand;

        public DelegateCommand MassiveEditCommand
        {
            get
            {
                if (_massiveEditCommand == null)
                {
                    // Both the action and the predicate ignore the command parameter.
                    _massiveEditCommand = new DelegateCommand((param) => MassiveEditAction(), (param) => CanMassiveEditAction());
                }
                return _massiveEditCommand;
            }
        }

        private DelegateCommand _singleEditCommand;

        public DelegateCommand SingleEditCommand
        {
            get
            {
                if (_singleEditCommand == null)
                {
                    _singleEditCommand = new DelegateCommand((param) => SingleEditAction(), (param) => CanSingleEditAction());
                }
                return _singleEditCommand;
            }
        }

        private DelegateCommand _abortCommand;

        public DelegateCommand AbortCommand
        {
            get
            {
                if (_abortCommand == null)
                {
                    _abortCommand = new DelegateCommand((param) => Abort(), (param) => CanAbort());
                }
                return _abortCommand;
            }
        }


        /// <summary>
        /// Checks if MassiveEditAction can be executed.
        /// </summary>
        public bool CanMassiveEditAction()
        {
            return true;
        }

        /// <summary>
        /// Returns the result.
        /// </summary>
        public void MassiveEditAction()
        {
            EditOption = EditOption.MassiveEdit;
            // Assigned before the hide starts, so the choice is in place when the dialog begins to
            // close.
            DialogManager.HideMetroDialogAsync(Window, CustomDialog);
        }

        /// <summary>
        /// Checks if SingleEditAction can be executed.
        /// </summary>
        public bool CanSingleEditAction()
        {
            return true;
        }

        /// <summary>
        /// Returns the result.
        /// </summary>
        public void SingleEditAction()
        {
            EditOption = EditOption.SingleEdit;
            DialogManager.HideMetroDialogAsync(Window, CustomDialog);
        }

        /// <summary>
        /// Checks if Abort can be executed.
        /// </summary>
        private bool CanAbort()
        {
            return true;
        }

        /// <summary>
        /// Aborts the dialog.
        /// </summary>
        private void Abort()
        {
            // Abort goes into the same field, so a caller can check one value for all three
            // buttons.
            EditOption = EditOption.Abort;
            DialogManager.HideMetroDialogAsync(Window, CustomDialog);
        }

        #endregion
    }
}
