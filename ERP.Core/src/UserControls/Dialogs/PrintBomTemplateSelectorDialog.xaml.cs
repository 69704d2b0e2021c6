/*
 * A dialog that asks which kind of bill of materials to print; its view model receives the dialog
 * and its owning window so it can close it.
 */
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace ERP.Core.UserControls.Dialogs
{
    public partial class PrintBomTemplateSelectorDialog : CustomDialog
    {
        public PrintBomTemplateSelectorDialog(MetroWindow window)
        {
            DataContext = new ViewModels.Dialogs.PrintBomTemplateSelectorDialogViewModel(this, window);
            InitializeComponent();
        }
    }
}
