/*
 * Builds the columns of PaperPerSupplierStockReportDynaGrid in code. The paper type and supplier
 * columns come first. Each height then gets a stock column and a Udc column, in ascending numeric
 * order, and the two total columns come last. Each cell template is a Grid with one TextBlock,
 * built with FrameworkElementFactory by one of three helpers that differ in binding, number format
 * and visibility rule. SetDynamicColumns only appends columns, so each call adds a full new set
 * next to the columns already in the grid.
 */
using ERP.Core.Properties;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace ERP.Core.UserControls.UtilityDynaReport.PaperPerSupplierStockReport
{
    /// <summary>
    /// Interaction logic for PaperPerSupplierStockReportList.xaml
    /// </summary>
    public partial class PaperPerSupplierStockReportList : UserControl
    {
        public PaperPerSupplierStockReportList()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Every string in heights must parse as an Int32. A value such as "12a" throws
        /// FormatException once the paper type and supplier columns are already added, but before
        /// any height column is. With n heights the method adds 2n + 4 columns, for example 10 for
        /// three heights, and a repeated height gets its pair of columns twice.
        /// </summary>
        public void SetDynamicColumns(List<string> heights)
        {
            // The paper type appears only on rows whose HolderFullName is null;
            // _getPaperTypeTemplate hides it on rows that carry a supplier.
            this.PaperPerSupplierStockReportDynaGrid.Columns.Add(new DataGridTemplateColumn()
            {
                Header = ERP.Core.Properties.Resources.Entities_PaperTypeCatalog_Properties_PaperType_Label,
                CellTemplate = this._getPaperTypeTemplate("PaperTypeFullName"),
                SortMemberPath = "PaperTypeFullName"

            });
            this.PaperPerSupplierStockReportDynaGrid.Columns.Add(new DataGridTemplateColumn()
            {
                Header = ERP.Core.Properties.Resources.Entities_Product_Properties_Supplier_Label,
                CellTemplate = this._getCellTemplate("HolderFullName"),
                SortMemberPath = "HolderFullName"
            });
            // Parsing gives the order "95", "120", "1000", where string order would give "1000",
            // "120", "95".
            foreach (var height in heights.OrderBy(x => Convert.ToInt32(x)))
            {
                // The indexer path "StockPerHeight[120]" sorts the rows by that dictionary's entry
                // for height 120.
                this.PaperPerSupplierStockReportDynaGrid.Columns.Add(new DataGridTemplateColumn()
                {
                    Header = height,
                    CellTemplate = this._getHeightCellTemplate(height, "StockPerHeight"),
                    SortMemberPath = "StockPerHeight[" + height + "]"
                });
                // Passing isInt selects the TryGetDictionaryIntValueConverter resource instead of
                // TryGetDictionaryValueConverter.
                this.PaperPerSupplierStockReportDynaGrid.Columns.Add(new DataGridTemplateColumn()
                {
                    Header = $"{height} ({ERP.Core.Properties.Resources.Entities_Default_Properties_Udc_Label})",
                    CellTemplate = this._getHeightCellTemplate(height + "", "UdcPerHeight", true),
                    SortMemberPath = "UdcPerHeight[" + height + "]"
                }) ;
            }
            // Uses isNumeric for right alignment and N0. Unlike the height cells, a zero total
            // still shows as 0.
            this.PaperPerSupplierStockReportDynaGrid.Columns.Add(new DataGridTemplateColumn()
            {
                Header = ERP.Core.Properties.Resources.Entities_ProductValues_Properties_Stock_Label,
                CellTemplate = this._getCellTemplate("TotalStockPerHeight", true),
                SortMemberPath = "TotalStockPerHeight"
            });
            this.PaperPerSupplierStockReportDynaGrid.Columns.Add(new DataGridTemplateColumn()
            {
                Header = $"{ERP.Core.Properties.Resources.Entities_ProductValues_Properties_Stock_Label} ({ERP.Core.Properties.Resources.Entities_Default_Properties_Udc_Label})",
                CellTemplate = this._getCellTemplate("TotalUdcPerHeight", true),
                SortMemberPath = "TotalUdcPerHeight"
            });
        }

        /// <summary>
        /// The MultiBinding passes the row's dictionaryName property and the height string to a
        /// converter looked up in the application resources, and formats the result with N0, so
        /// 12345.6 reads 12,346 under en-US formatting. FindResource throws when the key is absent,
        /// which happens while the columns are built.
        /// </summary>
        public DataTemplate _getHeightCellTemplate(string height, string dictionaryName, bool isInt = false)
        {
            var wrapPanelTemplate = new DataTemplate();
            var wrapPanelFactory = new FrameworkElementFactory(typeof(Grid));
            var textBlockFactory = new FrameworkElementFactory(typeof(TextBlock));
            var multiBinding = new MultiBinding()
            {
                StringFormat = "{0:N0}",
                Converter = isInt ? (Application.Current.FindResource("TryGetDictionaryIntValueConverter") as IMultiValueConverter) : (Application.Current.FindResource("TryGetDictionaryValueConverter") as IMultiValueConverter)
            };
            multiBinding.Bindings.Add(new Binding(dictionaryName));
            // Setting Source makes this binding yield the height string itself rather than a path
            // on the row, so every cell in the column passes the same key.
            multiBinding.Bindings.Add(new Binding
            {
                Source = height
            });
            textBlockFactory.SetBinding(TextBlock.TextProperty, multiBinding);
            textBlockFactory.SetValue(TextBlock.TextAlignmentProperty, TextAlignment.Right);
            textBlockFactory.SetValue(TextBlock.VerticalAlignmentProperty, VerticalAlignment.Center);
            textBlockFactory.SetValue(TextBlock.MarginProperty, new Thickness(2, 0, 2, 0));

            // The style is visible by default. Both DataTriggers reuse the same MultiBinding and
            // collapse the TextBlock when its value is null or 0, so those cells stay empty.
            var style = new Style(typeof(TextBlock));
            style.Setters.Add(new Setter(UIElement.VisibilityProperty, Visibility.Visible));
            DataTrigger trigger = new DataTrigger
            {
                Binding = multiBinding,
                Value = null
            };

            trigger.Setters.Add(new Setter(UIElement.VisibilityProperty, Visibility.Collapsed));
            style.Triggers.Add(trigger);
            DataTrigger triggerZero = new DataTrigger
            {
                Binding = multiBinding,
                Value = 0
            };
            triggerZero.Setters.Add(new Setter(UIElement.VisibilityProperty, Visibility.Collapsed));
            style.Triggers.Add(triggerZero);
            textBlockFactory.SetValue(TextBlock.StyleProperty, style);
            wrapPanelFactory.AppendChild(textBlockFactory);
            wrapPanelTemplate.VisualTree = wrapPanelFactory;
            return wrapPanelTemplate;
        }
        /// <summary>
        /// Visibility always depends on the row's HolderFullName, whatever binding is passed: the
        /// text is collapsed by default and shown only when HolderFullName is null, the reverse of
        /// the height template.
        /// </summary>
        public DataTemplate _getPaperTypeTemplate(string binding, bool isNumeric = false)
        {
            var wrapPanelTemplate = new DataTemplate();
            var wrapPanelFactory = new FrameworkElementFactory(typeof(Grid));
            var textBlockFactory = new FrameworkElementFactory(typeof(TextBlock));
            textBlockFactory.SetBinding(TextBlock.TextProperty, new Binding
            {
                Path = new PropertyPath(binding),
                StringFormat = isNumeric ? "{0:N0}" : ""
            });
            textBlockFactory.SetValue(TextBlock.TextAlignmentProperty, isNumeric ? TextAlignment.Right : TextAlignment.Left);
            textBlockFactory.SetValue(TextBlock.VerticalAlignmentProperty, VerticalAlignment.Center);
            // A local black Foreground overrides any foreground the TextBlock would inherit from
            // the row or cell.
            textBlockFactory.SetValue(TextBlock.ForegroundProperty, new BrushConverter().ConvertFromString("#000000"));
            textBlockFactory.SetValue(TextBlock.MarginProperty, new Thickness(2, 0, 2, 0));

            var style = new Style(typeof(TextBlock));
            style.Setters.Add(new Setter(UIElement.VisibilityProperty, Visibility.Collapsed));
            DataTrigger trigger = new DataTrigger
            {
                Binding = new Binding
                {
                    Path = new PropertyPath("HolderFullName")
                },
                Value = null
            };

            trigger.Setters.Add(new Setter(UIElement.VisibilityProperty, Visibility.Visible));

            style.Triggers.Add(trigger);
            textBlockFactory.SetValue(TextBlock.StyleProperty, style);

            wrapPanelFactory.AppendChild(textBlockFactory);
            wrapPanelTemplate.VisualTree = wrapPanelFactory;
            return wrapPanelTemplate;
        }
        /// <summary>
        /// There is no visibility rule, so zero shows as 0. isNumeric outranks isDate and gives N0
        /// with right alignment. isDate alone gives dd/MM/yyyy, where / becomes the culture's date
        /// separator. With neither flag set, the text is left-aligned with an empty StringFormat.
        /// </summary>
        public DataTemplate _getCellTemplate(string binding, bool isNumeric = false,  bool isDate = false)
        {
            var wrapPanelTemplate = new DataTemplate();
            var wrapPanelFactory = new FrameworkElementFactory(typeof(Grid));
            var textBlockFactory = new FrameworkElementFactory(typeof(TextBlock));
            textBlockFactory.SetBinding(TextBlock.TextProperty, new Binding
            {
                Path = new PropertyPath(binding),
                StringFormat = isNumeric ? "{0:N0}" : isDate ? "{0:dd/MM/yyyy}":""
            });
            textBlockFactory.SetValue(TextBlock.TextAlignmentProperty, isNumeric ? TextAlignment.Right : TextAlignment.Left);
            textBlockFactory.SetValue(TextBlock.VerticalAlignmentProperty, VerticalAlignment.Center);
            textBlockFactory.SetValue(TextBlock.ForegroundProperty, new BrushConverter().ConvertFromString("#000000"));
            textBlockFactory.SetValue(TextBlock.MarginProperty, new Thickness(2, 0, 2, 0));
            wrapPanelFactory.AppendChild(textBlockFactory);
            wrapPanelTemplate.VisualTree = wrapPanelFactory;
            return wrapPanelTemplate;
        }

    }
}
