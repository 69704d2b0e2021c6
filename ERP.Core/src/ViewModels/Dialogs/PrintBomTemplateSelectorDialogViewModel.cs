/*
 * Holds the choice made in the bill-of-materials print dialog. Each of the four commands stores
 * its PrintType in ResultType and then hides the dialog through DialogManager, using the window
 * and dialog given to the constructor. The two Has* flags report whether the anonymous and
 * external templates exist on disk. The commands' can-execute checks do not consult those flags.
 * Because ResultType is a plain field with no change notification, its value is meant to be read
 * after the dialog has closed.
 */
using ERP.Core.Interfaces;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using ERP.Domain.Components.Exporter;
using ZetaLongPaths;

namespace ERP.Core.ViewModels.Dialogs
{
    /// <summary>
    /// The choices the dialog can report. Bom is the zero value, so ResultType reads Bom until a
    /// command sets it.
    /// </summary>
    public enum PrintType
    {
        Bom,
        ExternalBom,
        AnonimousBom,
        Abort
    }
    public class PrintBomTemplateSelectorDialogViewModel : Base.BaseViewModel
    {
        public PrintBomTemplateSelectorDialogViewModel(CustomDialog customDialog, MetroWindow window) : base(true)
        {
            Window = window;
            CustomDialog = customDialog;
        }

        private DelegateCommand _printBomCommand;
        private DelegateCommand _printExternalBomCommand;
        private DelegateCommand _printAnonimousBomCommand;

        public DelegateCommand PrintBomCommand
        {
            get
            {
                // The command is created on first access and then reused. The parameter is
                // ignored.
                if (_printBomCommand == null) _printBomCommand = new DelegateCommand(
                     param => PrintBom(),
                     param => CanPrintBom()
                     );
                return _printBomCommand;
            }
        }

        public DelegateCommand PrintExternalBomCommand
        {
            get
            {
                if (_printExternalBomCommand == null) _printExternalBomCommand = new DelegateCommand(
                     param => PrintExternalBom(),
                     param => CanPrintExternalBom()
                     );
                return _printExternalBomCommand;
            }
        }

        public DelegateCommand PrintAnonimousBomCommand
        {
            get
            {
                if (_printAnonimousBomCommand == null) _printAnonimousBomCommand = new DelegateCommand(
                     param => PrintAnonimousBom(),
                     param => CanPrintAnonimousBom()
                     );
                return _printAnonimousBomCommand;
            }
        }

        public bool CanPrintBom()
        {
            return true;
        }

        public void PrintBom()
        {
            // The result is set before hiding, so it is already in place when the dialog closes.
            ResultType = PrintType.Bom;
            DialogManager.HideMetroDialogAsync(Window, CustomDialog);
        }
                
        public bool CanPrintExternalBom()
        {
            return true;
        }

        public void PrintExternalBom()
        {
            ResultType = PrintType.ExternalBom;
            DialogManager.HideMetroDialogAsync(Window, CustomDialog);
        }
        
        public bool CanPrintAnonimousBom()
        {
            return true;
        }

        public void PrintAnonimousBom()
        {
            ResultType = PrintType.AnonimousBom;
            DialogManager.HideMetroDialogAsync(Window, CustomDialog);
        }

        public CustomDialog CustomDialog { get; set; }
        public MetroWindow Window { get; set; }
        /// <summary>
        /// A public field, not a property, so bindings cannot observe it and setting it raises no
        /// notification.
        /// </summary>
        public PrintType ResultType;

        /// <summary>
        /// Evaluated once when the view model is constructed, by checking for Model\Body.xml in the
        /// AnonimousBom template folder. A file added later is not seen until a new view model is
        /// built.
        /// </summary>
        public bool HasAnonTemplate { get; set; } = ZlpIOHelper.FileExists(DynaAssetsManager.GetClientPdfTemplatesPath() + "\\AnonimousBom\\Model\\Body.xml");
        /// <summary>
        /// Same one-time check as above, for the ExternalBom template folder.
        /// </summary>
        public bool HasExternalTemplate { get; set; } = ZlpIOHelper.FileExists(DynaAssetsManager.GetClientPdfTemplatesPath() + "\\ExternalBom\\Model\\Body.xml");

        private DelegateCommand _cancelCommand;

        public DelegateCommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null) _cancelCommand = new DelegateCommand(
                     param => Cancel(),
                     param => CanCancel()
                     );
                return _cancelCommand;
            }
        }
        private bool CanCancel()
        {
            return true;
        }
        private void Cancel()
        {
            // Abort tells the caller that no print was chosen, which keeps a cancel apart from the
            // default Bom value.
            ResultType = PrintType.Abort;
            DialogManager.HideMetroDialogAsync(Window, CustomDialog);
        }

    }
}
