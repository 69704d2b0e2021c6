/*
 * Window that hosts a user control and adopts the control's view model as its own DataContext,
 * registering itself as that view model's Window. On closing it asks the view model whether it may
 * close; if not, it cancels, shows a yes/no confirmation, and on yes closes again without asking.
 */
using ERP.Core.ViewModels.Base;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows
{
    /// <summary>
    /// Interaction logic for EditWindow.xaml
    /// </summary>
    public partial class EditWindow : DynaWindow
    {
        public EditWindow() : base()
        {
            InitializeComponent();
        }

        public EditWindow(UserControl content, bool shouldCenter = false) : base(null, shouldCenter)
        {
            InitializeComponent();

            Snackbar = MainSnackbar;
            // The content's DataContext must derive from BaseViewModel, or the cast on the next
            // line gives null and the assignment throws.
            DataContext = content.DataContext;
            (DataContext as BaseViewModel).Window = this;

            contentControl.Content = content;
        }

        public ContentControl GetContentControl()
        {
            return contentControl;
        }

        private async void DynaWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (!(DataContext is BaseViewModel viewModel))
                {
                    App.LogException(new Exception($"EditWindow DataContext is not derived from BaseViewModel"));
                }                
                else if (!viewModel.CanCloseWindow())
                {
                    // Set before the first await, because the close is decided when this async
                    // void handler returns at that await.
                    e.Cancel = true;
                    
                    var ignoreFocusSettings = new MetroDialogSettings()
                    {
                        AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                        NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text"),
                    };

                    if (await DialogManager.ShowMessageAsync(this, 
                        App.Resources.GetByKey("Dialogs.ConfirmCloseEditedDialog.Message.Text"), 
                        String.Empty, MessageDialogStyle.AffirmativeAndNegative, ignoreFocusSettings) == MessageDialogResult.Affirmative)
                    {
                        // Unsubscribed first so the second Close does not re-enter this handler
                        // and ask again.
                        this.Closing -= DynaWindow_Closing;
                        Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged by message only and not rethrown.
                App.LogException(new Exception($"EditWindow error in window closing: {ex.Message}"));
            }
        }
    }
}
