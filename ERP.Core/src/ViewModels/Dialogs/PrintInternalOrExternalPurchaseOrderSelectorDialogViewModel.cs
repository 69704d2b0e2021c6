/*
 * Lets the user pick whether a purchase order is printed in its internal or external form, or
 * abort, and stores the choice in ResultType. Three commands are created on first access and
 * cached; each wraps an action and a predicate that always returns true. Each action sets a
 * PurchaseOrderPrintType value and then starts hiding the CustomDialog from Window, returning
 * without awaiting the hide.
 */
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.ViewModels.Dialogs
{
    public class PrintInternalOrExternalPurchaseOrderSelectorDialogViewModel : BaseViewModel
    {
        /// <summary>
        /// Holds the enum's default until one of the actions runs; each later action overwrites it.
        /// </summary>
        public PurchaseOrderPrintType ResultType;
        public CustomDialog CustomDialog { get; set; }
        public MetroWindow Window { get; set; }

        /// <summary>
        /// Takes the dialog before the window, the reverse of
        /// ConfirmDuplicateOrReviewDialogViewModel and similar classes. Because the two parameter
        /// types differ, a call with the arguments swapped fails to compile.
        /// </summary>
        public PrintInternalOrExternalPurchaseOrderSelectorDialogViewModel(CustomDialog customDialog, MetroWindow window) : base(true)
        {
            Window = window;
            CustomDialog = customDialog;
        }


        #region ClickActions

        private DelegateCommand _printInternalPurchaseOrderCommand;

        public DelegateCommand PrintInternalPurchaseOrderCommand
        {
            get
            {
                if (_printInternalPurchaseOrderCommand == null)
                {
                    // Both the action and the predicate ignore the command parameter, so the bound
                    // button needs to supply none.
                    _printInternalPurchaseOrderCommand = new DelegateCommand((param) => PrintInternalPurchaseOrder(), (param) => CanPrintInternalPurchaseOrder());
                }
                return _printInternalPurchaseOrderCommand;
            }
        }

        private DelegateCommand _printExternalPurchaseOrderCommand;

        public DelegateCommand PrintExternalPurchaseOrderCommand
        {
            get
            {
                if (_printExternalPurchaseOrderCommand == null)
                {
                    _printExternalPurchaseOrderCommand = new DelegateCommand((param) => PrintExternalPurchaseOrder(), (param) => CanPrintExternalPurchaseOrder());
                }
                return _printExternalPurchaseOrderCommand;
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
        /// Checks if PrintInternalPurchaseOrder can be executed.
        /// </summary>
        public bool CanPrintInternalPurchaseOrder()
        {
            return true;
        }

        /// <summary>
        /// Returns the result.
        /// </summary>
        public void PrintInternalPurchaseOrder()
        {
            ResultType = PurchaseOrderPrintType.Internal;
            // The value is written before the hide starts, so it is set by the time the dialog
            // begins to close.
            DialogManager.HideMetroDialogAsync(Window, CustomDialog);
        }

        /// <summary>
        /// Checks if PrintExternalPurchaseOrder can be executed.
        /// </summary>
        public bool CanPrintExternalPurchaseOrder()
        {
            return true;
        }

        /// <summary>
        /// Returns the result.
        /// </summary>
        public void PrintExternalPurchaseOrder()
        {
            ResultType = PurchaseOrderPrintType.External;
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
            // Abort lets the caller tell a cancel apart from the two print choices using the same
            // field.
            ResultType = PurchaseOrderPrintType.Abort;
            DialogManager.HideMetroDialogAsync(Window, CustomDialog);
        }

        #endregion
    }
}
