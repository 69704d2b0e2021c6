/*
 * Converts carriage types between the MelsaNex object model and the entity, and resolves a
 * received carriage type to a database id. Decode and Encode copy only code and description, and
 * each returns null for null input. GetId looks for a live row with the same code in the caller's
 * context. When none exists, it inserts one and saves before returning its id. TryGetId wraps
 * GetId so that a null input gives null instead of 0.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Serialization.MelsaNex.ObjectModels;
using System.Linq;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Serialization.MelsaNex.Parsers
{
    public class CarriageTypeMelsaNexParser : BaseMelsaNexParser
    {
        public static CarriageType Decode(CarriageTypeObjectModel CarriageTypeObjectModel)
        {
            if (CarriageTypeObjectModel == null) return null;
            return new CarriageType()
            {
                Code = CarriageTypeObjectModel.code,
                Description = CarriageTypeObjectModel.description
            };
        }

        public static CarriageTypeObjectModel Encode(CarriageType entity)
        {
            if (entity == null) return null;
            return new CarriageTypeObjectModel
            {
                code = entity.Code,
                description = entity.Description
            };
        }

        public static int? TryGetId(Database.CarriageType receivedCarriageType, Database.ErpDatabaseContainer dbContext)
        {
            if (receivedCarriageType == null) return null;
            return GetId(receivedCarriageType, dbContext);
        }
        
        public static int GetId(Database.CarriageType receivedCarriageType, Database.ErpDatabaseContainer dbContext)
        {
            if (receivedCarriageType == null) return 0;
            // Soft-deleted rows are skipped, so a code that exists only on deleted rows gets a new
            // row.
            var id = dbContext.CarriageTypes
                .Where(x => x.Code == receivedCarriageType.Code && !x.IsDeleted)
                .Select(x => x.Id)
                .FirstOrDefault();
            if (!id.IsNullOrZero())
            {
                return id;
            }
            // A found row is returned as is; its description and default flag are not updated from
            // the received data.
            var carriageType = new Database.CarriageType()
            {
                Code = receivedCarriageType.Code,
                Description = receivedCarriageType.Description,
                        IsDefault = receivedCarriageType.IsDefault,
            };
            dbContext.CarriageTypes.Add(carriageType);
            // Saving here, before Id is read, is what lets the new row's id be returned.
            dbContext.SaveChanges();
            return carriageType.Id;
        }
    }
}
