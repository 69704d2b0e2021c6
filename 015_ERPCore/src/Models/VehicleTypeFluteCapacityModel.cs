using System.Collections.Generic;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class VehicleTypeFluteCapacityModel : BaseModel<VehicleTypeFluteCapacity, IGenericTable<ITableField>>
    {
        public VehicleTypeFluteCapacityModel() : base() { }
        public VehicleTypeFluteCapacityModel(VehicleTypeFluteCapacity entity) : base(entity ?? new VehicleTypeFluteCapacity()) { }
        public VehicleTypeFluteCapacityModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }
        public VehicleTypeFluteCapacityModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }
    }
}
