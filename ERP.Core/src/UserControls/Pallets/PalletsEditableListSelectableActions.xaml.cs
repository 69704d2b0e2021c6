/*
 * Code-behind that only loads the XAML; it sets no DataContext, so the control inherits its
 * parent's.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.Pallets
{
    public partial class PalletsEditableListSelectableActions : UserControl
    {
        public PalletsEditableListSelectableActions()
        {
            InitializeComponent();
        }
    }
}
