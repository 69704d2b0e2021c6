using System.Windows.Controls;

namespace ERP.Core.UserControls.Dialogs
{
    /// <summary>
    /// Shows a title and a message (an <see cref="ViewModels.Dialogs.AlertDialogViewModel"/>) in a
    /// dialog host until it is closed.
    /// </summary>
    public partial class AlertDialog : UserControl, DynaUserControl
    {
        public AlertDialog()
        {
            InitializeComponent();
        }
    }
}
