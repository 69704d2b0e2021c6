using System.Collections.Generic;
using System.Linq;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    /// <summary>
    /// Model of a vehicle type's capacity for one flute: the m² of board of that flute the
    /// vehicle carries.
    /// </summary>
    public class VehicleTypeFluteCapacityModel : BaseModel<VehicleTypeFluteCapacity, IGenericTable<ITableField>>
    {
        public VehicleTypeFluteCapacityModel() : base() { }

        public VehicleTypeFluteCapacityModel(VehicleTypeFluteCapacity entity) : base(entity ?? new VehicleTypeFluteCapacity()) { }

        public VehicleTypeFluteCapacityModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }

        public VehicleTypeFluteCapacityModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }

        /// <summary>
        /// The live capacity of the vehicle type for the flute; null when none is set.
        /// </summary>
        public static VehicleTypeFluteCapacity GetVehicleTypeFluteCapacity(int? vehicleTypeId, int fluteId, ErpDatabaseContainer dbContext)
        {
            if (vehicleTypeId == null || vehicleTypeId == 0)
                return null;
            return dbContext.VehicleTypes.Where(x => x.Id == vehicleTypeId)
                .SelectMany(x => x.VehicleTypeFluteCapacities)
                .FirstOrDefault(x => !x.IsDeleted && x.FluteId == fluteId);
        }

        public override bool Validate()
        {
            if (Validator == null)
                Validator = new VehicleTypeFluteCapacityValidator();
            return base.Validate();
        }
    }
}
