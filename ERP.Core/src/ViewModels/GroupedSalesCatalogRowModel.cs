using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using ERP.Core.Properties;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// How the sales catalogue export groups a customer's rows: not at all, or by the dates they
    /// are valid from, until, or both.
    /// </summary>
    public enum SalesCatalogRowExporterGroupType
    {
        None,
        EffectiveDate,
        ExpirationDate,
        EffectiveDateAndExpirationDate
    }

    /// <summary>
    /// A group of one customer's catalogue rows in the sales catalogue export: the rows sharing
    /// the dates the export groups by (none for an ungrouped export), in the order they are written.
    /// </summary>
    public class GroupedSalesCatalogRowModel
    {
        public GroupedSalesCatalogRowModel(DateTime? effectiveDate, DateTime? expirationDate, IEnumerable<SalesCatalogRowExporterItem> items)
        {
            EffectiveDate = effectiveDate;
            ExpirationDate = expirationDate;
            SalesCatalogRowExporterItems = new ObservableCollection<SalesCatalogRowExporterItem>(items);
        }

        public DateTime? EffectiveDate { get; }

        public DateTime? ExpirationDate { get; }

        public ObservableCollection<SalesCatalogRowExporterItem> SalesCatalogRowExporterItems { get; }

        /// <summary>
        /// The rows in groups of the given type, the groups by date and the rows of a group by
        /// their product's code, numeric codes in number order.
        /// </summary>
        public static ObservableCollection<GroupedSalesCatalogRowModel> Group(IEnumerable<SalesCatalogRowExporterItem> items, SalesCatalogRowExporterGroupType groupType)
        {
            bool byEffectiveDate = groupType == SalesCatalogRowExporterGroupType.EffectiveDate || groupType == SalesCatalogRowExporterGroupType.EffectiveDateAndExpirationDate;
            bool byExpirationDate = groupType == SalesCatalogRowExporterGroupType.ExpirationDate || groupType == SalesCatalogRowExporterGroupType.EffectiveDateAndExpirationDate;

            var groups = items
                .GroupBy(x => (EffectiveDate: byEffectiveDate ? x.SalesCatalogRow.EffectiveDate : (DateTime?)null,
                               ExpirationDate: byExpirationDate ? x.SalesCatalogRow.ExpirationDate : (DateTime?)null))
                .OrderBy(x => x.Key.EffectiveDate)
                .ThenBy(x => x.Key.ExpirationDate)
                .Select(x => new GroupedSalesCatalogRowModel(x.Key.EffectiveDate, x.Key.ExpirationDate,
                    x.OrderBy(y => y.IntegerProductCode).ThenBy(y => y.Product?.Code)));

            return new ObservableCollection<GroupedSalesCatalogRowModel>(groups);
        }
        /// <summary>
        /// Writes a customer's file: a line per lot (quantity and price) of each row, or one without
        /// them for a row with no lots, group after group in their order; the dates the row is
        /// valid between when asked for.
        /// </summary>
        public static void Write(Stream stream, IEnumerable<GroupedSalesCatalogRowModel> groups, bool printDates)
        {
            var exporter = new SimpleExcelExporter(stream);
            bool firstRow = true;

            foreach (SalesCatalogRowExporterItem item in groups.SelectMany(x => x.SalesCatalogRowExporterItems))
            {
                var lots = item.SalesCatalogRowLots?.Count > 0 ? item.SalesCatalogRowLots.Select(x => (x.Quantity, x.Price)).ToList() : new List<(decimal? Quantity, decimal? Price)> { (null, null) };
                foreach (var lot in lots)
                {
                    if (!firstRow)
                    {
                        exporter.NewRow();
                    }

                    firstRow = false;
                    exporter.WriteField(Resources.Entities_Product_Properties_Code_Label, item.Product?.Code, SimpleExcelExporter.FormatColumn.Text);
                    exporter.WriteField(Resources.Entities_Order_Properties_ProductCustomerReference_Label, item.ProductCustomerReference);
                    exporter.WriteField(Resources.Entities_Default_Properties_Description_Label, item.SalesCatalogRow.Description1 ?? item.Product?.Description1);
                    exporter.WriteField(Resources.Entities_Product_Properties_MainMeasureUnit_Label, item.MainMeasureUnitCode);
                    exporter.WriteField(Resources.Entities_Default_Properties_Quantity_Label, lot.Quantity);
                    exporter.WriteField(Resources.Entities_Default_Properties_Price_Label, lot.Price);
                    if (printDates)
                    {
                        exporter.WriteField(Resources.Entities_SalesCatalog_Properties_EffectiveDate_Label, item.SalesCatalogRow.EffectiveDate, SimpleExcelExporter.FormatColumn.DateFormat);
                        exporter.WriteField(Resources.Entities_SalesCatalog_Properties_ExpirationDate_Label, item.SalesCatalogRow.ExpirationDate, SimpleExcelExporter.FormatColumn.DateFormat);
                    }
                }
            }

            exporter.SaveBook();
        }
    }
}
