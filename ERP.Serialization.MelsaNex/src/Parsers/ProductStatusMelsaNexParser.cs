/*
 * Converts product statuses between MelsaNex object models and domain entities and stores them.
 * Decode and Encode map Code, Description and IsDefault. Store looks up a live row by Code through
 * a context it opens itself, adds a row if none exists, overwrites Description and IsDefault, and
 * saves. GetId and TryGetId obtain the Id through Store, so asking for an Id also writes the
 * received status.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Serialization.MelsaNex.ObjectModels;
using System.Data.Entity;
using System.Linq;

namespace ERP.Serialization.MelsaNex.Parsers
{
    public class ProductStatusMelsaNexParser : BaseMelsaNexParser
    {
        public static ProductStatus Decode(ProductStatusObjectModel ProductStatusObjectModel)
        {
            if (ProductStatusObjectModel == null)
            {
                return null;
            }
            return new ProductStatus
            {
                Code = ProductStatusObjectModel.code,
                Description = ProductStatusObjectModel.description,
                IsDefault = ProductStatusObjectModel.isDefault
            };
        }


        public static ProductStatusObjectModel Encode(ProductStatus entity)
        {
            if (entity == null) { return null; }
            return new ProductStatusObjectModel
            {
                code = entity.Code,
                description = entity.Description,
                isDefault = entity.IsDefault
            };
        }


        /// <summary>
        /// Decodes first, so a null model gives a null result without touching the database.
        /// </summary>
        public static ProductStatus Store(ProductStatusObjectModel productStatusObjectModel)
        {
            return Store(Decode(productStatusObjectModel));
        }


        public static ProductStatus Store(ProductStatus receivedProductStatus)
        {
            if (receivedProductStatus == null)
            {
                return null;
            }

            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Rows marked deleted are ignored, so a Code held only by a deleted row gets a new
                // row.
                var existingProductStatus = dbContext.ProductStatus.Where(x => x.Code == receivedProductStatus.Code && !x.IsDeleted).FirstOrDefault();

                if (existingProductStatus == null)
                {
                    existingProductStatus = new ProductStatus { Code = receivedProductStatus.Code };
                    // The entity is added before its fields are assigned. Because the context
                    // tracks the instance, the assignments below go into the insert.
                    dbContext.ProductStatus.Add(existingProductStatus);
                }

                existingProductStatus.Description = receivedProductStatus.Description;
                // IsDefault is copied as received, and no other status row is touched here.
                existingProductStatus.IsDefault = receivedProductStatus.IsDefault;
                dbContext.SaveChanges();
                return existingProductStatus;
            }
        }


        public static int GetId(ProductStatus receivedProductStatus, ErpDatabaseContainer dbContext)
        {
            if (receivedProductStatus == null)
            {
                return 0;
            }
            else
            {
                // Every non-null status is saved through Store before its Id is returned.
                return Store(receivedProductStatus)?.Id ?? 0;
            }            
        }


        public static int? TryGetId(ProductStatus receivedProductStatus, ErpDatabaseContainer dbContext)
        {
            if (receivedProductStatus == null) { return null; }
            int id = GetId(receivedProductStatus, dbContext);

            // A 0 Id is passed on as null.
            if (MathExtensions.IsNullOrZero(id))
            {
                return null;
            }

            return id;
        }
    }
}
