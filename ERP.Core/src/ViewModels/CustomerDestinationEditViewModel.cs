using ERP.Core.Models;
using ERP.Database;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Edit form of one of a customer's destinations, inside the customer's destinations list:
    /// it works on the list's context, so the changes are saved with the customer.
    /// </summary>
    public class CustomerDestinationEditViewModel : BaseEditViewModel<CustomerDestinationModel, CustomerDestination>
    {
        public CustomerDestinationEditViewModel(BaseInnerEditableListViewModel<CustomerDestinationModel, CustomerDestination> innerEditableListViewModel, CustomerDestinationModel model, ErpDatabaseContainer dbContext) : base(innerEditableListViewModel, model, dbContext)
        {
        }

        public override async Task<bool> SaveAsync()
        {
            // A destination not yet in the customer's collection joins it; the list is told to
            // refresh its rows.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            }
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
            return true;
        }

        public override async Task CancelAsync()
        {
        }
    }
}
