/*
 * Add view for hourly machine catalog costs. Its DataContext is an
 * HourlyMachineCatalogCostAddViewModel built from the inner editable list view model and a cost
 * model. The parameterless constructor leaves the DataContext inherited.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;
using ERP.Core.ViewModels.ToolsMachines;

namespace ERP.Core.UserControls.HourlyMachineCatalogCosts
{
    /// <summary>
    /// Logica di interazione per HourlyMachineCatalogCostAdd.xaml
    /// </summary>
    public partial class HourlyMachineCatalogCostAdd : UserControl, DynaUserControl
    {
        public HourlyMachineCatalogCostAdd()
        {
            InitializeComponent();
        }

        public HourlyMachineCatalogCostAdd(HourlyMachineCatalogCostsInnerEditableListViewModel innerEditableListViewModel, HourlyMachineCatalogCostModel model)
        {
            // The view model is created before InitializeComponent, so it is ready when the
            // bindings are built.
            DataContext = new HourlyMachineCatalogCostAddViewModel(innerEditableListViewModel, model);

            InitializeComponent();
        }
    }
}
