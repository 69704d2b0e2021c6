/*
 * Shows stock alerts for production order rows in a grid that gains one column for each configured
 * deposit. The constructor wraps the items in a view model and hooks _beforeLoaded into the grid.
 * That method reads semicolon-separated deposit codes from app settings, loads each deposit, and
 * adds a template column whose cell shows the row's DepositStocks entry for that code.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.ProductionOrderRowsStockAlert;
using ERP.Database;
using ERP.Domain.Components;
using static ERP.Domain.DatabaseContextManager;

namespace ERP.Core.UserControls.CasesOrders.Sections.RowDetails.ProductionOrderRows
{
    /// <summary>
    /// Logica di interazione per StockAlert.xaml
    /// </summary>
    public partial class StockAlert : UserControl, DynaUserControl
    {
        public StockAlert(List<ProductionOrderRowsStockAlertItemViewModel> items)
        {
            DataContext = new ProductionOrderRowsStockAlertViewModel(items);
            InitializeComponent();
            // This has to come after InitializeComponent, because the StockAlertDynaGrid field is
            // only assigned once the XAML has loaded.
            this.StockAlertDynaGrid.BeforeLoaded = _beforeLoaded;
        }

        public void _beforeLoaded()
        {
            var stockAlertDeposits = AppSettings.GetValue<string>("DepositInformations.OrderStockAlertDeposits");
            // An empty setting adds no columns and opens no database context.
            if (stockAlertDeposits != "")
            {
                using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    // For example, "A;B" adds a column for A and then one for B, in setting order.
                    var allStockDeposit = stockAlertDeposits.Split(';');
                    foreach (var depositCode in allStockDeposit)
                    {
                        // First throws if no deposit that is not deleted has this code, so every
                        // configured code must exist. AsNoTracking fits because the entity is only
                        // read.
                        var deposit = dbContext.Deposits.Where(x => x.Code == depositCode && x.IsDeleted == false).AsNoTracking().First();

                        // The column's Name is the deposit code and its header is the deposit
                        // description.
                        StockAlertDynaGrid.Columns.Add(new DynaGridTemplateColumn()
                        {
                            Name = deposit.Code,
                            Header = deposit.Description,
                            CellTemplate = _getCellTemplate(deposit)
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Builds the cell template in code, because the binding path depends on the deposit and
        /// can't be fixed in XAML.
        /// </summary>
        public DataTemplate _getCellTemplate(Deposit deposit)
        {
            var dt = new DataTemplate();

            var gridFactory = new FrameworkElementFactory(typeof(Grid));

            var stockValue = new FrameworkElementFactory(typeof(TextBlock));
            // The path indexes DepositStocks by code, so code A binds DepositStocks[A]; N0 shows
            // group separators and no decimals.
            stockValue.SetBinding(TextBlock.TextProperty, new Binding("DepositStocks[" + deposit.Code + "]") { StringFormat = "{0:N0}" });
            stockValue.SetValue(TextBlock.TextAlignmentProperty, TextAlignment.Right);
            stockValue.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);
            stockValue.SetValue(TextBlock.ForegroundProperty, new BrushConverter().ConvertFromString("#000000"));
            stockValue.SetValue(MarginProperty, new Thickness(2, 0, 2, 0));            

            gridFactory.AppendChild(stockValue);

            dt.VisualTree = gridFactory;

            return dt;
        }
    }
}
