/*
 * A flatter version of the deposit-stock grid that gives each deposit three separate columns for
 * pieces, Udc and M³, each cell holding a single vertically centred text block. The grid calls
 * _beforeLoaded to build those columns, and _getCellTemplate picks which single value a column
 * shows from a type string. Because each cell holds only one block, no row definitions are needed.
 * When the DataContext becomes an AvailableDeliveriesViewModel, it receives _LookFor. That method
 * selects and scrolls to the first match and loads stocks for every match, removing zero-stock
 * items when SelectedTimespan is 0.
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
    /// Logica di interazione per AvailableDeliveriesLite.xaml
    /// </summary>
    public partial class AvailableDeliveriesLite : UserControl {
        public AvailableDeliveriesLite() {
            this.InitializeComponent();
            // BeforeLoaded is assigned after InitializeComponent, which is where the named grid
            // field gets its value.
            this.AvailableDeliveriesLiteDynaGrid.BeforeLoaded = this._beforeLoaded;
            this.DataContextChanged += this.OnDataContextChanged;
        }

        /// <summary>
        /// Any DataContext other than an AvailableDeliveriesViewModel is ignored, so LookFor is
        /// only wired on that view model type.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
            if (this.DataContext != null && this.DataContext is AvailableDeliveriesViewModel)
                (this.DataContext as AvailableDeliveriesViewModel).LookFor = this._LookFor;
        }

        /// <summary>
        /// For n deposits this adds 3n columns grouped by deposit; with deposits A and B the order
        /// is NA, UdcA, M3A, NB, UdcB, M3B.
        /// </summary>
        public void _beforeLoaded() {
            using (var databaseContext = new Database.ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
                var _deposits = databaseContext.Deposits.Where(DeliveryItemWrapper.DepositExpression).AsNoTracking().ToDictionary(x => x.Id, x => x);

                foreach (var item in _deposits) {
                    // The N, Udc and M3 prefixes give a deposit's three columns distinct names,
                    // while the header suffix tells them apart on screen.
                    var _columnStock = new Styles.Components.Grids.DynaGridTemplateColumn {
                        Name = "N" + item.Value.Code,
                        Header = item.Value.Description + " (N.)",
                        CellTemplate = this._getCellTemplate(item.Value, "Stock")
                    };
                    var _columnUdc = new Styles.Components.Grids.DynaGridTemplateColumn {
                        Name = "Udc" + item.Value.Code,
                        Header = item.Value.Description + " (Udc)",
                        CellTemplate = this._getCellTemplate(item.Value, "UdcNumber")
                    };
                    var _columnM3 = new Styles.Components.Grids.DynaGridTemplateColumn {
                        Name = "M3" + item.Value.Code,
                        Header = item.Value.Description + " (M³)",
                        CellTemplate = this._getCellTemplate(item.Value, "M3")
                    };
                    this.AvailableDeliveriesLiteDynaGrid.Columns.Add(_columnStock);
                    this.AvailableDeliveriesLiteDynaGrid.Columns.Add(_columnUdc);
                    this.AvailableDeliveriesLiteDynaGrid.Columns.Add(_columnM3);
                }
            }
        }

        /// <summary>
        /// type is compared by exact, case-sensitive equality against Stock, UdcNumber and M3; any
        /// other string yields a template with an empty grid.
        /// </summary>
        public DataTemplate _getCellTemplate(Database.Deposit deposit, string type) {
            DataTemplate _returnedValue = new DataTemplate();

            var _grid = new FrameworkElementFactory(typeof(Grid));
            // The grid stretches to the full cell height so the centred text block sits in the
            // middle of the row.
            _grid.SetValue(VerticalAlignmentProperty, VerticalAlignment.Stretch);

            if (type == "Stock") {
                var _stocks = new FrameworkElementFactory(typeof(TextBlock));
                // The indexer path takes the deposit code as its key, so code D1 binds to
                // Stocks[D1]; N0 renders 1234 as "1,234 N." with culture-dependent separators.
                _stocks.SetBinding(TextBlock.TextProperty, new Binding("Stocks[" + deposit.Code + "]") {
                    StringFormat = "{0:N0} N."
                });
                _stocks.SetValue(TextBlock.TextAlignmentProperty, TextAlignment.Right);
                _stocks.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);
                _grid.AppendChild(_stocks);
            }
            if (type == "UdcNumber") {
                var _udcStocks = new FrameworkElementFactory(typeof(TextBlock));
                _udcStocks.SetBinding(TextBlock.TextProperty, new Binding("UdcStocks[" + deposit.Code + "]") {
                    StringFormat = "{0:N0} Udc"
                });
                _udcStocks.SetValue(TextBlock.TextAlignmentProperty, TextAlignment.Right);
                _udcStocks.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);
                _grid.AppendChild(_udcStocks);
            }
            if (type == "M3") {
                var _m3Stocks = new FrameworkElementFactory(typeof(TextBlock));
                // N4 keeps four decimals, so 0.125 is shown as "0.1250 M³".
                _m3Stocks.SetBinding(TextBlock.TextProperty, new Binding("M3Stocks[" + deposit.Code + "]") {
                    StringFormat = "{0:N4} M³"
                });
                _m3Stocks.SetValue(TextBlock.TextAlignmentProperty, TextAlignment.Right);
                _m3Stocks.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);
                _grid.AppendChild(_m3Stocks);
            }

            _returnedValue.VisualTree = _grid;

            return _returnedValue;
        }

        /// <summary>
        /// ItemsSource must hold only DeliveryItemWrapper items, or Cast throws; if nothing
        /// matches, the selection and stocks stay as they were.
        /// </summary>
        private async Task _LookFor(Func<DeliveryItemWrapper, bool> expression) {
            var _result = this.AvailableDeliveriesLiteDynaGrid.SelectedIndex;

            var _availableDeliveriesCheck = (this.AvailableDeliveriesLiteDynaGrid.ItemsSource.Cast<DeliveryItemWrapper>()).Where(expression).ToList();
            var _item = _availableDeliveriesCheck.FirstOrDefault();
            if (_item != null) {
                this.AvailableDeliveriesLiteDynaGrid.SelectedItem = _item;
                // Layout update and ScrollIntoView are repeated, so the second scroll runs after
                // the layout the first one caused.
                this.AvailableDeliveriesLiteDynaGrid.UpdateLayout();
                this.AvailableDeliveriesLiteDynaGrid.ScrollIntoView(_item);
                this.AvailableDeliveriesLiteDynaGrid.UpdateLayout();
                this.AvailableDeliveriesLiteDynaGrid.ScrollIntoView(_item);

                // Each match is awaited in turn; removals below change AvailableDeliveries, not
                // this ToList copy, so the loop still visits every match.
                foreach (var currentItem in _availableDeliveriesCheck) {
                    await currentItem.LoadStocks(
                        (this.DataContext as AvailableDeliveriesViewModel).AvailableDeposits,
                        () => {
                            (this.DataContext as AvailableDeliveriesViewModel).LastUpdatedDeliveryIdStock = currentItem.DeliveryItem.Id;
                            // Zero-stock removal only applies when SelectedTimespan is 0;
                            // DefaultIfEmpty turns an empty Stocks into a sum of 0, so such an
                            // item is removed too.
                            if ((this.DataContext as AvailableDeliveriesViewModel).SelectedTimespan == 0) {
                                if (currentItem.Stocks.Select(x => x.Value).DefaultIfEmpty().Sum() == decimal.Zero) {
                                    (this.DataContext as AvailableDeliveriesViewModel).AvailableDeliveries.Remove(currentItem);
                                }
                            }
                        }
                    );
                }
            }
        }
    }
}
