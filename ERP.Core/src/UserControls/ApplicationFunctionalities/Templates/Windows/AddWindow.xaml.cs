/*
 * Hosts a UserControl in a DynaWindow, takes over the control's DataContext and registers itself
 * as the view model's Window. It also guards closing: when a BaseViewModel reports it cannot
 * close, the close is cancelled and a Yes/No dialog decides whether to close anyway.
 */
using MahApps.Metro.Controls.Dialogs;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows
{
    /// <summary>
    /// Interaction logic for AddWindow.xaml
    /// </summary>
    public partial class AddWindow : DynaWindow
    {
        public AddWindow() : base(null, false)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Pass shouldCenter as true to keep the window centred as its size changes. Snackbar is
        /// assigned here so that Enqueue has a target.
        /// </summary>
        public AddWindow(UserControl content, bool shouldCenter = false) : base(null, shouldCenter)
        {
            InitializeComponent();
            this.Snackbar = MainSnackbar;
            this.DataContext = content.DataContext;

            if (DataContext != null)
                (DataContext as ViewModels.Base.BaseViewModel).Window = this;

            contentControl.Content = content;
        }

        public ContentControl GetContentControl()
        {
            return contentControl;
        }

        public async void DynaWindow_Closing(object sender, CancelEventArgs e)
        {
            // Without a BaseViewModel there is nothing to check, so the close goes ahead.
            if ((DataContext as ViewModels.Base.BaseViewModel)?.CanCloseWindow() == false)
            {
                // Cancel must be set before the await, because the close is decided as soon as the
                // handler first returns.
                e.Cancel = true;

                MetroDialogSettings mySettings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                    NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text"),
                };

                MessageDialogResult result = await DialogManager.ShowMessageAsync(this, App.Resources.GetByKey("Dialogs.ConfirmCloseEditedDialog.Message.Text"),
                                                                                  string.Empty, MessageDialogStyle.AffirmativeAndNegative, mySettings);

                if (result == MessageDialogResult.Affirmative)
                {
                    // Unhooking this handler first lets the following Close go straight through
                    // instead of asking again.
                    Closing -= DynaWindow_Closing;
                    Close();
                }


            }
        }
    }
}
