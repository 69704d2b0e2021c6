/*
 * Maps vehicle types (Code, Description, AvailableM3 and a deleted flag) between VehicleType and
 * its object model, and resolves a received type to a database id by Code. The carrier parser uses
 * both sides of this class. It calls Encode and Decode for its vehicleType field, and GetId to
 * fill VehicleTypeId before a carrier is inserted.
 */
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Linq;

namespace ERP.Serialization.MelsaNex.Parsers
{
    using ERP.Database;
    using ERP.Domain;
    using ERP.Serialization.MelsaNex.ObjectModels;

    public class VehicleTypeMelsaNexParser : BaseMelsaNexParser
    {
        /// <summary>
        /// Decode
        /// </summary>
        /// <param name="VehicleTypeObjectModel"></param>
        /// <returns></returns>
        public static VehicleType Decode(
            ERP.Serialization.MelsaNex.ObjectModels.VehicleTypeObjectModel VehicleTypeObjectModel)
        {
            if (VehicleTypeObjectModel == null)
            { return null; }

            // IsDeleted is carried across in both directions, as in the carrier mapping.
            return new VehicleType()
                    {
                        Code = VehicleTypeObjectModel.code,
                        Description = VehicleTypeObjectModel.description,
                        AvailableM3 = VehicleTypeObjectModel.availableM3,
                        IsDeleted = VehicleTypeObjectModel.isDeleted
                    };
        }

        /// <summary>
        /// Encode
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public static ERP.Serialization.MelsaNex.ObjectModels.VehicleTypeObjectModel Encode(VehicleType entity)
        {
            if (entity == null)
            { return null; }

            return new ERP.Serialization.MelsaNex.ObjectModels.VehicleTypeObjectModel()
            {
                code = entity.Code,
                description = entity.Description,
                availableM3 = entity.AvailableM3,
                isDeleted = entity.IsDeleted
            };
        }

        /// <summary>
        /// Get the id for the Vehicle Type depending on the code. If it doesn't exist, first insert. Then get the id.
        /// </summary>
        /// <param name="receivedVehicleType"></param>
        /// <param name="dbContext"></param>
        /// <returns></returns>
        public static int GetId(VehicleType receivedVehicleType, ErpDatabaseContainer dbContext)
        {
            // A null type yields 0, which a calling carrier stores as its VehicleTypeId.
            if (receivedVehicleType == null)
            { return 0; }
            // Only rows not marked deleted and with an equal Code match; FirstOrDefault gives 0
            // when none does.
            var result = dbContext.VehicleTypes.Where
                (
                x => x.Code == receivedVehicleType.Code && !x.IsDeleted
                ).Select(x => x.Id).FirstOrDefault();
            // An id that IsNullOrZero does not flag is returned without writing anything.
            if (!result.IsNullOrZero())
            { return result; }

            // The new row copies Code, Description, AvailableM3 and IsDeleted. An existing match
            // is returned as is, without taking the received values.
            VehicleType newVehicleType = new VehicleType();
            newVehicleType.Code = receivedVehicleType.Code;
            newVehicleType.Description = receivedVehicleType.Description;
            newVehicleType.AvailableM3 = receivedVehicleType.AvailableM3;
            newVehicleType.IsDeleted = receivedVehicleType.IsDeleted;
            dbContext.VehicleTypes.Add(newVehicleType);
            // The save commits at once, before the calling carrier parser adds its own entity.
            dbContext.SaveChanges();

            return newVehicleType.Id;

        }

    }
}
