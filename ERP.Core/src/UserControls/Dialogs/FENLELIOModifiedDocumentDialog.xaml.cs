/*
 * MahApps dialog asking whether a FENLELIO document should be modified. The dialog builds a
 * FENLELIOModifiedDocumentDialogViewModel with the host window and itself as DataContext. Running
 * CloseDialogAndSetResultCommand stores the choice in ShouldModify and then starts hiding the
 * dialog, which leaves the answer readable once it closes.
 */
using ERP.Core.Interfaces;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.UserControls.Dialogs
{
    public class FENLELIOModifiedDocumentDialogViewModel
    {
        private DelegateCommand _closeDialogAndSetResultCommand;
        /// <summary>
        /// The command is created lazily on first read and reused after that.
        /// </summary>
        public DelegateCommand CloseDialogAndSetResultCommand => _closeDialogAndSetResultCommand ?? (_closeDialogAndSetResultCommand = new DelegateCommand(param =>
        {
            CloseDialogAndSetResult(param);
        }));

        public CustomDialog CustomDialog { get; set; }

        public MetroWindow Window { get; set; }

        public bool ShouldModify { get; set; }

        public FENLELIOModifiedDocumentDialogViewModel(MetroWindow window, CustomDialog customDialog)
        {
            Window = window;
            CustomDialog = customDialog;
        }

        private void CloseDialogAndSetResult(object result)
        {
            // For example, a command parameter of "false" sets ShouldModify to false. Text that is
            // not a boolean throws FormatException, and a null parameter fails on ToString, so in
            // both cases the dialog stays open.
            ShouldModify = bool.Parse(result.ToString());
            // The returned task is discarded, so closing finishes asynchronously after this method
            // returns.
            DialogManager.HideMetroDialogAsync(Window, CustomDialog);
        }
    }

    /// <summary>
    /// Interaction logic for FENLELIOModifiedDocumentDialog.xaml
    /// </summary>
    public partial class FENLELIOModifiedDocumentDialog : CustomDialog
    {
        public FENLELIOModifiedDocumentDialog(MetroWindow window)
        {
            DataContext = new FENLELIOModifiedDocumentDialogViewModel(window, this);
            InitializeComponent();
        }
    }
}
