/*
 * Creates the printing-mode dialog and wires it to PrintingModeDialogViewModel, which uses this
 * window and dialog to close itself.
 */
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.UserControls.Dialogs
{
    /// <summary>
    /// Interaction logic for PrintingModeDialog.xaml
    /// </summary>
    public partial class PrintingModeDialog : CustomDialog
    {
        public PrintingModeDialog(MetroWindow window)
        {
            DataContext =
                new PrintingModeDialogViewModel(window, this);

            InitializeComponent();
        }
    }
}
