using System.Windows.Controls;

namespace ERP.Core.UserControls.Pallets
{
    /// <summary>
    /// A pallet's location history.
    /// </summary>
    public partial class PalletLocationHistory : UserControl
    {
        /// <summary>
        /// Leaves DataContext unset; the caller hands in the pallet's join view model.
        /// </summary>
        public PalletLocationHistory()
        {
            InitializeComponent();
        }
    }
}
