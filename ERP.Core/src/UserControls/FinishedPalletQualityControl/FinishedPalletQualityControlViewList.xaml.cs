using ERP.Core.ViewModels.FinishedPalletQualityControl;
using System.Windows.Controls;

namespace ERP.Core.UserControls.FinishedPalletQualityControl
{
    public partial class FinishedPalletQualityControlViewList : UserControl
    {
        /// <summary>
        /// Each control gets its own list view model, as the pallets quality controls view does.
        /// </summary>
        public FinishedPalletQualityControlViewList()
        {
            DataContext = new FinishedPalletQualityControlViewListViewModel();
            InitializeComponent();
        }
    }
}
