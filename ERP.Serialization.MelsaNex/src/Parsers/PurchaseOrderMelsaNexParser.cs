/*
 * Converts purchase orders in both directions between the PurchaseOrder entity and
 * PurchaseOrderObjectModel. Document number and date are copied as they are, and the supplier is
 * passed through SupplierMelsaNexParser. A null input in either direction gives null, and no
 * database lookup happens here.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Serialization.MelsaNex.ObjectModels;

namespace ERP.Serialization.MelsaNex.Parsers
{
    public class PurchaseOrderMelsaNexParser : BaseMelsaNexParser
    {
        public static PurchaseOrder Decode(PurchaseOrderObjectModel PurchaseOrderObjectModel)
        {
            if (PurchaseOrderObjectModel == null) return null;


            return new PurchaseOrder
            {

                Supplier = SupplierMelsaNexParser.Decode(PurchaseOrderObjectModel.Supplier),
                DocumentNumber = PurchaseOrderObjectModel.DocumentNumber,
                DocumentDate = PurchaseOrderObjectModel.DocumentDate
            };
        }

        /// <summary>
        /// Encode mirrors Decode field for field, so an entity that is encoded and decoded again
        /// keeps its document number and date.
        /// </summary>
        public static PurchaseOrderObjectModel Encode(PurchaseOrder entity)
        {
            if (entity == null) return null;
            return new PurchaseOrderObjectModel
            {

                Supplier = SupplierMelsaNexParser.Encode(entity.Supplier),
                DocumentNumber = entity.DocumentNumber,
                DocumentDate = entity.DocumentDate

            };
        }

    }
}
