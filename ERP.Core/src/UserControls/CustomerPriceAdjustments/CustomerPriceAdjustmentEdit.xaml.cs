/*
 * Edit form for a customer price adjustment. The parameterless constructor leaves the DataContext
 * inherited. The other binds the form to a CustomerPriceAdjustmentEditViewModel over the owning
 * inner list view model and the edited entity model.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.CustomerPriceAdjustments;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.CustomerPriceAdjustments
{
    public partial class CustomerPriceAdjustmentEdit : UserControl, DynaUserControl
    {
        public CustomerPriceAdjustmentEdit() =>
            InitializeComponent();

        public CustomerPriceAdjustmentEdit(BaseInnerEditableListViewModel<CustomerPriceAdjustmentModel, ERP.Database.CustomerPriceAdjustment> innerEditableListViewModel, CustomerPriceAdjustmentModel entityModel)
        {
            // Assigned before InitializeComponent so bindings attach to this view model
            // immediately.
            DataContext = new CustomerPriceAdjustmentEditViewModel(innerEditableListViewModel, entityModel);
            InitializeComponent();
        }
    }
}
