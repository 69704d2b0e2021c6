using ERP.Core.ViewModels.FinishedPalletQualityControl;
using System.Windows.Controls;

namespace ERP.Core.UserControls.FinishedPalletQualityControl
{
    public partial class FinishedPalletsQualityControlViewAdvancedFilter : UserControl, DynaUserControl
    {
        /// <summary>
        /// The advanced filter's view model wraps the list's filter, so what is set here filters
        /// that list.
        /// </summary>
        public FinishedPalletsQualityControlViewAdvancedFilter(FinishedPalletQualityControlViewFilterViewModel filterViewModel)
        {
            DataContext = new FinishedPalletsQualityControlViewAdvancedFilterViewModel(filterViewModel);
            InitializeComponent();
        }
    }
}
