/*
 * Bulk add view for hourly machine catalog costs with only a parameterless constructor. It sets no
 * DataContext, so its bindings rely on the data context inherited from its host.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.HourlyMachineCatalogCosts
{
    /// <summary>
    /// Logica di interazione per HourlyMachineCatalogCostsBulkAdd.xaml
    /// </summary>
    public partial class HourlyMachineCatalogCostsBulkAdd : UserControl, DynaUserControl
    {
        public HourlyMachineCatalogCostsBulkAdd()
        {
            InitializeComponent();
        }
    }
}
