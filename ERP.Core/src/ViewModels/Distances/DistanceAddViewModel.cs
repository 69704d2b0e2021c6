/*
 * Adds a distance to a customer's list in memory. Saving puts the new entity into the source
 * list's father collection and raises a change for "ModelsList", with no database write here. The
 * view model also supplies the search lists used to pick a supplier and a customer destination.
 * The destination list is built on first read, starting from the destination the entity already
 * points to, and each read narrows it to the parent list's customer.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.Distances
{
  public class DistanceAddViewModel : BaseAddViewModel<DistanceModel, Distance>
  {
    private SuppliersSearchListViewModel _suppliersSearchListViewModel;
    private CustomersDestinationsSearchListViewModel _customersDestinationsSearchListViewModel;

    #region > Properties ->
    public SuppliersSearchListViewModel SuppliersSearchListViewModel
    {
      get
      {
        if (_suppliersSearchListViewModel == null)
        {
          _suppliersSearchListViewModel = new SuppliersSearchListViewModel();
        }

        return _suppliersSearchListViewModel;
      }
    }

    public CustomersDestinationsSearchListViewModel CustomersDestinationsSearchListViewModel
    {
      get
      {
        if (_customersDestinationsSearchListViewModel == null)
        {
          CustomerDestination customerDestination = null;

          // The lookup runs only when a destination is set, on its own short-lived context for the
          // selected connection. First throws if no customer destination has that DestinationId.
          if (!Model.Entity.DestinationId.IsNullOrZero())
          {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
              customerDestination =
                dbContext.CustomersDestinations
                  .Where(x => x.DestinationId == Model.Entity.DestinationId.Value)
                  .First();
            }
          }

          // Zero is passed when the entity has no destination yet.
          _customersDestinationsSearchListViewModel = new CustomersDestinationsSearchListViewModel(customerDestination?.Id ?? 0, Window);
        }

        // This runs on every read, outside the creation check, and the default filters are cleared
        // first so that repeated reads do not stack them. Example: with customer 7, the list shows
        // only the undeleted destinations of customer 7.
        if (SourceInnerEditableListViewModel is DistancesInnerEditableListViewModel)
        {
          var customerId = (SourceInnerEditableListViewModel as DistancesInnerEditableListViewModel).CustomerId;
          if (!((int?)customerId).IsNullOrZero())
          {
            _customersDestinationsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
            _customersDestinationsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(
              x => !x.IsDeleted
            );
            _customersDestinationsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(
              x => x.CustomerId == customerId
            );
          }
        }

        return _customersDestinationsSearchListViewModel;
      }
    }
    #endregion

    #region > Constructor ->
    public DistanceAddViewModel(
      BaseInnerEditableListViewModel<DistanceModel, Distance> innerEditableListViewModel,
      DistanceModel entityModel)
        : base(innerEditableListViewModel,
               entityModel)
    {
    }
    #endregion

    #region > Methods ->
    public override async Task<bool> SaveAsync()
    {
      // The entity is added only if it is not already in the collection, so saving twice leaves
      // one copy.
      if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
      {
        SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
      }

      SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");

      return true;
    }
    #endregion
  }
}
