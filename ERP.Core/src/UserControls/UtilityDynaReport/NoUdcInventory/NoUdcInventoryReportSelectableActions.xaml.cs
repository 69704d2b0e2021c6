/*
 * Only loads the XAML and sets no DataContext, so its bindings use the DataContext inherited from
 * the element that hosts it.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.UtilityDynaReport.NoUdcInventory
{
    /// <summary>
    /// Lógica de interacción para NoUdcInventoryReportSelectableActions.xaml
    /// </summary>
    public partial class NoUdcInventoryReportSelectableActions : UserControl
    {
        public NoUdcInventoryReportSelectableActions()
        {
            InitializeComponent();
        }
    }
}
