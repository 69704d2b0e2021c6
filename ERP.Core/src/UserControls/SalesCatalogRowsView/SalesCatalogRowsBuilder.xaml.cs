/*
 * Builds one DataGrid column per estimate lot quantity at run time, each showing per-unit and
 * per-m² gross prices in the main or the alternative currency. The view model gets
 * _manageDataGridColumn as a callback and calls it to add or remove a lot's column. Each column's
 * cell template stacks two price grids. A style trigger shows only one of them, and each grid gets
 * its DataContext from a converter fed the lot quantity and the row's Estimates. Each grid's two
 * row definitions are added from its Loaded handler. The same file also holds the plain
 * DimensionsFilter control.
 */
using MaterialDesignThemes.Wpf.Converters;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ERP.Core.Converters;
using ERP.Core.ViewModels.SalesCatalogRowsView;
using ERP.Domain.Converters;

namespace ERP.Core.UserControls.SalesCatalogRowsView
{
    public partial class SalesCatalogRowsBuilder
    {
        public SalesCatalogRowsBuilder()
        {
            // The view model only keeps the delegate here. The delegate reads
            // EstimateBomsViewDynaGrid, which exists only after InitializeComponent, so it must
            // not be called before that.
            this.DataContext = new SalesCatalogRowsBuilderViewModel(_manageDataGridColumn);
            InitializeComponent();
        }


        /// <summary>
        /// Toggles a column keyed by its header text. The header is the quantity formatted with N0
        /// in the current culture, so 1500 becomes "1,500" under en-US. A first call with 1500 adds
        /// the column, and a second call removes it. Two lots with the same quantity share one
        /// column.
        /// </summary>
        private void _manageDataGridColumn(EstimateLotWrapper estimateLotWrapper)
        {
            string header = estimateLotWrapper.Quantity.ToString("N0",System.Globalization.CultureInfo.CurrentCulture);

            // Columns with no header are skipped before ToString is called. The match is exact
            // text, so a culture change between calls would stop an earlier column from being
            // found.
            var existingColumn = EstimateBomsViewDynaGrid.Columns.Where(x => x is not null && x.Header is not null).Where(x => x.Header.ToString() == header).FirstOrDefault();

            if (existingColumn is not null)
            {
                EstimateBomsViewDynaGrid.Columns.Remove(existingColumn);
                return;
            }
            DataGridTemplateColumn gridTemplateColumn = new DataGridTemplateColumn()
            {
                Header = header,
                CellTemplate = _getCellTemplate(estimateLotWrapper)
            };
            
            EstimateBomsViewDynaGrid.Columns.Add(gridTemplateColumn);

        }

        /// <summary>
        /// The outer grid has no rows or style. The main and alternative grids overlap in its
        /// single cell, and their styles make sure only one is visible at a time.
        /// </summary>
        public DataTemplate _getCellTemplate(EstimateLotWrapper estimateLotWrapper) {
            DataTemplate dt = new DataTemplate();

            var grid = new FrameworkElementFactory(typeof(Grid));

            var mainGrid = _getGrid(estimateLotWrapper, true);
            grid.AppendChild(mainGrid);
            var alternativeGrid = _getGrid(estimateLotWrapper, false);
            grid.AppendChild(alternativeGrid);

            dt.VisualTree = grid;
            return dt;
        }
        private FrameworkElementFactory _getGrid(EstimateLotWrapper estimateLotWrapper, bool isMainGrid)
        {
            var grid = new FrameworkElementFactory(typeof(Grid));

            grid.SetValue(NameProperty, isMainGrid ? "MainGrid" : "AlternativeGrid");

            var mainStyle = new Style
            {
                TargetType = typeof(Grid)
            };
            // By default the main grid is visible and the alternative grid is collapsed.
            mainStyle.Setters.Add(new Setter(UIElement.VisibilityProperty, isMainGrid ? Visibility.Visible : Visibility.Collapsed));

            // When both conditions hold, the two grids swap: main collapses and alternative shows.
            // The first condition is that the converted AlternativeCurrencyId gives true. The
            // second is that the grid's "ViewModel" resource reports ShowDefaultCurrency as false.
            var dataTrigger = new MultiDataTrigger();

            // This binding has no Source, so it resolves against the grid's own DataContext, which
            // is the converter result set below, not the row item.
            dataTrigger.Conditions.Add(
                new Condition(
                    new Binding("Params.AlternativeCurrencyId")
                    {
                        Converter = new NullToBoolConverter()
                    }, true));
            dataTrigger.Conditions.Add(
                new Condition(
                    new Binding("Data.ShowDefaultCurrency")
                    {
                        Source = EstimateBomsViewDynaGrid.Resources["ViewModel"]
                    }, false));

            dataTrigger.Setters.Add(new Setter(UIElement.VisibilityProperty, isMainGrid
                ? Visibility.Collapsed
                : Visibility.Visible));
            mainStyle.Triggers.Add(dataTrigger);

            grid.SetValue(StyleProperty, mainStyle);

            // The quantity is a fixed Source captured when the column is built, while "Estimates"
            // binds to the row item. The converter's result becomes the DataContext for every
            // price binding and both Params bindings in this grid.
            var multi = new MultiBinding() 
            { 
                Converter = new EstimateDetailDataContextConverter() 
            };
            multi.Bindings.Add(new Binding() 
            { 
                Source = estimateLotWrapper.Quantity 
            });
            multi.Bindings.Add(new Binding("Estimates"));

            grid.SetValue(DataContextProperty, multi);

           
            // An empty path passes the DataContext itself to the converter. The same binding
            // instance is set on both stack panels, so both price lines follow the same result.
            var visibilityConverter = new Binding("")
            {
                Converter = new NullableToVisibilityConverter()
            };

            // Row definitions are not visual children, so they are added when each price grid
            // loads.
            grid.AddHandler(FrameworkElement.LoadedEvent, new RoutedEventHandler(_addPriceRows));

            var stackPanel0 = new FrameworkElementFactory(typeof(StackPanel));
            stackPanel0.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Right);
            stackPanel0.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            stackPanel0.SetValue(VisibilityProperty, visibilityConverter);

