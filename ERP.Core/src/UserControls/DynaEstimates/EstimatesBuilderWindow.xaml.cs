/*
 * Window that hosts a given user control, adopts that control's data context and gives a
 * BaseViewModel a reference back to the window. On closing, it asks the view model whether closing
 * is allowed. If not, the close is cancelled and a yes/no dialog appears, and a yes answer closes
 * the window again without running the check a second time.
 */
using ERP.Core.ViewModels.Base;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.ComponentModel;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaEstimates
{
    /// <summary>
    /// Interação lógica para EstimatesBuilderWindow.xam
    /// </summary>
    public partial class EstimatesBuilderWindow
    {
        public EstimatesBuilderWindow() : base(null, false)
        {
            InitializeComponent();
        }

        public EstimatesBuilderWindow(UserControl content) : base(null, false)
        {
            InitializeComponent();
            Snackbar = MainSnackbar;
            DataContext = content.DataContext;

            if (DataContext != null)
            {
                (DataContext as BaseViewModel).Window = this;
            }

            contentControl.Content = content;
        }

        public ContentControl GetContentControl()
        {
            return contentControl;
        }

        private async void DynaWindow_Closing(object sender, CancelEventArgs e)
        {
            if ((DataContext as BaseViewModel)?.CanCloseWindow() == false)
            {
                // Cancel has to be set before the await, because the handler hands control back to
                // the closing logic at its first await, and a later assignment would have no
                // effect.
                e.Cancel = true;
                MetroDialogSettings settings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                    NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
                };

                var messageDialogResult = await DialogManager.ShowMessageAsync(this, App.Resources.GetByKey("Dialogs.ConfirmCloseEditedDialog.Message.Text"), string.Empty, MessageDialogStyle.AffirmativeAndNegative, settings);

                if (messageDialogResult == MessageDialogResult.Affirmative)
                {
                    // The handler is removed first so that this Close call does not run the check
                    // and the dialog again.
                    Closing -= DynaWindow_Closing;
                    Close();
                }
            }
        }
    }
}
