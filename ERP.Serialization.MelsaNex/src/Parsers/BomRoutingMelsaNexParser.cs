/*
 * Converts bill-of-materials routing steps between the domain BomRouting entity and
 * BomRoutingObjectModel, in both directions. Decode and Encode copy the same thirteen scalar
 * fields one to one. They hand the four nested references (the two product groups, the machine and
 * the pallet type) to the parsers for those types, so a routing is converted together with
 * whatever those parsers produce for its children. Neither direction carries an Id, and nothing
 * here touches the database.
 */
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Serialization.MelsaNex.Parsers
{
    using ERP.Database;
    using ERP.Domain;
    using ERP.Serialization.MelsaNex.ObjectModels;

    /// <summary>
    /// Holds only static methods. The two methods mirror each other field for field, so a field
    /// added to one initializer must also be added to the other, or it is lost on a round trip.
    /// </summary>
    public class BomRoutingMelsaNexParser : BaseMelsaNexParser
    {
        /// <summary>
        /// Decode
        /// </summary>
        /// <param name="bomRoutingObjectModel"></param>
        /// <returns></returns>
        public static BomRouting Decode(
            ERP.Serialization.MelsaNex.ObjectModels.BomRoutingObjectModel bomRoutingObjectModel)
        {
            // A null model yields null rather than an empty entity, so a caller decoding an
            // optional routing can pass the reference straight through.
            if (bomRoutingObjectModel == null)
            { return null; }

            // The nested parsers run in the order the properties are written here, and an
            // exception from any of them propagates out of Decode before a routing is returned.
            return new BomRouting()

                    {
                        Sequence = bomRoutingObjectModel.sequence,
                        NumberIn = bomRoutingObjectModel.numberIn,
                        NumberOut = bomRoutingObjectModel.numberOut,
                        IsPalletWrapped = bomRoutingObjectModel.isPalletWrapped,
                        IsPalletStrapped = bomRoutingObjectModel.isPalletStrapped,
                        PalletOverallWidth = bomRoutingObjectModel.palletOverallWidth,
                        PalletOverallLength = bomRoutingObjectModel.palletOverallLength,
                        PalletOverallHeight = bomRoutingObjectModel.palletOverallHeight,
                        PalletSchema = bomRoutingObjectModel.palletSchema,
                        QuantityPerBundle = bomRoutingObjectModel.quantityPerBundle,
                        BundlesPerLayer = bomRoutingObjectModel.bundlesPerLayer,
                        LayersPerPallet = bomRoutingObjectModel.layersPerPallet,
                        QuantityPerPallet = bomRoutingObjectModel.quantityPerPallet,
                        ProductGroupIn = ProductGroupMelsaNexParser.Decode(bomRoutingObjectModel.productGroupIn),
                        ProductGroupOut = ProductGroupMelsaNexParser.Decode(bomRoutingObjectModel.productGroupOut),
                        Machine = MachineMelsaNexParser.Decode(bomRoutingObjectModel.machine),
                        PalletType = PalletTypeMelsaNexParser.Decode(bomRoutingObjectModel.palletType)
                    };
        }

        /// <summary>
        /// Encode
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public static ERP.Serialization.MelsaNex.ObjectModels.BomRoutingObjectModel Encode(BomRouting entity)
        {
            // Mirrors the null rule of Decode: null in, null out.
            if (entity == null)
            { return null; }

            // The nested references are listed in a different order than in Decode; the
            // initializer order sets only the order in which the nested Encode calls run.
            return new ERP.Serialization.MelsaNex.ObjectModels.BomRoutingObjectModel()
            {
                sequence = entity.Sequence,
                numberIn = entity.NumberIn,
                numberOut = entity.NumberOut,
                isPalletWrapped = entity.IsPalletWrapped,
                isPalletStrapped = entity.IsPalletStrapped,
                palletOverallWidth = entity.PalletOverallWidth,
                palletOverallLength = entity.PalletOverallLength,
                palletOverallHeight = entity.PalletOverallHeight,
                palletSchema = entity.PalletSchema,
                quantityPerBundle = entity.QuantityPerBundle,
                bundlesPerLayer = entity.BundlesPerLayer,
                layersPerPallet = entity.LayersPerPallet,
                quantityPerPallet = entity.QuantityPerPallet,
                machine = MachineMelsaNexParser.Encode(entity.Machine),
                palletType = PalletTypeMelsaNexParser.Encode(entity.PalletType),
                productGroupIn = ProductGroupMelsaNexParser.Encode(entity.ProductGroupIn),
                productGroupOut = ProductGroupMelsaNexParser.Encode(entity.ProductGroupOut)
            };
        }
    }
}
