/*
 * Maps a purchase order row between PurchaseOrderRow and PurchaseOrderRowObjectModel. Scalar
 * fields are copied directly: the three descriptions, three dimensions and three quantities. Each
 * referenced object is handed to its own parser: the parent purchase order, the production order
 * row, the product and the three measure units. A row therefore carries its whole header,
 * including the supplier, with it. Nothing here touches the database, and a null argument gives
 * null in both directions.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Serialization.MelsaNex.ObjectModels;

namespace ERP.Serialization.MelsaNex.Parsers
{
    public class PurchaseOrderRowMelsaNexParser : BaseMelsaNexParser
    {
        /// <summary>
        /// Each of the three quantities is paired by name with one of the three measure units
        /// (main, alternative, invoice). Keep these pairs aligned when adding fields, because
        /// Encode writes them back with the same pairing.
        /// </summary>
        public static PurchaseOrderRow Decode(PurchaseOrderRowObjectModel PurchaseOrderRowObjectModel)
        {
            if (PurchaseOrderRowObjectModel == null) return null;

            return new PurchaseOrderRow
            {
                PurchaseOrder = PurchaseOrderMelsaNexParser.Decode(PurchaseOrderRowObjectModel.purchaseOrder),
                ProductionOrderRow = ProductionOrderRowMelsaNexParser.Decode(PurchaseOrderRowObjectModel.productionOrderRow),
                Product = ProductMelsaNexParser.Decode(PurchaseOrderRowObjectModel.product),
                Description1 = PurchaseOrderRowObjectModel.description1,
                Description2 = PurchaseOrderRowObjectModel.description2,
                Description3 = PurchaseOrderRowObjectModel.description3,
                Dimension1 = PurchaseOrderRowObjectModel.dimension1,
                Dimension2 = PurchaseOrderRowObjectModel.dimension2,
                Dimension3 = PurchaseOrderRowObjectModel.dimension3,
                MainQuantity = PurchaseOrderRowObjectModel.mainQuantity,
                AlternativeQuantity = PurchaseOrderRowObjectModel.alternativeQuantity,
                InvoiceQuantity = PurchaseOrderRowObjectModel.invoiceQuantity,
                MainMeasureUnit = MeasureUnitMelsaNexParser.Decode(PurchaseOrderRowObjectModel.mainMeasureUnit),
                AlternativeMeasureUnit = MeasureUnitMelsaNexParser.Decode(PurchaseOrderRowObjectModel.alternativeMeasureUnit),
                InvoiceMeasureUnit = MeasureUnitMelsaNexParser.Decode(PurchaseOrderRowObjectModel.invoiceMeasureUnit),
              };
        }

        /// <summary>
        /// Inverse of Decode: every field Decode reads is written back here under the same name and
        /// pairing, so a decoded row re-encodes to the same values for the directly copied fields.
        /// </summary>
        public static PurchaseOrderRowObjectModel Encode(PurchaseOrderRow entity)
        {
            if (entity == null) return null;
            return new PurchaseOrderRowObjectModel
            {
                purchaseOrder = PurchaseOrderMelsaNexParser.Encode(entity.PurchaseOrder),
                productionOrderRow = ProductionOrderRowMelsaNexParser.Encode(entity.ProductionOrderRow),
                product = ProductMelsaNexParser.Encode(entity.Product),
                description1 = entity.Description1,
                description2 = entity.Description2,
                description3 = entity.Description3,
                dimension1 = entity.Dimension1,
                dimension2 = entity.Dimension2,
                dimension3 = entity.Dimension3,
                mainQuantity = entity.MainQuantity,
                alternativeQuantity = entity.AlternativeQuantity,
                invoiceQuantity = entity.InvoiceQuantity,
                mainMeasureUnit = MeasureUnitMelsaNexParser.Encode(entity.MainMeasureUnit),
                alternativeMeasureUnit = MeasureUnitMelsaNexParser.Encode(entity.AlternativeMeasureUnit),
                invoiceMeasureUnit = MeasureUnitMelsaNexParser.Encode(entity.InvoiceMeasureUnit),
            };
        }

    }
}
