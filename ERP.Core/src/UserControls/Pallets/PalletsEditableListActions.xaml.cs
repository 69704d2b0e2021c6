using System.Windows.Controls;

namespace ERP.Core.UserControls.Pallets
{
    /// <summary>
    /// The pallet lists' actions bar.
    /// </summary>
    public partial class PalletsEditableListActions : UserControl
    {
        /// <summary>
        /// Leaves DataContext unset; the list view model hosting the bar supplies its commands.
        /// </summary>
        public PalletsEditableListActions()
        {
            InitializeComponent();
        }
    }
}
