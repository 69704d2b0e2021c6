/*
 * Converts the routing steps of a production order row between ProductionOrderRowRouting and its
 * object model. Only the sequence and the input and output numbers are copied directly. The
 * machine and the two product groups go through their own parsers, the same ones the BOM routing
 * parser uses. No pallet or packing data is mapped.
 */
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Serialization.MelsaNex.Parsers
{
    using ERP.Database;
    using ERP.Domain;
    using ERP.Serialization.MelsaNex.ObjectModels;

    public class ProductionOrderRowRoutingMelsaNexParser : BaseMelsaNexParser
    {
        /// <summary>
        /// Decode
        /// </summary>
        /// <param name="ProductionOrderRowRoutingObjectModel"></param>
        /// <returns></returns>
        public static ProductionOrderRowRouting Decode(
            ERP.Serialization.MelsaNex.ObjectModels.ProductionOrderRowRoutingObjectModel ProductionOrderRowRoutingObjectModel)
        {
            // A null model gives null.
            if (ProductionOrderRowRoutingObjectModel == null)
            { return null; }

            // The model's machine, productGroupIn and productGroupOut fields map onto Machine,
            // ProductGroupIn and ProductGroupOut. No Id is set from the model.
            return new ProductionOrderRowRouting()

                    {
                        Sequence = ProductionOrderRowRoutingObjectModel.sequence,
                        NumberIn = ProductionOrderRowRoutingObjectModel.numberIn,
                        NumberOut = ProductionOrderRowRoutingObjectModel.numberOut,
                        Machine = MachineMelsaNexParser.Decode(ProductionOrderRowRoutingObjectModel.machine),
                        ProductGroupIn = ProductGroupMelsaNexParser.Decode(ProductionOrderRowRoutingObjectModel.productGroupIn),
                        ProductGroupOut = ProductGroupMelsaNexParser.Decode(ProductionOrderRowRoutingObjectModel.productGroupOut)
                    };
        }

        /// <summary>
        /// Encode
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public static ERP.Serialization.MelsaNex.ObjectModels.ProductionOrderRowRoutingObjectModel Encode(ProductionOrderRowRouting entity)
        {
            if (entity == null)
            { return null; }

            // Encode writes exactly the six fields Decode reads, so a round trip keeps the
            // sequence, the two numbers and the three nested references and nothing else.
            return new ERP.Serialization.MelsaNex.ObjectModels.ProductionOrderRowRoutingObjectModel()
            {
                sequence = entity.Sequence,
                numberIn = entity.NumberIn,
                numberOut = entity.NumberOut,
                machine = MachineMelsaNexParser.Encode(entity.Machine),
                productGroupIn = ProductGroupMelsaNexParser.Encode(entity.ProductGroupIn),
                productGroupOut = ProductGroupMelsaNexParser.Encode(entity.ProductGroupOut)
            };
        }
    }
}
