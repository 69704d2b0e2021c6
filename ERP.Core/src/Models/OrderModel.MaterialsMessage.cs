/*
 * Builds a text listing materials for each non-deleted production row of a locked order. When the
 * row's sales row has a quote row, it lists the quote rows linked to it. Otherwise it lists the
 * products of linked bills of materials, scaled by the row quantity. Each group starts with a
 * header line.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Data.Entity;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Schema;
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    public partial class OrderModel : BaseModel<Order, IGenericTable<ITableField>>
    {
        [SuppressMessage("Style", "IDE0060:Rimuovi il parametro non utilizzato", Justification = "Test")]
        public async Task<string> GetMaterialsMessageAsync(ErpDatabaseContainer dbContext)
        {
            var sb = new StringBuilder();

            // An unlocked order returns an empty string, not null.
            if (!Entity.IsLocked)
            {
                return sb.ToString();
            }

            foreach (var productionOrderRow in Entity.ProductionOrderRows.Where(x=> !x.IsDeleted))
            {
                // First throws if no sales row matches the production row's SalesOrderRowId.
                var salesOrderRow =
                    Entity.SalesOrderRows.First(x => x.SalesOrderRowId == productionOrderRow.SalesOrderRowId);

                if (!salesOrderRow.QuoteRowId.IsNullOrZero())
                {

                    var query = await dbContext.QuoteRows
                        .Where(x => x.LinkedQuoteRowId == salesOrderRow.QuoteRowId && !x.IsDeleted).Select(x =>
                            new { x.Product, x.Quantity }).ToListAsync();

                    if (query.Any())
                    {
                        // RowNumber is zero-based and padded to two digits, so RowNumber 0 appears
                        // as ".01". The quote label marks groups taken from quote rows.
                        sb.AppendLine(string.Format("{0}.{1:00} ({2})", Entity.DocumentNumber,
                            (productionOrderRow.RowNumber + 1), Resources.Entities_Estimate_Properties_Quote_Label));

                        foreach (var xx in query)
                        {
                            sb.AppendLine(string.Format("{0} - {1} x {2:N0}", xx.Product.Code,
                                xx.Product.Description1, xx.Quantity));
                        }
                    }


                } else 
                {
                    // This only builds the query; ToListAsync below runs it. It matches links
                    // whose BOM product equals the production row's product.
                    var linkedProductionQuery =
                        dbContext.LinkedProductions.Where(x =>
                            x.Bom.ProductId == productionOrderRow.ProductId && !x.IsDeleted);

                    var lm = await linkedProductionQuery.Select(x => new { x.LinkedBom.Product, x.Ratio }).ToListAsync();

                    if (lm.Any())
                    {
                        sb.AppendLine(string.Format("{0}.{1:00}",Entity.DocumentNumber,
                            (productionOrderRow.RowNumber + 1)));
                        foreach (var m in lm)
                        {
                            // The required amount is rounded up. For quantity 10 and ratio 0.25,
                            // 2.5 becomes 3.
                            sb.AppendLine(string.Format("{0} - {1} x {2:N0}", m.Product.Code, m.Product.Description1, Math.Ceiling(productionOrderRow.Quantity * m.Ratio)));
                        }
                    }
                }
            }
            // Each header and material line ends with a newline.
            return sb.ToString();
        }
    }
}
