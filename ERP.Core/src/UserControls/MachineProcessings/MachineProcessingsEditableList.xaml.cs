/*
 * Shows the editable list of machine processings; the constructor only loads the XAML and assigns
 * no DataContext itself.
 */
namespace ERP.Core.UserControls.MachineProcessings
{
    using System.Windows.Controls;

    public partial class MachineProcessingsEditableList : System.Windows.Controls.UserControl, DynaUserControl
    {
        public MachineProcessingsEditableList()
        {
            this.InitializeComponent();
        }
    }
}
