/*
 * Maps a distance record to and from its exchange model, handing supplier and destination to their
 * own parsers and copying the kilometre value unchanged. A null input gives null in both
 * directions.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Serialization.MelsaNex.ObjectModels;

namespace ERP.Serialization.MelsaNex.Parsers
{
    /// <summary>
    /// Converts supplier-to-destination distances in kilometres.
    /// </summary>
    public class DistanceMelsaNexParser : BaseMelsaNexParser
    {
        public static Distance Decode(DistanceObjectModel distanceObjectModel)
        {
            if(distanceObjectModel == null)
            {
                return null;
            }

            // If the destination parser returns null, the null-conditional leaves Destination null
            // instead of throwing.
            return new Distance
            {
                Supplier = SupplierMelsaNexParser.Decode(distanceObjectModel.supplier),
                Destination = DestinationMelsaNexParser.Decode(distanceObjectModel.destination)?.Destination,
                DistanceKm = distanceObjectModel.distance
            };
        }

        public static DistanceObjectModel Encode(Distance entity)
        {
            if (entity == null)
            {
                return null;
            }

            // The Destination entity goes straight to the destination encoder, while Decode reads
            // the Destination property from that parser's result.
            return new DistanceObjectModel
            {
                supplier = SupplierMelsaNexParser.Encode(entity.Supplier),
                destination = DestinationMelsaNexParser.Encode(entity.Destination),
                distance = entity.DistanceKm
            };
        }
    }
}
