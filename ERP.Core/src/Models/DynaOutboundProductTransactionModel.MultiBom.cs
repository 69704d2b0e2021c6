using ERP.Database;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.Models
{
    public partial class DynaOutboundProductTransactionModel
    {
        /// <summary>
        /// The components of a multi-BOM order are shipped in the kit's proportions: per order, the
        /// quantity out of each component row divided by the component's ratio must be the same.
        /// One message per order where it is not, with the quantities of its rows (the same check
        /// the trip picking makes on its rows).
        /// </summary>
        public async Task<List<string>> ValidateMultiBomComponents(ErpDatabaseContainer dbContext)
        {
            var messages = new List<string>();
            var shipped = new List<(Order order, int productId, decimal quantity)>();
            foreach (var row in Entity.ProductTransactionRows.Where(x => !x.IsDeleted && x.SalesOrderRowId != null))
            {
                var order = await dbContext.SalesOrderRows.Where(x => x.Id == row.SalesOrderRowId).Select(x => x.Order).FirstOrDefaultAsync();
                if (order?.MultiBomId == null)
                    continue;
                shipped.Add((order, row.ProductId, row.QuantityOut ?? 0));
            }
            foreach (var order in shipped.GroupBy(x => x.order.Id))
            {
                int multiBomId = order.First().order.MultiBomId.Value;
                var ratios = await dbContext.MultiBomComponents.Where(x => x.MultiBomId == multiBomId && !x.IsDeleted && x.ProductId.HasValue)
                    .ToDictionaryAsync(x => x.ProductId.Value, x => x.Ratio);
                var kits = order.Where(x => ratios.ContainsKey(x.productId) && ratios[x.productId] != 0)
                    .Select(x => x.quantity / ratios[x.productId])
                    .Distinct()
                    .ToList();
                if (kits.Count > 1)
                    messages.Add($"{order.First().order.DocumentNumber}: {string.Join(" / ", order.Select(x => x.quantity.ToString("N0")))}");
            }
            return messages;
        }
    }
}
