/*
 * Only loads the XAML layout and sets no DataContext, so the control inherits its parent's.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.Pallets
{
    public partial class PalletsGhostFinder : UserControl
    {
        public PalletsGhostFinder()
        {
            InitializeComponent();
        }

    }
}
