/*
 * Add form for a customer price adjustment. The parameterless constructor leaves the DataContext
 * inherited from the host. The other binds the form to a CustomerPriceAdjustmentAddViewModel over
 * the owning inner list view model and the new entity model.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.CustomerPriceAdjustments;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.CustomerPriceAdjustments
{
    public partial class CustomerPriceAdjustmentAdd : UserControl, DynaUserControl
    {
        public CustomerPriceAdjustmentAdd() =>
            InitializeComponent();

        public CustomerPriceAdjustmentAdd(BaseInnerEditableListViewModel<CustomerPriceAdjustmentModel, ERP.Database.CustomerPriceAdjustment> innerEditableListViewModel, CustomerPriceAdjustmentModel entityModel)
        {
            // Assigned before InitializeComponent so XAML bindings see the view model as elements
            // are created.
            DataContext = new CustomerPriceAdjustmentAddViewModel(innerEditableListViewModel, entityModel);
            InitializeComponent();
        }
    }
}
