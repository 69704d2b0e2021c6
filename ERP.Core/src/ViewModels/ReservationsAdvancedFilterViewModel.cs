/*
 * Advanced reservation filter with no filter fields of its own. It refreshes every binding when
 * the culture changes.
 */
namespace ERP.Core.ViewModels {
  using ERP.Database;
  using ERP.Core.Models;
  using System.ComponentModel;

  public class ReservationsAdvancedFilterViewModel : BaseAdvancedFilterViewModel<ReservationModel, Reservation> {


    protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args) {

      // An empty property name tells WPF bindings that all properties changed, so every localized
      // text is read again.
      NotifyPropertyChanged(string.Empty);
    }

    private bool CanShowDialog(object param) {
      return true;
    }

    private void ShowDialog(object param) {
    }
  }
}
