using System.Windows.Controls;

namespace ERP.Core.UserControls.Dialogs
{
    /// <summary>
    /// Asks to confirm an action in a dialog host; its data context is a
    /// <see cref="ViewModels.Dialogs.ConfirmDialogViewModel"/> with the title, the message and what
    /// confirming does.
    /// </summary>
    public partial class ConfirmDialog : UserControl, DynaUserControl
    {
        public ConfirmDialog()
        {
            InitializeComponent();
        }
    }
}
