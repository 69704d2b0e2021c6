/*
 * Maps a single transaction row between the domain ProductTransactionRow and its MelsaNex object
 * model, field by field in both directions. Decode and Encode cover the same set of fields in the
 * same order. Each related object, such as product, production and purchase order rows, category,
 * VAT, Conai codification, certification, delivery and the three measure units, goes to its own
 * parser. ProductTransactionMelsaNexParser calls Decode for each received row and Encode for each
 * row it sends after filtering. Database lookups and persistence of rows happen in that parser's
 * _setProductTransactionRows, not here.
 */
using ERP.Database;
using ERP.Serialization.MelsaNex.ObjectModels;

namespace ERP.Serialization.MelsaNex.Parsers
{
    /// <summary>
    /// Holds only static methods and no fields, deriving from Domain.BaseMelsaNexParser like the
    /// header parser.
    /// </summary>
    public class ProductTransactionRowMelsaNexParser : Domain.BaseMelsaNexParser
    {
        /// <summary>
        /// Turns one received row model into an unattached ProductTransactionRow whose references
        /// are decoded objects rather than ids. ProductTransactionMelsaNexParser.Decode calls this
        /// for each received row. _setProductTransactionRows later resolves those objects to ids
        /// with GetId or TryGetId inside its own database context, so nothing here touches the
        /// database.
        /// </summary>
        public static ProductTransactionRow Decode(ProductTransactionRowObjectModel ProductTransactionRowObjectModel)
        {
            // A null model yields null rather than an empty row.
            if (ProductTransactionRowObjectModel == null) return null;

            // Scalar fields are copied as received, and related objects are decoded as objects
            // with no ids set, so the row is tied to no database record until Store resolves them.
            // RowNumber is the key that _setProductTransactionRows matches stored rows on.
            // PurchaseOrderRow and IsPalletMovement are decoded here but never copied by
            // _setProductTransactionRows, and ProductionOrderRow, Product, ProductCategory and
            // Delivery are read there only when a new stored row is created. Delivery is decoded
            // with the same true flag that Encode passes, so both directions call
            // DeliveryMelsaNexParser the same way.
            return new ProductTransactionRow()
            {
                RowNumber = ProductTransactionRowObjectModel.rowNumber,

                ProductionOrderRow = ProductionOrderRowMelsaNexParser.Decode(ProductTransactionRowObjectModel.productionOrderRow),
                PurchaseOrderRow = PurchaseOrderRowMelsaNexParser.Decode(ProductTransactionRowObjectModel.purchaseOrderRow),
                IsClosed = ProductTransactionRowObjectModel.isClosed,
                Product = ProductMelsaNexParser.Decode(ProductTransactionRowObjectModel.product),
                Description1 = ProductTransactionRowObjectModel.description1,
                Description2 = ProductTransactionRowObjectModel.description2,
                Description3 = ProductTransactionRowObjectModel.description3,
                Dimension1 = ProductTransactionRowObjectModel.dimension1,
                Dimension2 = ProductTransactionRowObjectModel.dimension2,
                Dimension3 = ProductTransactionRowObjectModel.dimension3,
                MainQuantity = ProductTransactionRowObjectModel.mainQuantity,
                AlternativeQuantity = ProductTransactionRowObjectModel.alternativeQuantity,
                InvoiceQuantity = ProductTransactionRowObjectModel.invoiceQuantity,
                UdcNumber = ProductTransactionRowObjectModel.udcNumber,
                Discount1 = ProductTransactionRowObjectModel.discount1,
                Discount2 = ProductTransactionRowObjectModel.discount2,
                Grammage = ProductTransactionRowObjectModel.grammage,
                ProductCategory = ProductCategoryMelsaNexParser.Decode(ProductTransactionRowObjectModel.productCategory),
                Vat = VatMelsaNexParser.Decode(ProductTransactionRowObjectModel.vat),
                ConaiCodification = ConaiMelsaNexParser.Decode(ProductTransactionRowObjectModel.conai),
                ConaiWeight = ProductTransactionRowObjectModel.conaiWeight,
                Certification = CertificationMelsaNexParser.Decode(ProductTransactionRowObjectModel.certification),
                IsPalletMovement = ProductTransactionRowObjectModel.isPalletMovement,
                CostPerUnit = ProductTransactionRowObjectModel.costPerUnit,
                ExpensePerUnit = ProductTransactionRowObjectModel.expensePerUnit,
                PreExpensePerUnit = ProductTransactionRowObjectModel.preExpensePerUnit,
                Delivery = DeliveryMelsaNexParser.Decode(ProductTransactionRowObjectModel.delivery, true),
                ConaiPriceDate = ProductTransactionRowObjectModel.conaiPriceDate,
                ExpirationDate = ProductTransactionRowObjectModel.expirationDate,
                MainMeasureUnit = MeasureUnitMelsaNexParser.Decode(ProductTransactionRowObjectModel.mainMeasureUnit),
                AlternativeMeasureUnit = MeasureUnitMelsaNexParser.Decode(ProductTransactionRowObjectModel.alternativeMeasureUnit),
                InvoiceMeasureUnit = MeasureUnitMelsaNexParser.Decode(ProductTransactionRowObjectModel.invoiceMeasureUnit),
                ValuePerUnit = ProductTransactionRowObjectModel.valuePerUnit,
                InvoiceValuePerUnit = ProductTransactionRowObjectModel.invoiceValuePerUnit,
                IsAssembled = ProductTransactionRowObjectModel.isAssembled
            };
        }

