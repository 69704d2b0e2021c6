/*
 * Code-behind for the inner editable list of deposit loading zones; it implements DynaUserControl
 * and only loads its markup, setting no DataContext here.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaDepositLoadingZones
{
    /// <summary>
    /// Logica di interazione per DynaDepositLoadingZonesInnerEditableList.xaml
    /// </summary>
    public partial class DynaDepositLoadingZonesInnerEditableList : UserControl, DynaUserControl
    {
        public DynaDepositLoadingZonesInnerEditableList()
        {
            InitializeComponent();
        }
    }
}
