/*
 * Maps transport areas, a code and a description, between TransportArea and its object model, and
 * resolves a received area to a database id by Code. GetId returns the id of a row with that Code
 * that is not marked deleted, or inserts a new row and returns its id. TryGetId turns a 0 id into
 * null.
 */
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using System.Linq;

namespace ERP.Serialization.MelsaNex.Parsers
{
    using ERP.Database;
    using ERP.Domain;
    using ERP.Serialization.MelsaNex.ObjectModels;

    public class TransportAreaMelsaNexParser : BaseMelsaNexParser
    {
        /// <summary>
        /// Decode
        /// </summary>
        /// <param name="TransportAreaObjectModel"></param>
        /// <returns></returns>
        public static TransportArea Decode(
            ERP.Serialization.MelsaNex.ObjectModels.TransportAreaObjectModel TransportAreaObjectModel)
        {
            if (TransportAreaObjectModel == null)
            { return null; }

            return new TransportArea()
                    {
                        Code = TransportAreaObjectModel.code,
                        Description = TransportAreaObjectModel.description
                    };
        }

        /// <summary>
        /// Encode
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public static ERP.Serialization.MelsaNex.ObjectModels.TransportAreaObjectModel Encode(TransportArea entity)
        {
            if (entity == null)
            { return null; }

            return new ERP.Serialization.MelsaNex.ObjectModels.TransportAreaObjectModel()
            {
                code = entity.Code,
                description = entity.Description
            };
        }

        /// <summary>
        /// Get the id for the TransportArea depending on the code. If it doesn't exist, first insert. Then get the id.
        /// </summary>
        /// <param name="receivedTransportArea"></param>
        /// <param name="dbContext"></param>
        /// <returns></returns>
        public static int GetId(TransportArea receivedTransportArea, ErpDatabaseContainer dbContext)
        {
            if (receivedTransportArea == null)
            { return 0; }

            // Matching is by Code alone and skips rows marked deleted. With no match,
            // FirstOrDefault yields 0 for the int id. For example, a received Code present only on
            // a deleted row leads to a fresh insert once IsNullOrZero reports that 0.
            var result = dbContext.TransportAreas.Where
                (
                x => x.Code == receivedTransportArea.Code && !x.IsDeleted
                ).Select(x => x.Id).FirstOrDefault();

            if (!result.IsNullOrZero())
            { return result; }

            // Only Code and Description are copied. An existing row with the same Code is never
            // updated from the received description.
            TransportArea newTransportArea = new TransportArea();
            newTransportArea.Code = receivedTransportArea.Code;
            newTransportArea.Description = receivedTransportArea.Description;
            dbContext.TransportAreas.Add(newTransportArea);
            // SaveChanges runs at once, so each call that inserts commits immediately, together
            // with anything else pending in the context.
            dbContext.SaveChanges();

            return newTransportArea.Id;
        }

        public static int? TryGetId(TransportArea receivedTransportArea, ErpDatabaseContainer dbContext)
        {
            // A null area gives null here instead of GetId's 0.
            if (receivedTransportArea == null)
            { return null; }

            int productId = GetId(receivedTransportArea, dbContext);

            // Any id that IsNullOrZero flags becomes null; otherwise the id is returned.
            if (productId.IsNullOrZero())
            { return null; }

            return productId;
        }

    }
}
