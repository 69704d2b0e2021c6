using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    /// <summary>
    /// The production delivery products availability: the products of the production order rows
    /// that still have deliveries to ship within some weeks, and a workbook with each product's
    /// stock, what is to ship of it week by week and what is left after each week.
    /// </summary>
    public partial class ProductionOrderRowModel
    {
        /// <summary>
        /// The products of the open production order rows whose deliveries due before the end of
        /// the given weeks (late ones too) are not all shipped; progress is told as a fraction of
        /// the rows looked at.
        /// </summary>
        public static List<int> GetToDeliveryProducts(int weeks, Action<decimal> progress)
        {
            return GetToDeliveryQuantities(weeks, progress).Select(x => x.ProductId).Distinct().ToList();
        }

        /// <summary>
        /// Writes the availability workbook of the products for the given weeks under the base path
        /// (the temporary folder when empty) and returns its path.
        /// </summary>
        public static string GetProductionDeliveryProductsAvailabilityXls(List<int> productIds, int weeks, string basePath)
        {
            var toDeliver = GetToDeliveryQuantities(weeks, null).Where(x => productIds.Contains(x.ProductId)).ToList();

            var products = new List<(Product Product, decimal Stock)>();
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                foreach (var product in dbContext.Products.Where(x => productIds.Contains(x.Id)).OrderBy(x => x.Code).ToList())
                {
                    using var productModel = new ProductModel(product);
                    products.Add((product, productModel.FiscalStock));
                }
            }

            string path = Path.Combine(string.IsNullOrEmpty(basePath) ? Path.GetTempPath() : basePath,
                $"ProductionDeliveryProductsAvailability_{DateTime.Now:yyyyMMddHHmmss}.xlsx");
            using (var stream = File.Create(path))
            {
                WriteDeliveryAvailability(stream, products, toDeliver, DateTime.Today, weeks);
            }

            return path;
        }

        /// <summary>
        /// One line per product: its code, description and stock, then for each week from the
        /// given day the quantity to ship in it (the first week takes the late deliveries too) and
        /// the stock left after it.
        /// </summary>
        public static void WriteDeliveryAvailability(Stream stream, IEnumerable<(Product Product, decimal Stock)> products,
            IEnumerable<(int ProductId, DateTime ShippingDate, decimal Quantity)> toDeliver, DateTime from, int weeks)
        {
            var exporter = new SimpleExcelExporter(stream);
            bool firstRow = true;

            foreach (var (product, stock) in products)
            {
                if (!firstRow)
                {
                    exporter.NewRow();
                }

                firstRow = false;
                exporter.WriteField(Resources.Entities_Product_Properties_Code_Label, product.Code, SimpleExcelExporter.FormatColumn.Text);
                exporter.WriteField(Resources.Entities_Default_Properties_Description_Label, product.Description1);
                exporter.WriteField(Resources.Entities_ProductValues_Properties_Stock_Label, stock);

                decimal available = stock;
                for (int week = 0; week < weeks; week++)
                {
                    DateTime weekStart = from.AddDays(7 * week), weekEnd = weekStart.AddDays(7);
                    decimal quantity = toDeliver.Where(x => x.ProductId == product.Id && x.ShippingDate < weekEnd && (week == 0 || x.ShippingDate >= weekStart)).Sum(x => x.Quantity);
                    available -= quantity;

                    exporter.WriteField($"{Resources.Entities_Delivery_Properties_ShippingQuantity_Label} {weekStart:dd/MM/yyyy}", quantity);
                    exporter.WriteField($"{Resources.Entities_ProductValues_Properties_Stock_Label} {weekStart:dd/MM/yyyy}", available);
                }
            }

            exporter.SaveBook();
        }

        /// <summary>
        /// What each open production order row still has to ship, delivery by delivery: what it
        /// shipped is taken from its earliest deliveries first.
        /// </summary>
        private static List<(int ProductId, DateTime ShippingDate, decimal Quantity)> GetToDeliveryQuantities(int weeks, Action<decimal> progress)
        {
            DateTime until = DateTime.Today.AddDays(7 * weeks);
            var result = new List<(int ProductId, DateTime ShippingDate, decimal Quantity)>();

            using var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            var productionOrderRowIds = dbContext.Deliveries
                .Where(x => !x.IsDeleted && x.ProductionOrderRowId != null && !x.ProductionOrderRow.IsDeleted && !x.ProductionOrderRow.IsClosed && x.ShippingDate < until)
                .Select(x => x.ProductionOrderRowId.Value)
                .Distinct()
                .ToList();
            var productionOrderRows = dbContext.ProductionOrderRows.Where(x => productionOrderRowIds.Contains(x.Id)).ToList();

            for (int i = 0; i < productionOrderRows.Count; i++)
            {
                var productionOrderRow = productionOrderRows[i];
                var deliveries = dbContext.Deliveries.Where(x => !x.IsDeleted && x.ProductionOrderRowId == productionOrderRow.Id)
                    .OrderBy(x => x.ShippingDate)
                    .Select(x => new { x.ShippingDate, x.ShippingQuantity })
                    .ToList();

                decimal shipped = Math.Abs(GetShippingQuantity(productionOrderRow));
                foreach (var delivery in deliveries)
                {
                    decimal covered = Math.Min(shipped, delivery.ShippingQuantity);
                    shipped -= covered;
                    if (delivery.ShippingQuantity > covered && delivery.ShippingDate < until)
                    {
                        result.Add((productionOrderRow.ProductId, delivery.ShippingDate, delivery.ShippingQuantity - covered));
                    }
                }

                progress?.Invoke((decimal)(i + 1) / productionOrderRows.Count);
            }

            return result;
        }
    }
}
