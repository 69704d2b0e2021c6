/*
 * Turns one bill-of-materials routing material into its object model. It opens a fresh database
 * context on the selected connection string for each call, so it can look up the linked product by
 * id. A null input returns null before any context is opened.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Serialization.MelsaNex.ObjectModels;
using System.Linq;

namespace ERP.Serialization.MelsaNex.Parsers
{
    public class BomRoutingMaterialMelsaNexParser : BaseMelsaNexParser
    {
        public static BomRoutingMaterialObjectModel Encode(BomRoutingMaterial entity)
        {
            if (entity == null)
            {
                return null;
            }

            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The product lookup skips deleted rows. A missing or deleted product therefore
                // hands null to ProductMelsaNexParser.Encode. The id is sent as its string form.
                return new BomRoutingMaterialObjectModel
                {
                    _id = entity.Id.ToString(),
                    product = ProductMelsaNexParser.Encode(dbContext.Products.Where(x => x.Id == entity.ProductId && !x.IsDeleted).FirstOrDefault()),
                    quantity = entity.Quantity
                };
            }
        }
    }
}
