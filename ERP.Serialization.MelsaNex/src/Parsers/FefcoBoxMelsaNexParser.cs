/*
 * Converts FefcoBox records between their MelsaNex object model and the domain entity, and
 * resolves a received box to a database Id. Decode and Encode carry only Code and Description.
 * GetId returns the Id of the first live row with the same Code. Otherwise it inserts a new row
 * built from the received entity, resolving the product category through
 * ProductCategoryMelsaNexParser on the same context.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Serialization.MelsaNex.ObjectModels;
using System.Data.Entity;
using System.Linq;

namespace ERP.Serialization.MelsaNex.Parsers
{
    public class FefcoBoxMelsaNexParser : BaseMelsaNexParser
    {
        public static FefcoBox Decode(FefcoBoxObjectModel FefcoBoxObjectModel)
        {
            if (FefcoBoxObjectModel == null)
            {
                return null;
            }
            return new FefcoBox
            {
                Code = FefcoBoxObjectModel.code,
                Description = FefcoBoxObjectModel.description
            };
        }


        public static FefcoBoxObjectModel Encode(FefcoBox entity)
        {
            if (entity == null) { return null; }
            return new FefcoBoxObjectModel
            {
                code = entity.Code,
                description = entity.Description
            };
        }


        public static int GetId(FefcoBox receivedFefcoBox, ErpDatabaseContainer dbContext)
        {
            if (receivedFefcoBox == null)
            {
                return 0;
            }

            // 0 here means no live row has this Code. An existing row is returned unchanged,
            // whatever the received fields hold.
            int existingFefcoBoxId = dbContext.FefcoBoxes
                .Where(x => x.Code == receivedFefcoBox.Code && !x.IsDeleted)
                .Select(x => x.Id)
                .FirstOrDefault();

            if (!MathExtensions.IsNullOrZero(existingFefcoBoxId))
            {
                return existingFefcoBoxId;
            }

            FefcoBox newFefcoBox = new FefcoBox();
            newFefcoBox.Code = receivedFefcoBox.Code;
            newFefcoBox.Description = receivedFefcoBox.Description;
            // A missing Base64 is stored as an empty string rather than null.
            newFefcoBox.Base64 = receivedFefcoBox.Base64 ?? string.Empty;
            newFefcoBox.Flap = receivedFefcoBox.Flap;
            newFefcoBox.IsGlued = receivedFefcoBox.IsGlued;
            newFefcoBox.FormatChangeOption = receivedFefcoBox.FormatChangeOption;
            // The category is resolved on the same context before the box is added.
            newFefcoBox.ProductCategoryId = _getProductCategoryId(receivedFefcoBox.ProductCategory, dbContext);

            dbContext.FefcoBoxes.Add(newFefcoBox);
            dbContext.SaveChanges();

            return newFefcoBox.Id;
        }


        /// <summary>
        /// Returns null for a missing category, so the box is saved without one. Otherwise it hands
        /// the lookup to ProductCategoryMelsaNexParser.GetId.
        /// </summary>
        private static int? _getProductCategoryId(ProductCategory productCategory, ErpDatabaseContainer dbContext)
        {
            if (productCategory == null)
            {
                return null;
            }

            return ProductCategoryMelsaNexParser.GetId(productCategory, dbContext);
        }
    }
}
