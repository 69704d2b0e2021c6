/*
 * Encodes one trip row (its sequence, quantity and destination) into a TripRowObjectModel, with
 * the destination handled by DestinationMelsaNexParser.
 */
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Serialization.MelsaNex.Parsers
{
    using ERP.Database;
    using ERP.Domain;
    using ERP.Serialization.MelsaNex.ObjectModels;

    public class TripRowMelsaNexParser : BaseMelsaNexParser
    {
        public static TripRowObjectModel Encode(TripRow entity)
        {
            if (entity == null)
            { return null; }

            // ShippingQuantity needs an explicit cast to decimal to fit the model field.
            return new TripRowObjectModel()
            {
                sequence = entity.Sequence,
                shippingQuantity = (decimal)entity.ShippingQuantity,
                destination = DestinationMelsaNexParser.Encode(entity.Destination)
            };
        }
    }
}
