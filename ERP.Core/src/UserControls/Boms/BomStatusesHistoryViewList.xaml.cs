/*
 * Shows the status history of one BOM by passing its id to a view model that becomes the control's
 * DataContext before the XAML loads.
 */
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels.ProductTransactionRows;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels.Boms;

namespace ERP.Core.UserControls.Boms
{
    /// <summary>
    /// Logica di interazione per BomStatusesHistoryViewList.xaml
    /// </summary>
    public partial class BomStatusesHistoryViewList : UserControl, DynaUserControl
    {
        /// <summary>
        /// The control does no lookup itself; bomId goes unchanged to the view model.
        /// </summary>
        public BomStatusesHistoryViewList(int bomId)
        {
            DataContext = new BomStatusesHistoryViewListViewModel(bomId);
            InitializeComponent();
        }
    }
}
