/*
 * Converts bill-of-materials statuses between the MelsaNex object model and the domain BomStatus
 * entity, and resolves a received status to a database Id. Decode and Encode copy only Code and
 * Description, and both return null for null input. GetId matches on Code among rows not marked
 * deleted and inserts a new row when none matches. It returns an existing Id unchanged or creates
 * a row, and it never updates an existing row.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Serialization.MelsaNex.ObjectModels;
using System.Data.Entity;
using System.Linq;

namespace ERP.Serialization.MelsaNex.Parsers
{
    public class BomStatusMelsaNexParser : BaseMelsaNexParser
    {
        public static BomStatus Decode(BomStatusObjectModel BomStatusObjectModel)
        {
            if (BomStatusObjectModel == null)
            {
                return null;
            }
            return new BomStatus
            {
                Code = BomStatusObjectModel.code,
                Description = BomStatusObjectModel.description
            };
        }


        public static BomStatusObjectModel Encode(BomStatus entity)
        {
            if (entity == null) { return null; }
            return new BomStatusObjectModel
            {
                code = entity.Code,
                description = entity.Description
            };
        }


        public static int GetId(BomStatus receivedBomStatus, ErpDatabaseContainer dbContext)
        {
            if (receivedBomStatus == null)
            {
                return 0;
            }

            // FirstOrDefault over the projected int gives 0 when no live row has this Code. With
            // several matches, whichever row the database returns first wins.
            int existingBomStatusId = dbContext.BomStatus
                .Where(x => x.Code == receivedBomStatus.Code && !x.IsDeleted)
                .Select(x => x.Id)
                .FirstOrDefault();

            if (!MathExtensions.IsNullOrZero(existingBomStatusId))
            {
                return existingBomStatusId;
            }

            // The flags are copied from the received entity. One built by Decode carries only Code
            // and Description, so its flags keep the values a new BomStatus starts with.
            BomStatus newBomStatus = new BomStatus();
            newBomStatus.Code = receivedBomStatus.Code;
            newBomStatus.Description = receivedBomStatus.Description;
            newBomStatus.IsDefault = receivedBomStatus.IsDefault;
            newBomStatus.CanOpenEstimate = receivedBomStatus.CanOpenEstimate;
            newBomStatus.CanCreateQuote = receivedBomStatus.CanCreateQuote;
            newBomStatus.CanCreateProductionOrder = receivedBomStatus.CanCreateProductionOrder;

            dbContext.BomStatus.Add(newBomStatus);
            // SaveChanges runs before the Id is read, so the returned Id is the one the database
            // assigned.
            dbContext.SaveChanges();

            return newBomStatus.Id;
        }
    }
}
