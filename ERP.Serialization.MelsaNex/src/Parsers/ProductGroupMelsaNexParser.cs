/*
 * Converts product groups between the MelsaNex object model and the domain entity, and finds the
 * database id of a group by its code. Decode and Encode copy only code, external code and
 * description, and turn null into null. The two lookups run the same query against non-deleted
 * groups.
 */
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Serialization.MelsaNex.ObjectModels;

namespace ERP.Serialization.MelsaNex.Parsers
{
    public class ProductGroupMelsaNexParser: BaseMelsaNexParser
    {
        public static ProductGroup Decode(ProductGroupObjectModel ProductGroupObjectModel)
        {
            if (ProductGroupObjectModel == null) return null;
            return new ProductGroup
            {
                Code = ProductGroupObjectModel.code,
                ExternalCode = ProductGroupObjectModel.externalCode,
                Description = ProductGroupObjectModel.description,
            };
        }

        public static ProductGroupObjectModel Encode(ProductGroup entity)
        {
            if (entity == null) return null;
            return new ProductGroupObjectModel
            {
                code = entity.Code,
                externalCode = entity.ExternalCode,
                description = entity.Description,
            };
        }

        /// <summary>
        /// Matches on Code among non-deleted groups and takes the first row returned. With no match
        /// the projected int defaults to 0, which stands for not found.
        /// </summary>
        public static int GetId(ProductGroup receivedProductGroup, ErpDatabaseContainer dbContext)
        {
            if (receivedProductGroup == null) return 0;
            return dbContext.ProductGroups.Where(x => x.Code == receivedProductGroup.Code && 
                                                      !x.IsDeleted)
                                          .Select(x => x.Id)
                                          .FirstOrDefault();
        }

        /// <summary>
        /// Returns null only for a null group. A code with no match still yields 0 from the int
        /// projection, as in GetId.
        /// </summary>
        public static int? TryGetId(ProductGroup receivedProductGroup, ErpDatabaseContainer dbContext)
        {
            if (receivedProductGroup == null) return null;
            return dbContext.ProductGroups.Where(x => x.Code == receivedProductGroup.Code && 
                                                      !x.IsDeleted)
                                          .Select(x => x.Id)
                                          .FirstOrDefault();
        }
	}
}
