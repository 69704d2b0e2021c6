/*
 * The add form for one area transport cost quantity row. The parameterless constructor only loads
 * the XAML; the other wraps the parent inner list view model and the new row model in an add view
 * model.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.AreaTransportCostQuantities;
using System.Windows.Controls;

namespace ERP.Core.UserControls.AreaTransportCostQuantities
{
    /// <summary>
    /// Interaction logic for AreaTransportCostQuantityAdd.xaml
    /// </summary>
    public partial class AreaTransportCostQuantityAdd : UserControl, DynaUserControl
    {
        public AreaTransportCostQuantityAdd()
        {
            this.InitializeComponent();
        }

        public AreaTransportCostQuantityAdd(
            AreaTransportCostQuantitiesInnerEditableListViewModel editableListViewModel,
            AreaTransportCostQuantityModel model
            )
        {
            // Assigning it before InitializeComponent means the bindings already see the view
            // model when the XAML loads.
            this.DataContext = new AreaTransportCostQuantityAddViewModel(editableListViewModel, model);
            this.InitializeComponent();
        }
    }
}
