/*
 * The edit form for one area transport cost quantity row. It takes the row's model rather than an
 * id, and wraps it with the parent inner list view model in an edit view model.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.AreaTransportCostQuantities;
using System.Windows.Controls;

namespace ERP.Core.UserControls.AreaTransportCostQuantities
{
    /// <summary>
    /// Interaction logic for AreaTransportCostQuantityEdit.xaml
    /// </summary>
    public partial class AreaTransportCostQuantityEdit : UserControl, DynaUserControl
    {
        public AreaTransportCostQuantityEdit()
        {
            this.InitializeComponent();
        }

        public AreaTransportCostQuantityEdit(
            AreaTransportCostQuantitiesInnerEditableListViewModel editableListViewModel,
            AreaTransportCostQuantityModel model
            )
        {
            // Assigning it before InitializeComponent means the bindings already see the view
            // model when the XAML loads.
            this.DataContext = new AreaTransportCostQuantityEditViewModel(editableListViewModel, model);
            this.InitializeComponent();
        }
    }
}
