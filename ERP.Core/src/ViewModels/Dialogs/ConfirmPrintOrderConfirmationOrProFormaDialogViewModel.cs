/*
 * Asks which order document to print (order confirmation, internal order confirmation or pro
 * forma) or whether to abort, and records the answer in ResultType. Four commands are created on
 * first access and cached, each pairing an action with a can-execute predicate. Only the internal
 * option is conditional: its predicate checks whether an internal template file exists under the
 * client's PDF templates folder. Every action writes its PrintResultType value and then starts
 * hiding the CustomDialog from Window without awaiting the returned task.
 */
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.ViewModels.Dialogs
{
    public class ConfirmPrintOrderConfirmationOrProFormaDialogViewModel : BaseViewModel
    {
        /// <summary>
        /// Holds the enum's default value until an action runs, so read it only after an action has
        /// executed.
        /// </summary>
        public PrintResultType ResultType;
        public CustomDialog CustomDialog { get; set; }
        public MetroWindow Window { get; set; }
        /// <summary>
        /// Recomputed on every get with no caching. A template file added or removed while the
        /// dialog is open therefore changes the result of the next check.
        /// </summary>
        public bool HasInternalTemplate
        {
            get
            {
                // The path is built by plain string concatenation. For a templates folder of C:\T,
                // the checked file is C:\T\OrderConfirmationInternal\Model\Body.xml. The check
                // uses ZlpIOHelper.FileExists from the ZetaLongPaths library rather than
                // System.IO.
                return ZetaLongPaths.ZlpIOHelper.FileExists(DynaAssetsManager.GetClientPdfTemplatesPath() + @"\OrderConfirmationInternal\Model\Body.xml");
            }
        }

        public ConfirmPrintOrderConfirmationOrProFormaDialogViewModel(MetroWindow window, CustomDialog customDialog) : base(true)
        {
            Window = window;
            CustomDialog = customDialog;
        }

        #region ClickActions

        private DelegateCommand _confirmOrderConfirmationCommand;

        public DelegateCommand ConfirmOrderConfirmationCommand
        {
            get
            {
                if (_confirmOrderConfirmationCommand == null)
                {
                    _confirmOrderConfirmationCommand = new DelegateCommand((param) => ConfirmConfirmationOrder(), (param) => CanConfirmConfirmationOrder());
                }
                return _confirmOrderConfirmationCommand;
            }
        }

        private DelegateCommand _confirmOrderConfirmationInternalCommand;

        public DelegateCommand ConfirmOrderConfirmationInternalCommand
        {
            get
            {
                if (_confirmOrderConfirmationInternalCommand == null)
                {
                    _confirmOrderConfirmationInternalCommand = new DelegateCommand((param) => ConfirmOrderConfirmationInternal(), (param) => CanConfirmOrderConfirmationInternal());
                }
                return _confirmOrderConfirmationInternalCommand;
            }
        }

        private DelegateCommand _confirmProFormaCommand;

        public DelegateCommand ConfirmProFormaCommand
        {
            get
            {
                if (_confirmProFormaCommand == null)
                {
                    // ConfirmProForm is the action and CanConfirmProForma is its predicate; the
                    // two names differ but serve the same button.
                    _confirmProFormaCommand = new DelegateCommand((param) => ConfirmProForm(), (param) => CanConfirmProForma());
                }
                return _confirmProFormaCommand;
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
        /// Checks if ConfirmConfirmationOrder can be executed.
        /// </summary>
        public bool CanConfirmConfirmationOrder()
        {
            return true;
        }

        /// <summary>
        /// Returns the result.
        /// </summary>
        public void ConfirmConfirmationOrder()
        {
            ResultType = PrintResultType.OrderConfirmation;
            DialogManager.HideMetroDialogAsync(Window, CustomDialog);
        }

        /// <summary>
        /// Checks if ConfirmOrderConfirmationInternal can be executed.
        /// </summary>
        public bool CanConfirmOrderConfirmationInternal()
        {
            // Delegates to HasInternalTemplate, so the internal print option can execute only
            // while the template file exists on disk.
            return HasInternalTemplate;
        }

        /// <summary>
        /// Returns the result.
        /// </summary>
        public void ConfirmOrderConfirmationInternal()
        {
            // The value is set before hiding, so it is already in place when the dialog starts to
            // close.
            ResultType = PrintResultType.OrderConfirmationInternal;
            DialogManager.HideMetroDialogAsync(Window, CustomDialog);
        }

        /// <summary>
        /// Checks if ConfirmProForm can be executed.
        /// </summary>
        public bool CanConfirmProForma()
        {
            return true;
        }

        /// <summary>
        /// Returns the result.
        /// </summary>
        public void ConfirmProForm()
        {
            ResultType = PrintResultType.ProForma;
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
            // Cancel stores Abort in the same field as the print choices, giving the caller one
            // value to branch on.
            ResultType = PrintResultType.Abort;
            DialogManager.HideMetroDialogAsync(Window, CustomDialog);
        }

        #endregion
    }
}
