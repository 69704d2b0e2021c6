/*
 * View model for a dialog that lets the user choose which trip PDF to print. Each of its four
 * commands records the choice in ResultType and then hides the dialog through DialogManager, so
 * the caller reads ResultType once the dialog has closed. Every hide call uses the Window and
 * CustomDialog passed to the constructor. Printing a closed trip is offered only when its template
 * file exists on disk.
 */
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;


using ERP.Core.Interfaces;
using ERP.Core.ViewModels.Base;
using ERP.Domain;
using ERP.Domain.Components.Exporter;

using ZetaLongPaths;

namespace ERP.Core.ViewModels.Dialogs
{
    /// <summary>
    /// ViewModel for the dialog to select which trip PDF to print
    /// </summary>
    public class SelectTripPdfDialogViewModel : BaseViewModel
    {
        #region privates

        /// <summary>
        /// Each command is created on the first read of its property and cached, so every binding
        /// gets the same instance.
        /// </summary>
        private DelegateCommand _printTripPDFCommand;
        private DelegateCommand _printTripDocumentPDFCommand;
        private DelegateCommand _printTripClosedPDFCommand;
        private DelegateCommand _cancelCommand;

        /// <summary>
        /// Holds the enum's default value until a command runs, then holds the last choice made.
        /// </summary>
        public TripPDFPrintResultType ResultType;

        #endregion privates

        #region public bools

        /// <summary>
        /// check if the assettemplate for the closed trip is available
        /// </summary>
        public bool HasTripClosedTemplate
        {
            get
            {
                // The path is the client template folder plus a fixed subfolder and file name. It
                // is rebuilt and checked on every read, so a result is never cached.
                var path = ERP.Domain.Components.Exporter.DynaAssetsManager.GetClientPdfTemplatesPath() + "\\TripClosed\\Model\\" + "Body.xml";
                return ZlpIOHelper.FileExists(path);
            }
        }

        /// <summary>
        /// check if the assettemplate for the trip document is available
        /// </summary>
        public bool HasTripDocumentTemplate
        {
            get
            {
                // Uses the same path pattern, with the TripDocument subfolder instead of
                // TripClosed.
                var path = ERP.Domain.Components.Exporter.DynaAssetsManager.GetClientPdfTemplatesPath() + "\\TripDocument\\Model\\" + "Body.xml";
                return ZlpIOHelper.FileExists(path);
            }
        }

        #endregion public bools

        #region constructor

        /// <summary>
        /// Both arguments are kept for the hide calls, which need the window that hosts the dialog
        /// and the dialog itself.
        /// </summary>
        public SelectTripPdfDialogViewModel(MetroWindow window, CustomDialog customDialog)
           : base(true)
        {
            Window = window;
            CustomDialog = customDialog;
        }

        #endregion constructor

        #region properties

        public DelegateCommand PrintTripPDFCommand
        {
            get
            {
                if (_printTripPDFCommand == null)
                {
                    // Both lambdas ignore the command parameter, so the binding's parameter value
                    // makes no difference.
                    _printTripPDFCommand = new DelegateCommand(param => PrintTripPDF(), param => CanPrintTripPDF());
                }

                return _printTripPDFCommand;
            }
        }

        public DelegateCommand PrintTripDocumentPDFCommand
        {
            get
            {
                if (_printTripDocumentPDFCommand == null)
                {
                    _printTripDocumentPDFCommand = new DelegateCommand(param => PrintTripDocumentPDF(), param => CanPrintTripDocumentPDF());
                }

                return _printTripDocumentPDFCommand;
            }
        }

        public DelegateCommand PrintTripClosedPDFCommand
        {
            get
            {
                if (_printTripClosedPDFCommand == null)
                {
                    _printTripClosedPDFCommand = new DelegateCommand(param => PrintTripClosedPDF(), param => CanPrintTripClosedPDF());
                }

                return _printTripClosedPDFCommand;
            }
        }
        public DelegateCommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                {
                    _cancelCommand = new DelegateCommand(param => Cancel(), param => CanCancel());
                }

                return _cancelCommand;
            }
        }
        #endregion properties


        #region methods

        public bool CanPrintTripPDF()
        {
            return true;
        }
        public void PrintTripPDF()
        {
            // ResultType is set before the hide starts, so the choice is already stored when the
            // caller sees the dialog close.
            ResultType = TripPDFPrintResultType.Trip;
            DialogManager.HideMetroDialogAsync(Window, CustomDialog);
        }

        public bool CanPrintTripDocumentPDF()
        {
            return true;
        }
        public void PrintTripDocumentPDF()
        {
            ResultType = TripPDFPrintResultType.TripDocument;
            DialogManager.HideMetroDialogAsync(Window, CustomDialog);
        }

        public bool CanPrintTripClosedPDF()
        {
            // The command is enabled only when the TripClosed Body.xml template exists.
            return HasTripClosedTemplate;
        }
        public void PrintTripClosedPDF()
        {
            ResultType = TripPDFPrintResultType.TripClosed;
            DialogManager.HideMetroDialogAsync(Window, CustomDialog);
        }

        private bool CanCancel()
        {
            return true;
        }
        private void Cancel()
        {
            // Abort lets the caller tell a cancel apart from a print choice.
            ResultType = TripPDFPrintResultType.Abort;
            DialogManager.HideMetroDialogAsync(Window, CustomDialog);
        }

        #endregion methods
        #region technical props

        /// <summary>
        /// Public setters allow the window and dialog to be replaced after construction, and later
        /// hide calls then use the new values.
        /// </summary>
        public CustomDialog CustomDialog { get; set; }
        public MetroWindow Window { get; set; }

        #endregion technical props

    }
}
