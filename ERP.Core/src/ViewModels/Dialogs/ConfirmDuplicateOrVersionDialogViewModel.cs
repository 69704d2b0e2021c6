/*
 * Offers the choice to create a version, duplicate, or abort, and records it in ResultType as a
 * VersionResultType. Each command is created on first access and cached, pairing an action with a
 * can-execute predicate. The version option depends on an application setting, while duplicate and
 * cancel are always allowed. Every action stores its value first and then starts hiding the
 * CustomDialog from Window without awaiting it.
 */
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Domain.Components;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System;

namespace ERP.Core.ViewModels.Dialogs
{
    public class ConfirmDuplicateOrVersionDialogViewModel : BaseViewModel
    {
        /// <summary>
        /// Holds the enum's default value until one of the three actions runs.
        /// </summary>
        public VersionResultType ResultType;
        public CustomDialog CustomDialog { get; set; }
        public MetroWindow Window { get; set; }

        public ConfirmDuplicateOrVersionDialogViewModel(MetroWindow window, CustomDialog customDialog) : base(true)
        {
            Window = window;
            CustomDialog = customDialog;
        }


        #region ClickActions

        private DelegateCommand _confirmVersionCommand;

        public DelegateCommand ConfirmVersionCommand
        {
            get
            {
                if (_confirmVersionCommand == null)
                {
                    // The action ignores the command parameter; only which command fired matters.
                    _confirmVersionCommand = new DelegateCommand((param) => CreateVersion(), (param) => CanCreateVersion());
                }
                return _confirmVersionCommand;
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
        /// Checks if CreateVersion can be executed.
        /// </summary>
        public bool CanCreateVersion()
        {
            // The setting keyed Boms.CanCreateVersion is read again each time the predicate is
            // evaluated, not cached. Its value at that moment decides whether the version option
            // can execute.
            return AppSettings.GetValue<bool>("Boms.CanCreateVersion");
        }

        /// <summary>
        /// Returns the result.
        /// </summary>
        public void CreateVersion()
        {
            // The value is assigned before hiding, so it is in place when the dialog starts to
            // close.
            ResultType = VersionResultType.Version;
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
            ResultType = VersionResultType.Duplicate;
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
            // Cancel maps to Abort in the same field, so callers read one value for all three
            // buttons.
            ResultType = VersionResultType.Abort;
            DialogManager.HideMetroDialogAsync(Window, CustomDialog);
        }

        #endregion
    }
}
