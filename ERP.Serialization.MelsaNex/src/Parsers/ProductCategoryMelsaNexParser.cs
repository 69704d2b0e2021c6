/*
 * Converts product categories between the domain entity and the exchange model, and makes sure a
 * category with a given code exists in the database. TryGetId calls GetId, which calls Store.
 * Store opens its own context and inserts the category only when its code is not found.
 */
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Serialization.MelsaNex.ObjectModels;

namespace ERP.Serialization.MelsaNex.Parsers
{
	public class ProductCategoryMelsaNexParser : BaseMelsaNexParser
	{
		/// <summary>
		/// A null model gives null; the code, external code, description and both flags are copied.
		/// </summary>
		public static ProductCategory Decode(ProductCategoryObjectModel ProductCategoryObjectModel)
		{
			if (ProductCategoryObjectModel == null)
				return null;

			ProductCategory productCategory = new ProductCategory
			{
				Code = ProductCategoryObjectModel.code,
                ExternalCode = ProductCategoryObjectModel.externalCode,
				Description = ProductCategoryObjectModel.description,
                IsThirdParty = ProductCategoryObjectModel.isThirdParty,
				ExcludeFromInventory = ProductCategoryObjectModel.excludeFromInventory,
            };

			return productCategory;
		}

        public static ProductCategoryObjectModel Encode(ProductCategory entity)
        {
            if (entity == null)
                return null;

            ProductCategoryObjectModel productCategory = new ProductCategoryObjectModel
            {
                code = entity.Code,
                externalCode = entity.ExternalCode,
                description = entity.Description,
                isThirdParty = entity.IsThirdParty,
                excludeFromInventory = entity.ExcludeFromInventory
            };

            return productCategory;
        }

        public static ProductCategory Store(ProductCategoryObjectModel productCategoryObjectModel)
        {
            return Store(Decode(productCategoryObjectModel));
        }

        /// <summary>
        /// A null category returns null without opening a context.
        /// </summary>
        public static ProductCategory Store(ProductCategory receivedProductCategory)
        {
            if (receivedProductCategory == null)
                return null;

            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Matching is by Code among non-deleted categories. An existing category is
                // returned unchanged, so received descriptions or flags never update it.
                var storedProductCategory = dbContext.ProductCategories
                        .Where(x => x.Code == receivedProductCategory.Code && !x.IsDeleted)
                        .FirstOrDefault();

                if (storedProductCategory != null)
                    return storedProductCategory;

                if (storedProductCategory == null) 
                    storedProductCategory = new ProductCategory { Code = receivedProductCategory.Code };

                // These assignments only ever apply to the new category built just above.
                storedProductCategory.ExternalCode = receivedProductCategory.ExternalCode;
                storedProductCategory.Description = receivedProductCategory.Description;
                storedProductCategory.IsThirdParty = receivedProductCategory.IsThirdParty;
                storedProductCategory.ExcludeFromInventory = receivedProductCategory.ExcludeFromInventory;

                if (dbContext.Entry(storedProductCategory).State == System.Data.Entity.EntityState.Detached)
                    dbContext.ProductCategories.Add(storedProductCategory);

                // SaveChanges inserts the new category and fills in its Id.
                dbContext.SaveChanges();

                return storedProductCategory;
            }
        }

        /// <summary>
        /// The dbContext argument is not used: Store runs on its own context and commits
        /// independently of the caller's pending changes. A null category gives 0.
        /// </summary>
        public static int GetId(ProductCategory receivedProductCategory, ErpDatabaseContainer dbContext)
        {
            if (receivedProductCategory == null)
                return 0;

            return Store(receivedProductCategory)?.Id ?? 0;
        }

        public static int? TryGetId(ProductCategory receivedProductCategory, ErpDatabaseContainer dbContext)
        {
            if (receivedProductCategory == null)
                return null;

            // Both a null category and a zero id come back as null.
            var Id = GetId(receivedProductCategory, dbContext);
            if (MathExtensions.IsNullOrZero(Id)) return null;

            return Id;
        }
    }
}