        /// <summary>
        /// Mirrors Decode as an expression-bodied method: null gives null; otherwise a new model is
        /// filled with the same fields in the same order, and each related object goes to its own
        /// parser's Encode. A field handled in only one of the two methods is lost on a decode and
        /// encode round trip, so the two lists have to change together. No filtering happens here.
        /// ProductTransactionMelsaNexParser.Encode skips deleted and descriptive rows before
        /// calling this, but a direct caller gets every row it passes, deleted or not. Delivery is
        /// encoded with the same true flag that Decode uses.
        /// </summary>
        public static ProductTransactionRowObjectModel Encode(ProductTransactionRow entity) => entity == null ? null : new ProductTransactionRowObjectModel()
                                                                                                                             {
                                                                                                                                 rowNumber = entity.RowNumber,
                                                                                                                                 productionOrderRow = ProductionOrderRowMelsaNexParser.Encode(entity.ProductionOrderRow),
                                                                                                                                 purchaseOrderRow = PurchaseOrderRowMelsaNexParser.Encode(entity.PurchaseOrderRow),
                                                                                                                                 isClosed = entity.IsClosed,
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
                                                                                                                                 udcNumber = entity.UdcNumber,
                                                                                                                                 discount1 = entity.Discount1,
                                                                                                                                 discount2 = entity.Discount2,
                                                                                                                                 grammage = entity.Grammage,
                                                                                                                                 productCategory = ProductCategoryMelsaNexParser.Encode(entity.ProductCategory),
                                                                                                                                 vat = VatMelsaNexParser.Encode(entity.Vat),
                                                                                                                                 conai = ConaiMelsaNexParser.Encode(entity.ConaiCodification),
                                                                                                                                 conaiWeight = entity.ConaiWeight,
                                                                                                                                 certification = CertificationMelsaNexParser.Encode(entity.Certification),
                                                                                                                                 isPalletMovement = entity.IsPalletMovement,
                                                                                                                                 costPerUnit = entity.CostPerUnit,
                                                                                                                                 expensePerUnit = entity.ExpensePerUnit,
                                                                                                                                 preExpensePerUnit = entity.PreExpensePerUnit,
                                                                                                                                 delivery = DeliveryMelsaNexParser.Encode(entity.Delivery, true),
                                                                                                                                 conaiPriceDate = entity.ConaiPriceDate,
                                                                                                                                 expirationDate = entity.ExpirationDate,
                                                                                                                                 mainMeasureUnit = MeasureUnitMelsaNexParser.Encode(entity.MainMeasureUnit),
                                                                                                                                 alternativeMeasureUnit = MeasureUnitMelsaNexParser.Encode(entity.AlternativeMeasureUnit),
                                                                                                                                 invoiceMeasureUnit = MeasureUnitMelsaNexParser.Encode(entity.InvoiceMeasureUnit),
                                                                                                                                 valuePerUnit = entity.ValuePerUnit,
                                                                                                                                 invoiceValuePerUnit = entity.InvoiceValuePerUnit,
                                                                                                                                 isAssembled = entity.IsAssembled
                                                                                                                             };
    }
}
