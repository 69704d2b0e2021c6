using System.Windows.Controls;

namespace ERP.Core.UserControls.Dialogs
{
    /// <summary>
    /// Asks whether pending changes are saved or dropped; its data context offers the save and
    /// cancel commands.
    /// </summary>
    public partial class ConfirmCancelDialog : UserControl, DynaUserControl
    {
        public ConfirmCancelDialog()
        {
            InitializeComponent();
        }
    }
}
