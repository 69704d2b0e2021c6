/*
 * Turns a list of paper type items into a DataTable for display. The table has one row per item
 * and two fixed columns, code and rounded quantity. After those come one column per distinct
 * height found across all items, sorted in ascending numeric order. Each cell holds that item's
 * value for that height, or an empty string when the item has no such height.
 */
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates;
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;
using ERP.Domain.Components;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.PaperTypeHeightStock
{
    public class PaperTypeHeightStockViewModel : BaseViewModel
    {
        private ObservableCollection<PaperTypeHeightStockMainItem> _items;
        public ObservableCollection<PaperTypeHeightStockMainItem> Items
        {
            get => _items;
            set
            {
                _items = value;
                NotifyPropertyChanged(nameof(Items));
            }
        }

        /// <summary>
        /// Created lazily on first read, so the column and row code below never sees a null table.
        /// </summary>
        private DataTable _paperTypeHeightStockDataTable;
        public DataTable PaperTypeHeightStockDataTable
        {
            get
            {
                if (_paperTypeHeightStockDataTable == null)
                {
                    _paperTypeHeightStockDataTable = new DataTable();
                }
                return _paperTypeHeightStockDataTable;
            }
            set
            {
                _paperTypeHeightStockDataTable = value;
                NotifyPropertyChanged(nameof(PaperTypeHeightStockDataTable));
            }
        }

        public PaperTypeHeightStockViewModel(List<PaperTypeHeightStockMainItem> items) : base(false)
        {
            _items = new ObservableCollection<PaperTypeHeightStockMainItem>(items);
            // The call is not awaited, but the method body contains no await, so the whole table
            // is built before the constructor returns.
            _createDataTable();
        }

        private async Task _createDataTable()
        {
            // With a null or empty list the table stays with no columns and no rows, and no change
            // notice is raised.
            if (Items != null && Items.Any())
            {
                PaperTypeHeightStockDataTable.Columns.Add(App.Resources.GetByKey("Entities.PaperPrevisionsProductsReportFilter.Properties.PaperType.Label"));
                PaperTypeHeightStockDataTable.Columns.Add(App.Resources.GetByKey("PaperTypeHeightStock.QuantityToUse.Label"));

                // Collects each distinct height key from every item, so a height present in only
                // one item still gets a column.
                List<decimal> headers = new List<decimal>();
                foreach (PaperTypeHeightStockMainItem item in Items)
                {
                    foreach (var height in item.Heights)
                    {
                        if (!headers.Any() || (headers.Any() && !headers.Contains(height.Key)))
                        {
                            headers.Add(height.Key);
                        }
                    }
                }

                // Sorting is numeric on decimals, so 2.5 comes before 10, and the column names are
                // the keys' text.
                foreach (decimal header in headers.OrderBy(x => x))
                {
                    PaperTypeHeightStockDataTable.Columns.Add(header.ToString());
                }

                foreach (PaperTypeHeightStockMainItem item in Items)
                {
                    List<object> rowItems = new List<object>
                    {
                        item.PaperTypeCode,
                        Math.Round(item.SheetsNeeded_KG).ToString("N2")
                    };

                    // Pre-fills one empty string per height column, so every row has as many
                    // entries as the table has columns.
                    foreach (decimal header in headers.OrderBy(x => x))
                    {
                        rowItems.Add(string.Empty);
                    }

                    foreach (KeyValuePair<decimal, decimal?> height in item.Heights)
                    {
                        // The column index counts the two fixed columns, so it lines up with
                        // rowItems. With headers 2.5 and 10, height 10 is found at index 3 and
                        // written to rowItems[3].
                        int index = PaperTypeHeightStockDataTable.Columns.IndexOf(height.Key.ToString());
                        if (index != -1)
                        {
                            rowItems[index] = height.Value?.ToString("N2");
                        }
                    }

                    PaperTypeHeightStockDataTable.Rows.Add(rowItems.ToArray());
                }

                // Raised once after all rows are added, because the table reference itself never
                // changes.
                NotifyPropertyChanged(nameof(PaperTypeHeightStockDataTable));
            }
        }

    }
}
