/*
 * Gives a checks grid the same find-select-scroll behaviour, but the control creates its own
 * AvailableDeliveriesChecksViewModel and passes _LookFor straight to it. For each matching
 * delivery it records the id on the nested AvailableDeliveriesViewModel, then awaits the stock
 * load and the production order rows stock load in that order. Nothing is removed from any list
 * here.
 */
using ERP.Core.ViewModels.TripPlannings;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.TripPlannings {
    /// <summary>
    /// Logica di interazione per AvailableDeliveriesChecks.xaml
    /// </summary>
    public partial class AvailableDeliveriesChecks : UserControl {
        public AvailableDeliveriesChecks() {
            // The parameterless constructor passes true for loadAvailableDeliveries; setting
            // DataContext before InitializeComponent lets XAML bindings find the view model as
            // they are created, while _LookFor, which reads the grid field, may only run after
            // InitializeComponent.
            this.DataContext = new AvailableDeliveriesChecksViewModel(this._LookFor, true);
            this.InitializeComponent();
        }

        public AvailableDeliveriesChecks(bool loadAvailableDeliveries) {
            this.DataContext = new AvailableDeliveriesChecksViewModel(this._LookFor, loadAvailableDeliveries);
            this.InitializeComponent();
        }

        private async Task _LookFor(Func<DeliveryItemWrapper, bool> expression) {
            var _result = this.AvailableDeliveriesCheckDynaGrid.SelectedIndex;

            var _availableDeliveriesCheck = (this.AvailableDeliveriesCheckDynaGrid.ItemsSource.Cast<DeliveryItemWrapper>()).Where(expression).ToList();
            var _item = _availableDeliveriesCheck.FirstOrDefault();
            if (_item != null) {
                this.AvailableDeliveriesCheckDynaGrid.SelectedItem = _item;
                this.AvailableDeliveriesCheckDynaGrid.UpdateLayout();
                this.AvailableDeliveriesCheckDynaGrid.ScrollIntoView(_item);
                this.AvailableDeliveriesCheckDynaGrid.UpdateLayout();
                this.AvailableDeliveriesCheckDynaGrid.ScrollIntoView(_item);

                // Here LastUpdatedDeliveryIdStock is set before the stock load rather than inside
                // the callback, so it names the item being loaded, and the callback passed to
                // LoadStocks is empty.
                foreach (var currentItem in _availableDeliveriesCheck) {
                    (this.DataContext as AvailableDeliveriesChecksViewModel).AvailableDeliveriesViewModel.LastUpdatedDeliveryIdStock = currentItem.DeliveryItem.Id;
                    await currentItem.LoadStocks((this.DataContext as AvailableDeliveriesChecksViewModel).AvailableDeliveriesViewModel.AvailableDeposits, () => { });
                    await currentItem.LoadProductionOrderRowsStocks();
                }
            }
        }
    }
}
