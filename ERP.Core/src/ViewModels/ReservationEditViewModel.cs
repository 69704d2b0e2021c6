/*
 * Edits one reservation that is loaded by id, together with its rows and their products, product
 * groups and measure units, and provides lookup lists for carriers, deposits, payment methods,
 * carriage types, transport types and currencies. Saving hands the work to the model's Save on
 * this view model's DbContext. A non-null result counts as success: the source list is refreshed
 * and a message is queued through the window's dispatcher. Deletion is allowed only while no
 * reservation row is closed, and each validation tick re-raises the delete command's check. Cancel
 * reloads the reservation from the database.
 */
namespace ERP.Core.ViewModels {
  using ERP.Core.Interfaces.ViewModels;
  using ERP.Core.Interfaces.ViewModels.Lists;
  using ERP.Core.Models;
  using ERP.Database;
  using System.Collections.Generic;
  using System.Data.Entity;
  using System.Linq;
  using System.Threading.Tasks;
  using System.Windows;

  public class ReservationEditViewModel : BaseEditViewModel<ReservationModel, Reservation> {

    /// <summary>
    /// Backing field for the lazily built rows list. It stays null until the property is first
    /// read.
    /// </summary>
    private ReservationRowsInnerEditableListViewModel _reservationRowsInnerEditableListViewModel = null;

    public IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> StateComboBoxViewModel { get; set; }
    public List<TransactionType> TransactionTypesList { get; set; }
    public TransactionTypeModel TransactionType { get; set; }

    public DynaDepositsEditableListViewModel DepositsEditableListViewModel { get; set; }

    public PaymentMethodsEditableListViewModel PaymentMethodsEditableListViewModel { get; set; }
    public CarriageTypesEditableListViewModel CarriageTypesEditableListViewModel { get; set; }
    public TransportTypesEditableListViewModel TransportTypesEditableListViewModel { get; set; }
    public CurrenciesEditableListViewModel CurrenciesEditableListViewModel { get; set; }
    public CarriersEditableListViewModel CarriersEditableListViewModel { get; set; }
    public ReservationRowsInnerEditableListViewModel ReservationRowsInnerEditableListViewModel {
      get {
        if (_reservationRowsInnerEditableListViewModel == null) {
          // Built on first read from the loaded entity's row collection, so Model must already be
          // set. It shares this view model's DbContext, so row edits are tracked by the same
          // context that Save receives.
          _reservationRowsInnerEditableListViewModel = new ReservationRowsInnerEditableListViewModel(Model.Entity.ReservationRows, DbContext);
        }
        return _reservationRowsInnerEditableListViewModel;
      }
    }

    public ReservationEditViewModel(IEditableListViewModel<ReservationModel, Reservation> editableListViewModel, int reservationId) : base(editableListViewModel, reservationId) {

      // The include paths bring the rows, their products, product groups and both measure units
      // along with the reservation.
      Model = new ReservationModel(reservationId, DbContext, new List<string> { "ReservationRows", "ReservationRows.Product", "ReservationRows.Product.ProductGroup", "ReservationRows.MainMeasureUnit", "ReservationRows.AlternativeMeasureUnit" });

      InitializeViewModel();
      CarriersEditableListViewModel = new CarriersEditableListViewModel(false);
      DepositsEditableListViewModel = new DynaDepositsEditableListViewModel(false);
      PaymentMethodsEditableListViewModel = new PaymentMethodsEditableListViewModel(false);
      CarriageTypesEditableListViewModel = new CarriageTypesEditableListViewModel(false);
      TransportTypesEditableListViewModel = new TransportTypesEditableListViewModel(false);
      CurrenciesEditableListViewModel = new CurrenciesEditableListViewModel(false);
    }


    #region Commands
    #region SaveCommand

    public override async Task<bool> SaveAsync() {

      // Save returns null when it fails, and that null selects the error branch below.
      Reservation createdOrUpdatedReservation = Model.Save(DbContext);

      if (createdOrUpdatedReservation != null) {

        // The source list can be null when no list was passed in, so refiltering is skipped in
        // that case.
        if (SourceEditableListViewModel != null) {
          SourceEditableListViewModel.Filter();
        }

        // Messages are queued through the window's dispatcher because SaveAsync may continue off
        // the UI thread.
        Window.Dispatcher.Invoke(() => {
          Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
        });
        return true;
      }
      Window.Dispatcher.Invoke(() => {
        Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar"));
      });
      return false;
    }
    #endregion
    #region DeleteCommand

    public override bool CanDelete() {
      bool canDelete = true;

      // All returns true for an empty row set, so a reservation without rows can be deleted. With
      // three rows where one is closed, All is false and canDelete becomes false.
      if (Model.Entity.ReservationRows.All(x => !x.IsClosed) == false) {
        canDelete = false;
      }
      return canDelete;
    }
    #endregion
    #region CancelCommand

    public override async Task CancelAsync() {
      // ReloadAsync replaces the reservation's own property values with the stored ones, which
      // discards unsaved edits to those values.
      await DbContext.Entry(Model.Entity).ReloadAsync();
    }
    #endregion

    #region CommandsPrivateMethods

    public override Task OnValidationTickElapsed() {
      // CanDelete depends on row IsClosed values that can change without any command notice, so
      // the check is re-raised on every tick.
      DeleteCommand.RaiseCanExecuteChanged();

      return base.OnValidationTickElapsed();
    }
    #endregion
    #endregion
  }
}
