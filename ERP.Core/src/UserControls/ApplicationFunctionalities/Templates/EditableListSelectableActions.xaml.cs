using System.Windows.Controls;

namespace ERP.Core.UserControls.ApplicationFunctionalities.Templates
{
    /// <summary>
    /// The actions on the rows ticked in a list (edit, duplicate, delete), bound to the list's commands.
    /// </summary>
    public partial class EditableListSelectableActions : UserControl
    {
        public EditableListSelectableActions()
        {
            InitializeComponent();
        }
    }
}
