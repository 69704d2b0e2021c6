/*
 * Edit view for hourly machine catalog costs. Its DataContext is an
 * HourlyMachineCatalogCostEditViewModel built from the inner editable list view model and a cost
 * model. The parameterless constructor leaves the DataContext inherited.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;
using ERP.Core.ViewModels.ToolsMachines;

namespace ERP.Core.UserControls.HourlyMachineCatalogCosts
{
    /// <summary>
    /// Logica di interazione per HourlyMachineCatalogCostEdit.xaml
    /// </summary>
    public partial class HourlyMachineCatalogCostEdit : UserControl, DynaUserControl
    {
        public HourlyMachineCatalogCostEdit()
        {
            InitializeComponent();
        }

        public HourlyMachineCatalogCostEdit(HourlyMachineCatalogCostsInnerEditableListViewModel innerEditableListViewModel, HourlyMachineCatalogCostModel model)
        {
            // As with the flute cost edit view, the whole model is passed instead of an id.
            DataContext = new HourlyMachineCatalogCostEditViewModel(innerEditableListViewModel, model);

            InitializeComponent();
        }
    }
}
