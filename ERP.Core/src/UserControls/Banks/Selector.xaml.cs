/*
 * Bank selector view that sets no DataContext, so its bindings use the data context inherited from
 * its host.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.Banks
{
    public partial class Selector : UserControl, DynaUserControl
    {
        public Selector()
        {
            InitializeComponent();
        }
    }
}
