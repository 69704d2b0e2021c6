/*
 * Asks which kind of production order to create and stores the answer as a nullable
 * CreateProductionOrderTypeEnum. A single shared command receives the choice from the view as a
 * string parameter and maps it to an enum value. A separate cancel command clears the result. Both
 * paths then start hiding the CustomDialog from Window without awaiting it.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.ViewModels.Dialogs
{
    public class PromptCreateProductionOrderTypeSelectorDialogViewModel : BaseViewModel
    {
        /// <summary>
        /// Null means no type was chosen. The field starts null, and both Cancel and an
        /// unrecognised parameter leave it null.
        /// </summary>
        public CreateProductionOrderTypeEnum? ResultType;
        public CustomDialog CustomDialog { get; set; }
        public MetroWindow Window { get; set; }
        public bool HasProductionOrderRowId { get; set; }

        public PromptCreateProductionOrderTypeSelectorDialogViewModel(CustomDialog customDialog, MetroWindow window, bool hasProductionOrderRowId) : base(true)
        {
            Window = window;
            CustomDialog = customDialog;
            HasProductionOrderRowId = hasProductionOrderRowId;
        }


        #region ClickActions

        private DelegateCommand _returnResultTypeCommand;

        public DelegateCommand ReturnResultTypeCommand
        {
            get
            {
                if (_returnResultTypeCommand == null)
                {
                    // The parameter is cast to string, so a non-string parameter throws
                    // InvalidCastException before the switch runs.
                    _returnResultTypeCommand = new DelegateCommand((param) => ReturnResultType((string)param));
                }
                return _returnResultTypeCommand;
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
        /// Maps the view's parameter text to a type; for example, "1" becomes OrderCustomer. A null
        /// parameter, or any text other than "0", "1" or "2", falls to the default branch and sets
        /// null, which looks the same as a cancel.
        /// </summary>
        public void ReturnResultType(string type)
        {
            switch (type)
            {
                case "0":
                    ResultType = CreateProductionOrderTypeEnum.BomCustomer;
                    break;
                case "1":
                    ResultType = CreateProductionOrderTypeEnum.OrderCustomer;
                    break;
                case "2":
                    ResultType = CreateProductionOrderTypeEnum.GenericCustomer;
                    break;
                default:
                    ResultType = null;
                    break;
            }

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
            ResultType = null;
            DialogManager.HideMetroDialogAsync(Window, CustomDialog);
        }

        #endregion
    }
}
