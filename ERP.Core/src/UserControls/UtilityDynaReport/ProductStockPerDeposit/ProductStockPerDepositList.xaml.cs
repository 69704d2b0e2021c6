/*
 * Builds the columns of a stock-per-deposit report grid at runtime, appending them in a fixed
 * order: product columns, an optional block of product details, measure unit, order, pending
 * ordered quantity, one column per deposit, one per deposit type, and a final stock total. Every
 * column is added to ProductStockPerDepositDynaGrid and is never removed. Each cell comes from one
 * of two template builders. _getCellTemplate binds a single property path, either through the
 * row's Result object or to the row item itself. _getDepositCellTemplate looks up one key in a
 * per-row dictionary through a converter taken from application resources.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using ERP.Database;
using ERP.Domain;
using ProductStockPerDepositQueryResult = ERP.Database.GetAdvancedStockPerDepositResult;

namespace ERP.Core.UserControls.UtilityDynaReport.ProductStockPerDeposit
{
    public partial class ProductStockPerDepositList
    {
        /// <summary>
        /// InitializeComponent loads the markup that creates ProductStockPerDepositDynaGrid, so
        /// SetDynamicColumns can only be used on a constructed instance.
        /// </summary>
        public ProductStockPerDepositList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Column order on screen is the order of the Add calls below, and the flags only skip
        /// blocks. Example: groupByProduct true, both show flags false, two deposit descriptions
        /// and one type name gives 4 product columns + measure unit + 2 deposit + 1 type + stock =
        /// 9 columns. Setting showProductInformations true inserts 17 more columns after
        /// Description.
        /// </summary>
        public void SetDynamicColumns(
            bool groupByProduct,
            bool showPurchaseOrderRowsUnevadedQuantity,
            bool showProductInformations,
            List<string> depositDescriptions,
            List<string> depositTypeNames
        )
        {
            // Prefix for paths that reach into the query result held by each row item, so
            // "Result.ProductCode" reads ProductCode of that object. If the row item's property
            // had another name, these bindings would resolve to nothing and their cells would stay
            // blank.
            const string productStockPerDepositQueryName = "Result";

            // Every column sets SortMemberPath to the same path as its cell binding, so a header
            // click sorts by the value the cell shows.
            ProductStockPerDepositDynaGrid.Columns.Add(
                new DataGridTemplateColumn
                {
                    Header = $"{ERP.Core.Properties.Resources.Entities_Product_Properties_ProductGroup_Label}",
                    CellTemplate = _getCellTemplate(
                        $"{productStockPerDepositQueryName}.{nameof(ProductStockPerDepositQueryResult.ProductGroupDescription)}"
                    ),
                    SortMemberPath =
                        $"{productStockPerDepositQueryName}.{nameof(ProductStockPerDepositQueryResult.ProductGroupDescription)}"
                }
            );

            ProductStockPerDepositDynaGrid.Columns.Add(
                new DataGridTemplateColumn
                {
                    Header = $"{ERP.Core.Properties.Resources.Entities_Product_Properties_ProductCategory_Label}",
                    CellTemplate = _getCellTemplate(
                        $"{productStockPerDepositQueryName}.{nameof(ProductStockPerDepositQueryResult.ProductCategoryDescription)}"
                    ),
                    SortMemberPath =
                        $"{productStockPerDepositQueryName}.{nameof(ProductStockPerDepositQueryResult.ProductCategoryDescription)}"
                }
            );

            ProductStockPerDepositDynaGrid.Columns.Add(
                new DataGridTemplateColumn
                {
                    Header =
                        $"{ERP.Core.Properties.Resources.ComboBoxes_AlarmStocksReportFilter_Product_Box}",
                    CellTemplate = _getCellTemplate(
                        $"{productStockPerDepositQueryName}.{nameof(ProductStockPerDepositQueryResult.ProductCode)}"
                    ),
                    SortMemberPath =
                        $"{productStockPerDepositQueryName}.{nameof(ProductStockPerDepositQueryResult.ProductCode)}"
                }
            );

            ProductStockPerDepositDynaGrid.Columns.Add(
                new DataGridTemplateColumn
                {
                    Header = $"{ERP.Core.Properties.Resources.Entities_Default_Properties_Description_Label}",
                    CellTemplate = _getCellTemplate(
                        $"{productStockPerDepositQueryName}.{nameof(ProductStockPerDepositQueryResult.ProductDescription)}"
                    ),
                    SortMemberPath =
                        $"{productStockPerDepositQueryName}.{nameof(ProductStockPerDepositQueryResult.ProductDescription)}"
                }
            );

            // Optional product detail block: 17 columns from external code through status, placed
            // between Description and the measure unit column.
            if (showProductInformations)
            {
                ProductStockPerDepositDynaGrid.Columns.Add(
                    new DataGridTemplateColumn
                    {
                        Header =
                            $"{ERP.Core.Properties.Resources.Entities_Default_Properties_ExternalCode_Label}",
                        CellTemplate = _getCellTemplate(
                            $"{productStockPerDepositQueryName}.{nameof(ProductStockPerDepositQueryResult.ProductExternalCode)}"
                        ),
                        SortMemberPath =
                            $"{productStockPerDepositQueryName}.{nameof(ProductStockPerDepositQueryResult.ProductExternalCode)}"
                    }
                );

                ProductStockPerDepositDynaGrid.Columns.Add(
                    new DataGridTemplateColumn
                    {
                        Header =
                            $"{ERP.Core.Properties.Resources.Entities_Product_Properties_Description2_Label}",
                        CellTemplate = _getCellTemplate(
                            $"{productStockPerDepositQueryName}.{nameof(ProductStockPerDepositQueryResult.ProductDescription2)}"
                        ),
                        SortMemberPath =
                            $"{productStockPerDepositQueryName}.{nameof(ProductStockPerDepositQueryResult.ProductDescription2)}"
                    }
                );

                ProductStockPerDepositDynaGrid.Columns.Add(
                    new DataGridTemplateColumn
                    {
                        Header =
                            $"{ERP.Core.Properties.Resources.Entities_Product_Properties_Description3_Label}",
                        CellTemplate = _getCellTemplate(
                            $"{productStockPerDepositQueryName}.{nameof(ProductStockPerDepositQueryResult.ProductDescription3)}"
                        ),
                        SortMemberPath =
                            $"{productStockPerDepositQueryName}.{nameof(ProductStockPerDepositQueryResult.ProductDescription3)}"
                    }
                );

                // Passing true selects the numeric format "{0:N0}" with right alignment, so
                // decimals are rounded to whole numbers: 12.6 is shown as "13", and 1234 gets the
                // culture's group separator, for example "1,234" under en-US.
                ProductStockPerDepositDynaGrid.Columns.Add(
                    new DataGridTemplateColumn
                    {
                        Header = $"{ERP.Core.Properties.Resources.Entities_Default_Properties_BaseDimension1_Label}",
                        CellTemplate = _getCellTemplate(
                            $"{productStockPerDepositQueryName}.{nameof(ProductStockPerDepositQueryResult.ProductDimension1)}",
                            true
                        ),
                        SortMemberPath =
                            $"{productStockPerDepositQueryName}.{nameof(ProductStockPerDepositQueryResult.ProductDimension1)}"
                    }
                );

                ProductStockPerDepositDynaGrid.Columns.Add(
                    new DataGridTemplateColumn
                    {
                        Header = $"{ERP.Core.Properties.Resources.Entities_Default_Properties_BaseDimension2_Label}",
                        CellTemplate = _getCellTemplate(
                            $"{productStockPerDepositQueryName}.{nameof(ProductStockPerDepositQueryResult.ProductDimension2)}",
                            true
                        ),
                        SortMemberPath =
                            $"{productStockPerDepositQueryName}.{nameof(ProductStockPerDepositQueryResult.ProductDimension2)}"
                    }
                );

                ProductStockPerDepositDynaGrid.Columns.Add(
                    new DataGridTemplateColumn
                    {
                        Header = $"{ERP.Core.Properties.Resources.Entities_Default_Properties_BaseDimension3_Label}",
                        CellTemplate = _getCellTemplate(
                            $"{productStockPerDepositQueryName}.{nameof(ProductStockPerDepositQueryResult.ProductDimension3)}",
                            true
                        ),
                        SortMemberPath =
                            $"{productStockPerDepositQueryName}.{nameof(ProductStockPerDepositQueryResult.ProductDimension3)}"
                    }
                );

                ProductStockPerDepositDynaGrid.Columns.Add(
                    new DataGridTemplateColumn
                    {
                        Header = $"{ERP.Core.Properties.Resources.Entities_Product_Properties_Grammage_Label}",
                        CellTemplate = _getCellTemplate(
                            $"{productStockPerDepositQueryName}.{nameof(ProductStockPerDepositQueryResult.ProductGrammage)}",
                            true
                        ),
                        SortMemberPath =
                            $"{productStockPerDepositQueryName}.{nameof(ProductStockPerDepositQueryResult.ProductGrammage)}"
                    }
                );

                ProductStockPerDepositDynaGrid.Columns.Add(
                    new DataGridTemplateColumn
                    {
                        Header = $"{ERP.Core.Properties.Resources.EntityTypes_PaperType_Label}",
                        CellTemplate = _getCellTemplate(
                            $"{productStockPerDepositQueryName}.{nameof(ProductStockPerDepositQueryResult.ProductPaperTypeDescription)}"
                        ),
                        SortMemberPath =
                            $"{productStockPerDepositQueryName}.{nameof(ProductStockPerDepositQueryResult.ProductPaperTypeDescription)}"
                    }
                );

                ProductStockPerDepositDynaGrid.Columns.Add(
                    new DataGridTemplateColumn
                    {
                        Header =
                            $"{ERP.Core.Properties.Resources.Entities_Product_Properties_AlarmStock_Label}",
                        CellTemplate = _getCellTemplate(
                            $"{productStockPerDepositQueryName}.{nameof(ProductStockPerDepositQueryResult.ProductAlarmStock)}",
                            true
                        ),
                        SortMemberPath =
                            $"{productStockPerDepositQueryName}.{nameof(ProductStockPerDepositQueryResult.ProductAlarmStock)}"
                    }
                );

                ProductStockPerDepositDynaGrid.Columns.Add(
                    new DataGridTemplateColumn
                    {
                        Header =
                            $"{ERP.Core.Properties.Resources.Entities_Product_Properties_MinimumStock_Label}",
                        CellTemplate = _getCellTemplate(
                            $"{productStockPerDepositQueryName}.{nameof(ProductStockPerDepositQueryResult.ProductMinimumStock)}",
                            true
                        ),
                        SortMemberPath =
                            $"{productStockPerDepositQueryName}.{nameof(ProductStockPerDepositQueryResult.ProductMinimumStock)}"
                    }
                );

                ProductStockPerDepositDynaGrid.Columns.Add(
                    new DataGridTemplateColumn
                    {
                        Header =
                            $"{ERP.Core.Properties.Resources.Entities_Product_Properties_ReOrderQuantity_Label}",
                        CellTemplate = _getCellTemplate(
                            $"{productStockPerDepositQueryName}.{nameof(ProductStockPerDepositQueryResult.ProductReorderQuantity)}",
                            true
                        ),
                        SortMemberPath =
                            $"{productStockPerDepositQueryName}.{nameof(ProductStockPerDepositQueryResult.ProductReorderQuantity)}"
                    }
                );

                ProductStockPerDepositDynaGrid.Columns.Add(
                    new DataGridTemplateColumn
                    {
                        Header =
                            $"{ERP.Core.Properties.Resources.Entities_Product_Properties_SupplingDays_Label}",
                        CellTemplate = _getCellTemplate(
                            $"{productStockPerDepositQueryName}.{nameof(ProductStockPerDepositQueryResult.ProductSupplingDays)}",
                            true
                        ),
                        SortMemberPath =
                            $"{productStockPerDepositQueryName}.{nameof(ProductStockPerDepositQueryResult.ProductSupplingDays)}"
                    }
                );

                ProductStockPerDepositDynaGrid.Columns.Add(
                    new DataGridTemplateColumn
                    {
                        Header =
                            $"{ERP.Core.Properties.Resources.Entities_Product_Properties_Certification_Label}",
                        CellTemplate = _getCellTemplate(
                            $"{productStockPerDepositQueryName}.{nameof(ProductStockPerDepositQueryResult.ProductCertificationDescription)}"
                        ),
                        SortMemberPath =
                            $"{productStockPerDepositQueryName}.{nameof(ProductStockPerDepositQueryResult.ProductCertificationDescription)}"
                    }
                );

                ProductStockPerDepositDynaGrid.Columns.Add(
                    new DataGridTemplateColumn
                    {
                        Header =
                            $"{ERP.Core.Properties.Resources.Entities_Product_Properties_Declaration_Label}",
                        CellTemplate = _getCellTemplate(
                            $"{productStockPerDepositQueryName}.{nameof(ProductStockPerDepositQueryResult.ProductDeclarationDescription)}"
                        ),
                        SortMemberPath =
                            $"{productStockPerDepositQueryName}.{nameof(ProductStockPerDepositQueryResult.ProductDeclarationDescription)}"
                    }
                );

                // isNumeric false and isDate true select the "dd/MM/yyyy" format. _getCellTemplate
                // tests isNumeric first, so passing both flags as true would give the numeric
                // format instead.
                ProductStockPerDepositDynaGrid.Columns.Add(
                    new DataGridTemplateColumn
                    {
                        Header =
                            $"{ERP.Core.Properties.Resources.Entities_ProductTransactionRow_Properties_ExpirationDate_Label}",
                        CellTemplate = _getCellTemplate(
                            $"{productStockPerDepositQueryName}.{nameof(ProductStockPerDepositQueryResult.ExpirationDate)}",
                            false,
                            true
                        ),
                        SortMemberPath =
                            $"{productStockPerDepositQueryName}.{nameof(ProductStockPerDepositQueryResult.ExpirationDate)}"
                    }
                );

                // This path has no Result prefix and binds to JoinedDepositLocationCode on the row
                // item itself. The sort path matches it.
                ProductStockPerDepositDynaGrid.Columns.Add(
                    new DataGridTemplateColumn
                    {
                        Header =
                            $"{ERP.Core.Properties.Resources.Entities_DepositLocation_Properties_DepositLocation_Label}",
                        CellTemplate = _getCellTemplate(nameof(ViewModels.AdvancedStockPerDepositItem.JoinedDepositLocationCode)),
                        SortMemberPath = nameof(ViewModels.AdvancedStockPerDepositItem.JoinedDepositLocationCode)
                    }
                );

                ProductStockPerDepositDynaGrid.Columns.Add(
                    new DataGridTemplateColumn
                    {
                        Header =
                            $"{ERP.Core.Properties.Resources.Entities_Product_Properties_Status_Label}",
                        CellTemplate = _getCellTemplate(
                            $"{productStockPerDepositQueryName}.{nameof(ProductStockPerDepositQueryResult.ProductStatusDescription)}"
                        ),
                        SortMemberPath =
                            $"{productStockPerDepositQueryName}.{nameof(ProductStockPerDepositQueryResult.ProductStatusDescription)}"
                    }
                );
            }

            // Measure unit is added whatever the flags are, so it always follows the product
            // columns.
            ProductStockPerDepositDynaGrid.Columns.Add(
                new DataGridTemplateColumn
                {
                    Header = $"{ERP.Core.Properties.Resources.EntityTypes_MeasureUnit_Label}",
                    CellTemplate = _getCellTemplate(
                        $"{productStockPerDepositQueryName}.{nameof(ProductStockPerDepositQueryResult.MeasureUnitCode)}"
                    ),
                    SortMemberPath =
                        $"{productStockPerDepositQueryName}.{nameof(ProductStockPerDepositQueryResult.MeasureUnitCode)}"
                }
            );

            // The order column exists only when rows are not grouped by product.
            if (!groupByProduct)
            {
                ProductStockPerDepositDynaGrid.Columns.Add(
                    new DataGridTemplateColumn
                    {
                        Header = $"{ERP.Core.Properties.Resources.Entities_Default_Properties_Order_Label}",
                        CellTemplate = _getCellTemplate(
                            $"{productStockPerDepositQueryName}.{nameof(ProductStockPerDepositQueryResult.OrderFullName)}"
                        ),
                        SortMemberPath =
                            $"{productStockPerDepositQueryName}.{nameof(ProductStockPerDepositQueryResult.OrderFullName)}"
                    }
                );
            }

            if (showPurchaseOrderRowsUnevadedQuantity)
            {
                // Pending ordered quantity, shown with the numeric whole-number format and right
                // alignment.
                ProductStockPerDepositDynaGrid.Columns.Add(
                    new DataGridTemplateColumn
                    {
                        Header =
                            $"{ERP.Core.Properties.Resources.Entities_Delivery_Properties_PendantOrderedQuantity_Label}",
                        CellTemplate = _getCellTemplate(
                            nameof(ProductStockPerDepositQueryResult.PurchaseOrderRowsUnevadedQuantity),
                            true
                        ),
                        SortMemberPath =
                            $"{nameof(ProductStockPerDepositQueryResult.PurchaseOrderRowsUnevadedQuantity)}"
                    }
                );
            }

            // One column per deposit description, with the description itself as the header. Each
            // cell reads the row's StockPerDeposit dictionary at that key. The sort path uses
            // indexer syntax, so a deposit "Main" sorts by "StockPerDeposit[Main]". A repeated
            // description produces a second, identical column.
            foreach (var depositDescription in depositDescriptions)
            {
                ProductStockPerDepositDynaGrid.Columns.Add(
                    new DataGridTemplateColumn
                    {
                        Header = $"{depositDescription}",
                        CellTemplate = _getDepositCellTemplate(
                            depositDescription,
                            nameof(ViewModels.AdvancedStockPerDepositItem.StockPerDeposit)
                        ),
                        SortMemberPath = $"{nameof(ViewModels.AdvancedStockPerDepositItem.StockPerDeposit)}[{depositDescription}]"
                    }
                );
            }

            // Each type name opens its own database context, which is disposed when the using
            // block ends, so the lookup query runs once per name.
            foreach (string depositTypeName in depositTypeNames)
            {
                using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Finds the localization key of the combo box item with this name inside the
                    // "DepositTypes" combo box. First() throws InvalidOperationException when no
                    // item matches. That stops the method partway, and the columns already added
                    // stay in the grid.
                    string resourceKey = db.ComboBoxItems.Where(x => x.Name == depositTypeName && x.ComboBox.Description == "DepositTypes").Select(x => x.NameResourceKey).First();

                    // The header is the localized text for the key, while the cell and the sort
                    // path use the raw type name as the key into StockPerDepositType. The
                    // dictionary must therefore be keyed by name, not by the translated text.
                    ProductStockPerDepositDynaGrid.Columns.Add(
                        new DataGridTemplateColumn
                        {
                            Header = App.Resources.GetByKey(resourceKey),
                            CellTemplate = _getDepositCellTemplate(
                                depositTypeName,
                                nameof(ViewModels.AdvancedStockPerDepositItem.StockPerDepositType)
                            ),
                            SortMemberPath = $"{nameof(ViewModels.AdvancedStockPerDepositItem.StockPerDepositType)}[{depositTypeName}]"
                        }
                    );
                }
            }

            // Total stock comes last. It binds to the row item's Stock property, and its header is
            // looked up by a literal resource key rather than a generated resource property.
            ProductStockPerDepositDynaGrid.Columns.Add(
                new DataGridTemplateColumn
                {
                    Header = App.Resources.GetByKey("Entities.ProductValues.Properties.Stock.Label"),
                    CellTemplate = _getCellTemplate(
                        $"{nameof(ViewModels.AdvancedStockPerDepositItem.Stock)}",
                        true
                    ),
                    SortMemberPath = $"{nameof(ViewModels.AdvancedStockPerDepositItem.Stock)}"
                }
            );
        }

        /// <summary>
        /// Builds a Grid that holds a TextBlock. The text comes from a MultiBinding that pairs the
        /// row's dictionary, named by dictionaryName, with the fixed key depositDescription. The
        /// converter resolves the pair to a value, which is then formatted as a whole number.
        /// FindResource throws if no resource named "TryGetDictionaryValueConverter" exists in the
        /// application's resources.
        /// </summary>
        public DataTemplate _getDepositCellTemplate(string depositDescription, string dictionaryName)
        {
            DataTemplate template = new DataTemplate();

            //Grid Containor
            FrameworkElementFactory grid = new FrameworkElementFactory(typeof(Grid));

            //Text
            FrameworkElementFactory textBlockTemplate = new FrameworkElementFactory(typeof(TextBlock));

            MultiBinding multiBinding = new MultiBinding
            {
                StringFormat = "{0:N0}",
                Converter = Application.Current.FindResource("TryGetDictionaryValueConverter") as IMultiValueConverter
            };
            // The converter receives the values in the order they are added here: the dictionary
            // from the row's data context first, then the key.
            multiBinding.Bindings.Add(new Binding(dictionaryName));
            // Setting Source makes this a constant binding, so the key stays the same for every
            // row in the column while the dictionary binding changes with each row.
            multiBinding.Bindings.Add(new Binding() { Source = depositDescription });

            textBlockTemplate.SetBinding(TextBlock.TextProperty, multiBinding);

            // Right alignment matches the numeric columns. No foreground is set here, unlike in
            // _getCellTemplate, so these cells use the inherited text colour.
            textBlockTemplate.SetValue(TextBlock.TextAlignmentProperty, TextAlignment.Right);
            textBlockTemplate.SetValue(TextBlock.VerticalAlignmentProperty, VerticalAlignment.Center);
            textBlockTemplate.SetValue(TextBlock.MarginProperty, new Thickness(2, 0, 2, 0));

            // The factory tree is Grid, then TextBlock. WPF builds a new instance of it for each
            // cell that uses the template.
            grid.AppendChild(textBlockTemplate);
            template.VisualTree = grid;
            return template;
        }

        /// <summary>
        /// The format is picked in the order isNumeric, then isDate, then no format. Example:
        /// ("Result.ProductDimension1", true) gives "{0:N0}" with right alignment, and
        /// ("Result.ExpirationDate", false, true) gives "{0:dd/MM/yyyy}" with left alignment.
        /// </summary>
        public DataTemplate _getCellTemplate(string binding, bool isNumeric = false, bool isDate = false)
        {
            //DataTemplate
            DataTemplate template = new DataTemplate();

            //Grid Containor
            FrameworkElementFactory grid = new FrameworkElementFactory(typeof(Grid));

            //Text
            FrameworkElementFactory textBlockTemplate = new FrameworkElementFactory(typeof(TextBlock));

            // The path is relative to the row item, which is the cell's data context. That is why
            // callers pass either "Result.X" or a bare property name of the row item.
            textBlockTemplate.SetBinding(TextBlock.TextProperty, new Binding
            {
                Path = new PropertyPath(binding),
                StringFormat = isNumeric
                    ? "{0:N0}"
                    : isDate
                        ? "{0:dd/MM/yyyy}"
                        : ""
            });

            // Only numeric cells are right-aligned. Date and text cells stay left-aligned.
            textBlockTemplate.SetValue(TextBlock.TextAlignmentProperty, isNumeric ? TextAlignment.Right : TextAlignment.Left);
            textBlockTemplate.SetValue(TextBlock.VerticalAlignmentProperty, VerticalAlignment.Center);
            // BrushConverter turns "#000000" into an opaque black brush, which is set explicitly
            // on every cell built here.
            textBlockTemplate.SetValue(TextBlock.ForegroundProperty,
                new BrushConverter().ConvertFromString("#000000"));
            textBlockTemplate.SetValue(TextBlock.MarginProperty, new Thickness(2, 0, 2, 0));

            grid.AppendChild(textBlockTemplate);
            template.VisualTree = grid;
            return template;
        }
    }
}
