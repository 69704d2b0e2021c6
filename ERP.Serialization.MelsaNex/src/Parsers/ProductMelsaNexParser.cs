/*
 * Converts products between the MelsaNex object model and the domain entity, and persists received
 * products. Decode and Encode map scalar fields directly and hand each referenced entity (VAT,
 * Conai, group, category, quality, measure units, status) to that entity's parser. Store looks for
 * an existing product by code and group code and inserts one if none exists. GetId and TryGetId go
 * through Store, so asking for an id can add a product to the database.
 */
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Serialization.MelsaNex.ObjectModels;

namespace ERP.Serialization.MelsaNex.Parsers
{
    public class ProductMelsaNexParser
    {
        /// <summary>
        /// No Id is copied here; the decoded product is matched to a stored row only later, by code
        /// and group code, in Store.
        /// </summary>
        public static Product Decode(ProductObjectModel productObjectModel)
        {
            if (productObjectModel == null) return null;
            return new Product
            {
                Code = productObjectModel.code,
                ExternalCode = productObjectModel.externalCode,
                Description1 = productObjectModel.description1,
                Description2 = productObjectModel.description2,
                Description3 = productObjectModel.description3,
                ConaiWeight = productObjectModel.conaiWeight,
                Dimension1 = productObjectModel.dimension1,
                Dimension2 = productObjectModel.dimension2,
                Dimension3 = productObjectModel.dimension3,
                Grammage = productObjectModel.grammage,
                Vat = VatMelsaNexParser.Decode(productObjectModel.vat),
                ConaiCodification = ConaiMelsaNexParser.Decode(productObjectModel.conai),
                ProductGroup = ProductGroupMelsaNexParser.Decode(productObjectModel.productGroup),
                ProductCategory = ProductCategoryMelsaNexParser.Decode(productObjectModel.productCategory),
                Quality = QualityMelsaNexParser.Decode(productObjectModel.quality),
                MainMeasureUnit = MeasureUnitMelsaNexParser.Decode(productObjectModel.mainMeasureUnit),
                AlternativeMeasureUnit = MeasureUnitMelsaNexParser.Decode(productObjectModel.alternativeMeasureUnit),
                ProductStatus = ProductStatusMelsaNexParser.Decode(productObjectModel.status)
            };
        }

        /// <summary>
        /// Unlike Decode, Encode carries the database Id out, in dynaassemblyid.
        /// </summary>
        public static ProductObjectModel Encode(Product entity)
        {
            if (entity == null) return null;
            return new ProductObjectModel
            {
                dynaassemblyid = entity.Id,
                code = entity.Code,
                externalCode = entity.ExternalCode,
                description1 = entity.Description1,
                description2 = entity.Description2,
                description3 = entity.Description3,
                mainMeasureUnit = MeasureUnitMelsaNexParser.Encode(entity.MainMeasureUnit),
                alternativeMeasureUnit = MeasureUnitMelsaNexParser.Encode(entity.AlternativeMeasureUnit),
                conaiWeight = entity.ConaiWeight,
                dimension1 = entity.Dimension1,
                dimension2 = entity.Dimension2,
                dimension3 = entity.Dimension3,
                grammage = entity.Grammage,
                vat = VatMelsaNexParser.Encode(entity.Vat),
                conai = ConaiMelsaNexParser.Encode(entity.ConaiCodification),
                productGroup = ProductGroupMelsaNexParser.Encode(entity.ProductGroup),
                productCategory = ProductCategoryMelsaNexParser.Encode(entity.ProductCategory),
                quality = QualityMelsaNexParser.Encode(entity.Quality),
                status = ProductStatusMelsaNexParser.Encode(entity.ProductStatus)
            };
        }

        /// <summary>
        /// Decodes first, so a null model passes through to the null check of the overload below
        /// and returns null.
        /// </summary>
        public static Product Store(ProductObjectModel productObjectModel)
        {
            return Store(Decode(productObjectModel));
        }

        /// <summary>
        /// Opens its own context on the selected connection string and disposes it before
        /// returning, so the returned product is not tracked by any context the caller holds.
        /// </summary>
        public static Product Store(Product receivedProduct)
        {
            if (receivedProduct == null) return null;
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                dbContext.Configuration.LazyLoadingEnabled = true;
                // This is null when the product has no group. The receivedGroupCode != null term
                // then makes the query match nothing, so a product without a group code is always
                // inserted as new.
                var receivedGroupCode = receivedProduct.ProductGroup?.Code;
                var product = dbContext.Products.Where(x => 
                                                            x.Code == receivedProduct.Code && 
                                                            receivedGroupCode != null &&
                                                            x.ProductGroup.Code == receivedGroupCode && 
                                                            !x.IsDeleted).FirstOrDefault();
                // An existing match is returned as it is: received fields are not written onto it
                // and nothing is saved.
                if (product == null)
                {
                    product = new Product();
                    // Each reference id is resolved by code through its parser's GetId on this
                    // same context before the insert. A group with no match gives ProductGroupId
                    // 0.
                    product.ProductGroupId = ProductGroupMelsaNexParser.GetId(receivedProduct.ProductGroup, dbContext);
                    product.Code = receivedProduct.Code;
                    product.ExternalCode = receivedProduct.Code;
                    product.Description1 = receivedProduct.Description1;
                    product.Description2 = receivedProduct.Description2;
                    product.Description3 = receivedProduct.Description3;
                    product.Dimension1 = receivedProduct.Dimension1;
                    product.Dimension2 = receivedProduct.Dimension2;
                    product.Dimension3 = receivedProduct.Dimension3;
                    product.MainMeasureUnitId = MeasureUnitMelsaNexParser.GetId(receivedProduct.MainMeasureUnit, dbContext);
                    product.AlternativeMeasureUnitId = MeasureUnitMelsaNexParser.GetId(receivedProduct.AlternativeMeasureUnit, dbContext);
                    product.VatId = VatMelsaNexParser.GetId(receivedProduct.Vat, dbContext);
                    product.StatusId = ProductStatusMelsaNexParser.GetId(receivedProduct.ProductStatus, dbContext);
                    product.Grammage = 0;
                    dbContext.Products.Add(product);
                    // Saved right away so the database assigns the Id that GetId reads from the
                    // returned product.
                    dbContext.SaveChanges();
                }
                return product;
            }
        }

        /// <summary>
        /// Calls Store, so an unknown product is inserted as a side effect, and the stored or newly
        /// inserted product's Id is returned. A null product gives 0.
        /// </summary>
        public static int GetId(Product receivedProduct, ErpDatabaseContainer dbContext)
        {
            if (receivedProduct == null) return 0;
            return Store(receivedProduct)?.Id ?? 0;
        }

        /// <summary>
        /// Returns null for a null product, or when IsNullOrZero holds for the id from GetId;
        /// otherwise returns the id.
        /// </summary>
        public static int? TryGetId(Product receivedProduct, ErpDatabaseContainer dbContext)
        {
            if (receivedProduct == null) return null;
            int id = GetId(receivedProduct, dbContext);
            return ((int?)id).IsNullOrZero() ? null : (int?)id;
        }
    }
}
