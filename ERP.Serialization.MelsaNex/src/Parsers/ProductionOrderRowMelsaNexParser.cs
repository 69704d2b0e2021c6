/*
 * Converts production order rows, with their routings, between the MelsaNex object model and the
 * domain entity, and finds a stored row's id. Decode and Encode map scalar fields directly and
 * pass the order, product, certification, declaration, quality and routings mode to their own
 * parsers. The order is always converted with the flag false. Routings are converted one by one
 * after the row itself. GetId identifies a row by row number, job number and order document
 * number, and TryGetId wraps it.
 */
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Serialization.MelsaNex.ObjectModels;

namespace ERP.Serialization.MelsaNex.Parsers
{
    public class ProductionOrderRowMelsaNexParser: BaseMelsaNexParser
    {
        /// <summary>
        /// Each nested parser receives its part of the model; those shown here return null for null
        /// input, so a missing product comes back as a null Product.
        /// </summary>
        public static ProductionOrderRow Decode(ProductionOrderRowObjectModel ProductionOrderRowObjectModel)
        {
            if (ProductionOrderRowObjectModel == null) return null;
            var result = new ProductionOrderRow
            {
                Order = OrderMelsaNexParser.Decode(ProductionOrderRowObjectModel.order, false),
                Product = ProductMelsaNexParser.Decode(ProductionOrderRowObjectModel.product),
                JobNumber = ProductionOrderRowObjectModel.jobNumber,
                RowNumber = ProductionOrderRowObjectModel.rowNumber,
                Quantity = ProductionOrderRowObjectModel.quantity,
                ProductionDate = ProductionOrderRowObjectModel.productionDate,
                CustomerReference = ProductionOrderRowObjectModel.customerReference,
                CustomerReferenceRow = ProductionOrderRowObjectModel.customerReferenceRow,
                CustomerReferenceDate = ProductionOrderRowObjectModel.customerReferenceDate,
                IsClosed = ProductionOrderRowObjectModel.isClosed,
                Certification = CertificationMelsaNexParser.Decode(ProductionOrderRowObjectModel.certification),
                Declaration = DeclarationMelsaNexParser.Decode(ProductionOrderRowObjectModel.declaration),
                Quality = QualityMelsaNexParser.Decode(ProductionOrderRowObjectModel.quality),
                ProductionOrderRowRoutingsModeIdComboBoxItem = ComboBoxItemMelsaNexParser.Decode(ProductionOrderRowObjectModel.productionOrderRowRoutingsMode),
                SheetWidth = ProductionOrderRowObjectModel.sheetWidth,
                SheetLength = ProductionOrderRowObjectModel.sheetLength,
                ThirdPartyCustomerName = ProductionOrderRowObjectModel.thirdPartyCustomerName,
                ThirdPartyCustomerAddress = ProductionOrderRowObjectModel.thirdPartyCustomerAddress,
                ThirdPartyCustomerLocation = ProductionOrderRowObjectModel.thirdPartyCustomerLocation
            };
            // The model's routings must not be null here, since a foreach over a null collection
            // throws. Routings are added in the order the model lists them.
            foreach (var currentRouting in ProductionOrderRowObjectModel.routings)
            {
                result.ProductionOrderRowRoutings.Add(ProductionOrderRowRoutingMelsaNexParser.Decode(currentRouting));
            }
            return result;
        }

        /// <summary>
        /// Encode mirrors Decode field by field. The row's own Id is not written to the model,
        /// unlike product encoding.
        /// </summary>
        public static ProductionOrderRowObjectModel Encode(ProductionOrderRow entity)
        {
            if (entity == null) return null;
            var result = new ProductionOrderRowObjectModel
            {
                order = OrderMelsaNexParser.Encode(entity.Order, false),
                product = ProductMelsaNexParser.Encode(entity.Product),
                jobNumber = entity.JobNumber,
                rowNumber = entity.RowNumber,
                quantity = entity.Quantity,
                customerReference = entity.CustomerReference,
                customerReferenceRow = entity.CustomerReferenceRow,
                customerReferenceDate = entity.CustomerReferenceDate,
                productionDate = entity.ProductionDate,
                isClosed = entity.IsClosed,
                certification = CertificationMelsaNexParser.Encode(entity.Certification),
                declaration = DeclarationMelsaNexParser.Encode(entity.Declaration),
                quality = QualityMelsaNexParser.Encode(entity.Quality),
                productionOrderRowRoutingsMode = ComboBoxItemMelsaNexParser.Encode(entity.ProductionOrderRowRoutingsModeIdComboBoxItem),
                sheetWidth = entity.SheetWidth,
                sheetLength = entity.SheetLength,
                thirdPartyCustomerName = entity.ThirdPartyCustomerName,
                thirdPartyCustomerAddress = entity.ThirdPartyCustomerAddress,
                thirdPartyCustomerLocation = entity.ThirdPartyCustomerLocation
            };
            // Deleted routings are left out and the rest go out sorted by Sequence, so the model's
            // list order carries the routing sequence.
            foreach (var currentRouting in entity.ProductionOrderRowRoutings.Where(x => !x.IsDeleted).OrderBy(x => x.Sequence))
            {
                result.routings.Add(ProductionOrderRowRoutingMelsaNexParser.Encode(currentRouting));
            }
            return result;
        }

        /// <summary>
        /// The received row must carry an Order, since its DocumentNumber is read for the match.
        /// The first non-deleted row matching all three keys is loaded and its Id returned. No
        /// match gives 0, and unlike the product parser nothing is inserted.
        /// </summary>
        public static int GetId(ProductionOrderRow receivedProductionOrderRow, ErpDatabaseContainer dbContext)
        {
            if (receivedProductionOrderRow == null) return 0;
            return dbContext.ProductionOrderRows.Where(x => x.RowNumber == receivedProductionOrderRow.RowNumber && 
                                                            x.JobNumber == receivedProductionOrderRow.JobNumber && 
                                                            x.Order.DocumentNumber == receivedProductionOrderRow.Order.DocumentNumber && 
                                                            !x.IsDeleted)
                                                .FirstOrDefault()?.Id ?? 0;
        }

        /// <summary>
        /// Returns null for a null row, or when IsNullOrZero holds for GetId's result; otherwise
        /// returns the id.
        /// </summary>
        public static int? TryGetId(ProductionOrderRow receivedProductionOrderRow, ErpDatabaseContainer dbContext)
        {
            if (receivedProductionOrderRow == null) return null;
            int id = GetId(receivedProductionOrderRow, dbContext);
            return ((int?)id).IsNullOrZero() ? null : (int?)id;
        }
    }
}
