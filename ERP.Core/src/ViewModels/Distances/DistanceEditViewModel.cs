/*
 * Edits a distance in a customer's list in memory, using the same supplier and customer
 * destination search lists as adding one. Saving adds the entity to the source list's father
 * collection if it is missing and raises a change for "ModelsList". Deleting takes the entity out
 * of that collection and, when the list's shared context tracks it, out of the context's Distances
 * set, so saving the context deletes the row.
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
  public class DistanceEditViewModel : BaseEditViewModel<DistanceModel, Distance>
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

          // A destination Id with no matching customer destination makes First throw; with no Id,
          // the list starts with nothing chosen and zero is passed.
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

          _customersDestinationsSearchListViewModel = new CustomersDestinationsSearchListViewModel(customerDestination?.Id ?? 0, Window);
        }

        if (SourceInnerEditableListViewModel is DistancesInnerEditableListViewModel)
        {
          var customerId = (SourceInnerEditableListViewModel as DistancesInnerEditableListViewModel).CustomerId;
          // A customer Id of zero keeps the list's own default filters; any other Id replaces them
          // with that customer's undeleted destinations on every read.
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
    public DistanceEditViewModel(
      BaseInnerEditableListViewModel<DistanceModel, Distance> innerEditableListViewModel,
      DistanceModel model)
        : base(innerEditableListViewModel,
               model)
    {
    }
    #endregion

    #region > Methods ->
    public override void Delete()
    {
      // The entity leaves the collection first; for a stored row to be deleted, it must also be
      // removed from the set.
      SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);

      // A detached entity is not tracked by the context, so leaving the collection is enough for
      // it.
      if (SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).State
          != EntityState.Detached)
      {
        SourceInnerEditableListViewModel.DbContext.Distances.Remove(Model.Entity);
      }

      SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
    }

    public override async Task<bool> SaveAsync()
    {
      // This adds entities that were not yet in the collection; for one that already is, saving
      // only refreshes the list.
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
