using System.Windows.Controls;

namespace ERP.Core.UserControls.Dialogs
{
    /// <summary>
    /// Asks to confirm a deletion; its data context is the delete view model of the record.
    /// </summary>
    public partial class ConfirmDeletionDialog : UserControl, DynaUserControl
    {
        public ConfirmDeletionDialog()
        {
            InitializeComponent();
        }
    }
}
