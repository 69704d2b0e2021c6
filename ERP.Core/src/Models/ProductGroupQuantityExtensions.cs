using System;
using System.Linq;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    /// <summary>
    /// Quantities rounded to the decimals of the product group their product belongs to, as the
    /// rows of that group show and store them.
    /// </summary>
    public static class ProductGroupQuantityExtensions
    {
        /// <summary>
        /// Rounds the quantity to the DecimalsNumber of the product's group; a product that is not
        /// found leaves the quantity as it is.
        /// </summary>
        public static decimal RoundByProductGroup(this decimal quantity, int productId)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                int? decimalsNumber = dbContext.Products.Where(x => x.Id == productId)
                    .Select(x => (int?)x.ProductGroup.DecimalsNumber)
                    .FirstOrDefault();

                return decimalsNumber.HasValue ? Math.Round(quantity, decimalsNumber.Value) : quantity;
            }
        }
    }
}
