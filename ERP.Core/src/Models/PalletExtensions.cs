using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Helpers;

namespace ERP.Core.Models
{
    /// <summary>
    /// Weight and length of a roll product's pallets, converted through the product's width
    /// (Dimension1, mm) and grammage (g/m2) as the measure units convert kilograms and metres.
    /// </summary>
    public static class PalletExtensions
    {
        /// <summary>
        /// The metres of roll a weight in kilograms makes; 0 when the product has no width or
        /// grammage.
        /// </summary>
        public static decimal GetLinearMetersFromWeight(this int productId, decimal weight)
        {
            var (dimension1, grammage) = GetWidthAndGrammage(productId);
            MeasureUnitsHelpers.TryConvertKilogramsToMeters(weight, dimension1, grammage, out decimal meters);
            return meters;
        }

        /// <summary>
        /// The kilograms a length of roll in metres weighs; 0 when the product has no width or
        /// grammage.
        /// </summary>
        public static decimal GetWeightFromLinearMeters(this int productId, decimal linearMeters)
        {
            var (dimension1, grammage) = GetWidthAndGrammage(productId);
            MeasureUnitsHelpers.TryConvertMetersToKilograms(linearMeters, dimension1, grammage, out decimal weight);
            return weight;
        }

        private static (decimal dimension1, decimal grammage) GetWidthAndGrammage(int productId)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var product = dbContext.Products.Where(x => x.Id == productId)
                    .Select(x => new { x.Dimension1, x.Grammage })
                    .FirstOrDefault();

                return (product?.Dimension1 ?? decimal.Zero, product?.Grammage ?? 0);
            }
        }
    }
}
