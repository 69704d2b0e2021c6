using ERP.Core.ViewModels.FinishedPalletQualityControl;
using System.Windows.Controls;

namespace ERP.Core.UserControls.FinishedPalletQualityControl
{
    public partial class FinishedPalletsQualityControlsViewListActions : UserControl
    {
        /// <summary>
        /// Shares the list's view model, so its actions work on the list shown.
        /// </summary>
        public FinishedPalletsQualityControlsViewListActions(FinishedPalletQualityControlViewListViewModel finishedPalletQualityControlViewListViewModel)
        {
            DataContext = finishedPalletQualityControlViewListViewModel;
            InitializeComponent();
        }
    }
}
