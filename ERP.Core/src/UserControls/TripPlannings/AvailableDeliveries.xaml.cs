/*
 * Shows deliveries in a grid that gets one extra column per deposit matching
 * DeliveryItemWrapper.DepositExpression, each cell stacking the piece count, Udc count and M³
 * volume for that deposit. The grid calls _beforeLoaded to build those columns, and each cell's
 * three text blocks bind through an indexer keyed by the deposit code. When the DataContext
 * becomes an AvailableDeliveriesViewModel, the control gives it _LookFor. That lets the view model
 * have the control select the first matching delivery, scroll to it, and load stocks for every
 * match.
 */
using ERP.Core.ViewModels.TripPlannings;
using System;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ERP.Core.UserControls.TripPlannings {
    /// <summary>
    /// Logica di interazione per AvailableDeliveries.xaml
    /// </summary>
    public partial class AvailableDeliveries : UserControl {
        /// <summary>
        /// BeforeLoaded is wired after InitializeComponent because the named grid field is only
        /// assigned there.
        /// </summary>
        public AvailableDeliveries() {
            this.InitializeComponent();
            this.AvailableDeliveriesDynaGrid.BeforeLoaded = this._beforeLoaded;
            this.DataContextChanged += this.OnDataContextChanged;
        }

        /// <summary>
        /// Only an AvailableDeliveriesViewModel receives the LookFor delegate; any other
        /// DataContext is left untouched, and each later switch to a new view model instance wires
        /// it again.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
            if (this.DataContext != null && this.DataContext is AvailableDeliveriesViewModel)
                (this.DataContext as AvailableDeliveriesViewModel).LookFor = this._LookFor;
        }

        public void _beforeLoaded() {
            // A fresh context is opened on the currently selected connection string and disposed
            // once the columns are built; AsNoTracking fits because the deposits are only read for
            // names and codes.
            using (var databaseContext = new Database.ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
                // ToDictionary throws if two deposits share an Id.
                var _deposits = databaseContext.Deposits.Where(DeliveryItemWrapper.DepositExpression).AsNoTracking().ToDictionary(x => x.Id, x => x);

                foreach (var item in _deposits) {
                    // The column Name is the deposit code and the Header its description; the cell
                    // template binds to data keyed by that same code.
                    var _column = new Styles.Components.Grids.DynaGridTemplateColumn {
                        Name = item.Value.Code,
                        Header = item.Value.Description,
                        CellTemplate = this._getCellTemplate(item.Value)
                    };
                    this.AvailableDeliveriesDynaGrid.Columns.Add(_column);
                }
            }
        }

        /// <summary>
        /// Builds one template per deposit; the binding paths use WPF indexer syntax, so for a
        /// deposit coded D1 the three paths are Stocks[D1], UdcStocks[D1] and M3Stocks[D1].
        /// </summary>
        public DataTemplate _getCellTemplate(Database.Deposit deposit) {
            DataTemplate _returnedValue = new DataTemplate();

            var _grid = new FrameworkElementFactory(typeof(Grid));
            // Row definitions are not visual children, so they are added when each cell grid loads.
            _grid.AddHandler(FrameworkElement.LoadedEvent, new RoutedEventHandler(this._addCellRows));

            var _stocks = new FrameworkElementFactory(typeof(TextBlock));
            // N0 shows whole numbers, so 1234 becomes "1,234 N." with culture-dependent
            // separators.
            _stocks.SetBinding(TextBlock.TextProperty, new Binding("Stocks[" + deposit.Code + "]") {
                StringFormat = "{0:N0} N."
            });
            _stocks.SetValue(TextBlock.TextAlignmentProperty, TextAlignment.Right);
            // The Grid.Row values 0, 1 and 2 only separate the blocks once _addCellRows has added
            // three rows; until then all three share the grid's single default row and overlap.
            _stocks.SetValue(Grid.RowProperty, 0);

            var _udcStocks = new FrameworkElementFactory(typeof(TextBlock));
            _udcStocks.SetBinding(TextBlock.TextProperty, new Binding("UdcStocks[" + deposit.Code + "]") {
                StringFormat = "{0:N0} Udc"
            });
            _udcStocks.SetValue(TextBlock.TextAlignmentProperty, TextAlignment.Right);
            _udcStocks.SetValue(Grid.RowProperty, 1);

            var _m3Stocks = new FrameworkElementFactory(typeof(TextBlock));
            // N4 keeps four decimals, so 2.5 shows as "2.5000 M³".
            _m3Stocks.SetBinding(TextBlock.TextProperty, new Binding("M3Stocks[" + deposit.Code + "]") {
                StringFormat = "{0:N4} M³"
            });
            _m3Stocks.SetValue(TextBlock.TextAlignmentProperty, TextAlignment.Right);
            _m3Stocks.SetValue(Grid.RowProperty, 2);

            _grid.AppendChild(_stocks);
            _grid.AppendChild(_udcStocks);
            _grid.AppendChild(_m3Stocks);

            _returnedValue.VisualTree = _grid;

            return _returnedValue;
        }

        /// <summary>
        /// Loaded can fire more than once for the same element, so a grid that already has rows is
        /// skipped instead of getting another three; the count of three matches the three text
        /// blocks in rows 0 to 2.
        /// </summary>
        private void _addCellRows(object sender, RoutedEventArgs e) {
            var _cellGrid = sender as Grid;
            if (_cellGrid == null || _cellGrid.RowDefinitions.Count > 0)
                return;
            for (int i = 0; i < 3; i++)
                _cellGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        }

        /// <summary>
        /// ItemsSource must be set and hold only DeliveryItemWrapper items, otherwise Cast throws;
        /// with no match nothing is selected and no stocks are loaded.
        /// </summary>
        private async Task _LookFor(Func<DeliveryItemWrapper, bool> expression) {
            var _result = this.AvailableDeliveriesDynaGrid.SelectedIndex;

            var _availableDeliveriesCheck = (this.AvailableDeliveriesDynaGrid.ItemsSource.Cast<DeliveryItemWrapper>()).Where(expression).ToList();
            var _item = _availableDeliveriesCheck.FirstOrDefault();
            if (_item != null) {
                this.AvailableDeliveriesDynaGrid.SelectedItem = _item;
                // Layout update and ScrollIntoView run twice in a row, so the second scroll
                // happens after the first one's layout pass.
                this.AvailableDeliveriesDynaGrid.UpdateLayout();
                this.AvailableDeliveriesDynaGrid.ScrollIntoView(_item);
                this.AvailableDeliveriesDynaGrid.UpdateLayout();
                this.AvailableDeliveriesDynaGrid.ScrollIntoView(_item);

                // Stocks are loaded for every match, one at a time, not only for the selected
                // item; the loop walks the ToList copy, so removing items from AvailableDeliveries
                // does not disturb it.
                foreach (var currentItem in _availableDeliveriesCheck) {
                    // The DataContext is read again inside the callback, so it acts on whatever
                    // view model is current when LoadStocks invokes it.
                    await currentItem.LoadStocks((this.DataContext as AvailableDeliveriesViewModel).AvailableDeposits, () => {
                        (this.DataContext as AvailableDeliveriesViewModel).LastUpdatedDeliveryIdStock = currentItem.DeliveryItem.Id;
                        if ((this.DataContext as AvailableDeliveriesViewModel).SelectedTimespan == 0) {
                            // DefaultIfEmpty makes an empty Stocks sum to zero, so with
                            // SelectedTimespan 0 an item with no stock entries is removed, just
                            // like one whose entries are {A: 0, B: 0}; an item with {A: 5} stays.
                            if (currentItem.Stocks.Select(x => x.Value).DefaultIfEmpty().Sum() == decimal.Zero) {
                                (this.DataContext as AvailableDeliveriesViewModel).AvailableDeliveries.Remove(currentItem);
                            }
                        }
                    });
                }
            }
        }
    }
}
