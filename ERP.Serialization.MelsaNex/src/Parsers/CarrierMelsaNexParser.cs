/*
 * Maps carriers (vehicle, trailer and owner details) between the domain Carrier and
 * CarrierObjectModel, one at a time or as a list from a query, and resolves a received carrier to
 * a database id. Decode, Encode and EncodeMany copy the same fifteen scalar fields and pass the
 * vehicle type through VehicleTypeMelsaNexParser. GetId looks the carrier up by Id among rows not
 * marked deleted and otherwise inserts a copy, first resolving or inserting its vehicle type.
 * TryGetId wraps GetId and returns null where GetId would return 0.
 */
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Serialization.MelsaNex.Parsers
{
    using ERP.Database;
    using ERP.Domain;
    using ERP.Serialization.MelsaNex.ObjectModels;

    public class CarrierMelsaNexParser : BaseMelsaNexParser
    {
        public static Carrier Decode(
            ERP.Serialization.MelsaNex.ObjectModels.CarrierObjectModel CarrierObjectModel)
        {
            if (CarrierObjectModel == null)
            { return null; }

            return new Carrier()
                    {
                        Description = CarrierObjectModel.description,
                        Register = CarrierObjectModel.register,
                        LicensePlate = CarrierObjectModel.licensePlate,
                        PhoneNumber = CarrierObjectModel.phoneNumber,
                        VatNumber = CarrierObjectModel.vatNumber,
                        Address = CarrierObjectModel.address,
                        TrailerLicensePlate = CarrierObjectModel.trailerLicensePlate,
                        OwnerName = CarrierObjectModel.ownerName,
                        TrailerSize1 = CarrierObjectModel.trailerSize1,
                        TrailerSize2 = CarrierObjectModel.trailerSize2,
                        TrailerSize3 = CarrierObjectModel.trailerSize3,
                        CabSize1 = CarrierObjectModel.cabSize1,
                        CabSize2 = CarrierObjectModel.cabSize2,
                        CabSize3 = CarrierObjectModel.cabSize3,
                        IsDeleted = CarrierObjectModel.isDeleted,
                        VehicleType = VehicleTypeMelsaNexParser.Decode(CarrierObjectModel.vehicleType)
                };
        }

        public static List<CarrierObjectModel> EncodeMany(IQueryable<Carrier> entities)
        {
            // An empty query returns null, not an empty list, so callers must check for null.
            // Any() also runs its own query before the rows are read.
            if (entities == null || !entities.Any())
            { return null; }

            // The projection runs in memory after the query is read, so VehicleTypeMelsaNexParser.Encode
            // need not be translatable by the query provider.
            return entities.AsEnumerable().Select(x =>
                    new CarrierObjectModel()
                    {
                        description = x.Description,
                        register = x.Register,
                        licensePlate = x.LicensePlate,
                        phoneNumber = x.PhoneNumber,
                        vatNumber = x.VatNumber,
                        address = x.Address,
                        trailerLicensePlate = x.TrailerLicensePlate,
                        ownerName = x.OwnerName,
                        trailerSize1 = x.TrailerSize1,
                        trailerSize2 = x.TrailerSize2,
                        trailerSize3 = x.TrailerSize3,
                        cabSize1 = x.CabSize1,
                        cabSize2 = x.CabSize2,
                        cabSize3 = x.CabSize3,
                        isDeleted = x.IsDeleted,
                        vehicleType = VehicleTypeMelsaNexParser.Encode(x.VehicleType)
                    }).ToList();
        }

        public static CarrierObjectModel Encode(Carrier entity)
        {
            if (entity == null)
            { return null; }
            
            return new CarrierObjectModel()
                    {
                        description = entity.Description,
                        register = entity.Register,
                        licensePlate = entity.LicensePlate,
                        phoneNumber = entity.PhoneNumber,
                        vatNumber = entity.VatNumber,
                        address = entity.Address,
                        trailerLicensePlate = entity.TrailerLicensePlate,
                        ownerName = entity.OwnerName,
                        trailerSize1 = entity.TrailerSize1,
                        trailerSize2 = entity.TrailerSize2,
                        trailerSize3 = entity.TrailerSize3,
                        cabSize1 = entity.CabSize1,
                        cabSize2 = entity.CabSize2,
                        cabSize3 = entity.CabSize3,
                        isDeleted = entity.IsDeleted,
                        vehicleType = VehicleTypeMelsaNexParser.Encode(entity.VehicleType)
                    };
        }

        /// <summary>
        /// Adds nothing to Decode; it is a second name for the same mapping.
        /// </summary>
        public static Carrier DecodeForAssembly(CarrierObjectModel carrierObjectModel)
            => Decode(carrierObjectModel);

        /// <summary>
        /// Unlike the lookups in the other parsers here, which match on Code, this one matches on
        /// the received carrier's Id.
        /// </summary>
        public static int GetId(Carrier receivedCarrier, ErpDatabaseContainer dbContext)
        {
            // A null carrier yields 0 without touching the database.
            if (receivedCarrier == null)
            { return 0; }

            // Rows marked deleted are skipped, and when nothing matches, FirstOrDefault yields 0
            // for the int id. The insert below runs when IsNullOrZero reports that value.
            var result = dbContext.Carriers.Where
                (
                x => x.Id == receivedCarrier.Id && !x.IsDeleted
                ).Select(x => x.Id).FirstOrDefault();

            if (!result.IsNullOrZero())
            { return result; }

            // The new row copies every mapped field except the Id. The vehicle type is stored only
            // as a resolved VehicleTypeId.
            Carrier newCarrier = new Carrier();
            newCarrier.Description = receivedCarrier.Description;
            newCarrier.Register = receivedCarrier.Register;
            newCarrier.LicensePlate = receivedCarrier.LicensePlate;
            newCarrier.PhoneNumber = receivedCarrier.PhoneNumber;
            newCarrier.VatNumber = receivedCarrier.VatNumber;
            newCarrier.Address = receivedCarrier.Address;
            newCarrier.TrailerLicensePlate = receivedCarrier.TrailerLicensePlate;
            newCarrier.OwnerName = receivedCarrier.OwnerName;
            newCarrier.TrailerSize1 = receivedCarrier.TrailerSize1;
            newCarrier.TrailerSize2 = receivedCarrier.TrailerSize2;
            newCarrier.TrailerSize3 = receivedCarrier.TrailerSize3;
            newCarrier.CabSize1 = receivedCarrier.CabSize1;
            newCarrier.CabSize2 = receivedCarrier.CabSize2;
            newCarrier.CabSize3 = receivedCarrier.CabSize3;
            newCarrier.IsDeleted = receivedCarrier.IsDeleted;
            // VehicleTypeMelsaNexParser.GetId can insert and save a vehicle type, so that row is
            // committed before the carrier is added. A null vehicle type gives 0 here.
            newCarrier.VehicleTypeId = VehicleTypeMelsaNexParser.GetId(receivedCarrier.VehicleType, dbContext);
            dbContext.Carriers.Add(newCarrier);
            // SaveChanges also writes any other pending changes held by the same context. The Id
            // returned below is read from newCarrier after this call.
            dbContext.SaveChanges();

            return newCarrier.Id;
        }

        public static int? TryGetId(Carrier carrier, ErpDatabaseContainer dbContext)
        {
            // Returning null here, rather than the 0 that GetId gives, lets the result serve
            // directly as an optional id.
            if (carrier == null)
            { return null; }

            // This can insert a carrier as a side effect, so TryGetId is not a read-only check.
            int carrierId = GetId(carrier, dbContext);

            // Any result that IsNullOrZero flags, such as a 0 id, becomes null.
            if (carrierId.IsNullOrZero())
            { return null; }

            return carrierId;
        }

    }
}