            var textBlock00 = new FrameworkElementFactory(typeof(TextBlock));
            // N4 always shows four decimals, so 12.5 appears as "12.5000".
            textBlock00.SetBinding(TextBlock.TextProperty, new Binding(isMainGrid ? "GrossAmountEstimateDetail.PricePerUnit" : "GrossAmountEstimateDetail.AlternativePricePerUnit")
            {
                StringFormat = "N4"
            });
            textBlock00.SetValue(TextBlock.TextAlignmentProperty, TextAlignment.Right);

            stackPanel0.AppendChild(textBlock00);

            var textBlock01 = new FrameworkElementFactory(typeof(TextBlock));
            // The converter gets the TextBlock itself, the currency symbol and the resource key as
            // its parameter, and builds the label from them.
            var textBlock01Binding = new MultiBinding()
            {
                Converter = new ResourceKeyFormatterConverter(),
                ConverterParameter = "Entities.Estimates.Properties.ValuePerUnit.Label"
            };

            textBlock01Binding.Bindings.Add(new Binding() 
            { 
                RelativeSource = RelativeSource.Self 
            });
            textBlock01Binding.Bindings.Add(new Binding(isMainGrid ? "Params.MainCurrency.Symbol" : "Params.AlternativeCurrency.Symbol"));

            textBlock01.SetBinding(TextBlock.TextProperty, textBlock01Binding);
            textBlock01.SetValue(MarginProperty, new Thickness(5, 0, 5, 0));

            stackPanel0.AppendChild(textBlock01);
            // Row 0 and row 1 only take effect after _addPriceRows has created the row
            // definitions. Until then both panels sit in the grid's single row.
            stackPanel0.SetValue(Grid.RowProperty, 0);
            grid.AppendChild(stackPanel0);

            var stackPanel1 = new FrameworkElementFactory(typeof(StackPanel));
            stackPanel1.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Right);
            stackPanel1.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            stackPanel1.SetValue(VisibilityProperty, visibilityConverter); 

            var textBlock10 = new FrameworkElementFactory(typeof(TextBlock));

            textBlock10.SetBinding(TextBlock.TextProperty, new Binding(isMainGrid ? "GrossAmountEstimateDetail.PricePerM2Unit" : "GrossAmountEstimateDetail.AlternativePricePerM2Unit")
            {
                StringFormat = "N4"
            });
            textBlock10.SetValue(TextBlock.TextAlignmentProperty, TextAlignment.Right);

            stackPanel1.AppendChild(textBlock10);

            var textBlock11 = new FrameworkElementFactory(typeof(TextBlock));
            var textBlock11Binding = new MultiBinding()
            {
                Converter = new ResourceKeyFormatterConverter(),
                ConverterParameter = "Entities.Estimates.Properties.ValuePerM2.Label"
            };

            textBlock11Binding.Bindings.Add(new Binding()
            {
                RelativeSource = RelativeSource.Self
            });
            textBlock11Binding.Bindings.Add(new Binding(isMainGrid ? "Params.MainCurrency.Symbol" : "Params.AlternativeCurrency.Symbol"));

            textBlock11.SetBinding(TextBlock.TextProperty, textBlock11Binding);
            textBlock11.SetValue(MarginProperty, new Thickness(5, 0, 5, 0));

            stackPanel1.AppendChild(textBlock11);
            stackPanel1.SetValue(Grid.RowProperty, 1);
            grid.AppendChild(stackPanel1);

            return grid;
        }

        /// <summary>
        /// Runs on Loaded for every main and alternative grid. Loaded can fire more than once for
        /// the same grid, so the Count check stops rows from being added again. That keeps exactly
        /// the two Auto rows the panels expect.
        /// </summary>
        private void _addPriceRows(object sender, RoutedEventArgs e)
        {
            var priceGrid = sender as Grid;
            if (priceGrid == null || priceGrid.RowDefinitions.Count > 0)
                return;
            priceGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            priceGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        }
    }

    public partial class DimensionsFilter : DynaUserControl
    {
        public DimensionsFilter()
        {
            InitializeComponent();
        }
    }
}
