/*
 * Deletes a reservation while returning its requirements to the requested status, then reloads the
 * affected production order rows from the database. BeforeDelete collects the production order
 * rows linked to the reservation's rows. Delete resets the matching requirements and saves them
 * before the base deletion runs. AfterDelete refreshes each collected row's reservation rows and
 * requirements so their cached collections match the stored data.
 */
namespace ERP.Core.ViewModels {

  using ERP.Core.Interfaces.ViewModels.Lists;
  using ERP.Core.Models;
  using ERP.Database;
  using ERP.Domain.Components;
  using System.Collections.Generic;
  using System.Data.Entity.Infrastructure;
  using System.Linq;

  public class ReservationDeleteViewModel : BaseDeleteViewModel<ReservationModel, Reservation> {

    private List<ProductionOrderRow> _relatedProductionOrderRows;

    public ReservationDeleteViewModel(IEditableListViewModel<ReservationModel, Reservation> editableListViewModel, ReservationModel model) : base(editableListViewModel, model) { }

    public override bool BeforeDelete() {
      // Collected before deletion runs, so AfterDelete still has the production order rows whose
      // collections it must refresh.
      _relatedProductionOrderRows = (from x in Model.Entity.ReservationRows
                                     select x.ProductionOrderRow).ToList();
      return base.BeforeDelete();
    }


    public override void Delete() {
      foreach (ReservationRow row in Model.Entity.ReservationRows) {
        // A requirement matches when it is not deleted and has the same production order row and
        // product as the reservation row being removed.
        var query = from x in App.DatabaseContext.Requirements
                    where x.ProductionOrderRowId == row.ProductionOrderRowId && x.IsDeleted == false && x.ProductId == row.ProductId
                    select x;
        foreach (var know in query) {
          // The status id is read from settings for each matching requirement, and clearing the
          // granting user makes the requirement ungranted again.
          know.StatusId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RequestMade");
          know.GrantingUserId = null;
        }
      }

      // Requirement changes are saved before base.Delete runs, and the list is filtered only after
      // both steps.
      App.DatabaseContext.SaveChanges();
      base.Delete();
      SourceEditableListViewModel.Filter();
    }

    public override void AfterDelete() {
      // StoreWins overwrites any cached values in both collections with what the database now
      // holds.
      foreach (ProductionOrderRow row in _relatedProductionOrderRows) {
        ((IObjectContextAdapter)App.DatabaseContext).ObjectContext.Refresh(System.Data.Entity.Core.Objects.RefreshMode.StoreWins, row.ReservationRows);
        ((IObjectContextAdapter)App.DatabaseContext).ObjectContext.Refresh(System.Data.Entity.Core.Objects.RefreshMode.StoreWins, row.Requirements);
      }
      base.AfterDelete();
    }

  }
}
