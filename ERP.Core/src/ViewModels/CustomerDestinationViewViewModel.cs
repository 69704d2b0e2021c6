/*
 * Shows one customer destination through its owning editable list, adds a pallet services combo
 * box and clears the base canDuplicate flag.
 */
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class CustomerDestinationViewViewModel : BaseViewViewModel<CustomerDestinationModel, CustomerDestination>
    {
        public IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> PalletServicesComboBoxViewModel { get; set; }

        public CustomerDestinationViewViewModel(IEditableListViewModel<CustomerDestinationModel, CustomerDestination> editableListViewModel, CustomerDestinationModel model) 
            : base(editableListViewModel, model)
        {
            // This view model builds its own combo box list instead of reusing the one held by the
            // list view model.
            PalletServicesComboBoxViewModel = new ComboBoxItemsListViewModel("PalletServices", "Name");
            this.canDuplicate = false;
        }
    }
}
