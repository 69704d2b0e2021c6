using System.Windows.Controls;

namespace ERP.Core.UserControls.ApplicationFunctionalities.Templates
{
    /// <summary>
    /// The actions of an add, edit or view window (save, save and close, cancel), bound to its commands.
    /// </summary>
    public partial class WindowActions : UserControl
    {
        public WindowActions()
        {
            InitializeComponent();
        }
    }
}
