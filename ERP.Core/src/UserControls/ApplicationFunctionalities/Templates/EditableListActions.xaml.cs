using System.Windows.Controls;

namespace ERP.Core.UserControls.ApplicationFunctionalities.Templates
{
    /// <summary>
    /// The actions of a list's toolbar (add, export, notes, undock), bound to the list's commands.
    /// </summary>
    public partial class EditableListActions : UserControl
    {
        public EditableListActions()
        {
            InitializeComponent();
        }
    }
}
