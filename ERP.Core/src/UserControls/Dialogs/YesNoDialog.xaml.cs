/*
 * A reusable MahApps custom dialog. The caller's title, message and MessageDialogStyle are passed
 * with the window and this dialog to a YesNoDialogViewModel, which is set as DataContext before
 * the XAML is loaded.
 */
using ERP.Core.ViewModels.Dialogs;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.UserControls.Dialogs
{
    /// <summary>
    /// Interaction logic for YesNoDialog.xaml
    /// </summary>
    public partial class YesNoDialog : CustomDialog
    {
        public YesNoDialog(MetroWindow window, string title, string message, MessageDialogStyle messageDialogStyle)
        {
            DataContext = new YesNoDialogViewModel(
                window: window,
                customDialog: this,
                title: title,
                message: message,
                messageDialogStyle: messageDialogStyle);

            InitializeComponent();
        }
    }
}
