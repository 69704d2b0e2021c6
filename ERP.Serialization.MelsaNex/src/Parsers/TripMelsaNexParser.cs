/*
 * Encodes a trip, with its document number, transport time and rows, into a TripObjectModel for
 * output. There is no Decode.
 */
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using System.Linq;

namespace ERP.Serialization.MelsaNex.Parsers
{
    using ERP.Database;
    using ERP.Domain;
    using ERP.Serialization.MelsaNex.ObjectModels;

    public class TripMelsaNexParser : BaseMelsaNexParser
    {
        public static TripObjectModel Encode(Trip entity)
        {
            if (entity == null)
            { return null; }

            // Rows keep the order of TripRows, and each one goes through
            // TripRowMelsaNexParser.Encode. A null TripRows collection makes Select throw.
            return new TripObjectModel()
            {
                documentNumber = entity.DocumentNumber,
                transportDateTime = entity.TransportDateTime,
                tripRows = entity.TripRows.Select(x => TripRowMelsaNexParser.Encode(x)).ToList()
            };
        }
    }
}
