/*
 * Wraps a PassiveCharge entity as a model; every constructor forwards to the base, and a null
 * entity is swapped for a new PassiveCharge.
 */
using System.Collections.Generic;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class PassiveChargeModel : BaseModel<PassiveCharge, IGenericTable<ITableField>>
    {
        public PassiveChargeModel() : base() { }
        public PassiveChargeModel(PassiveCharge entity) : base(entity ?? new PassiveCharge()) { }
        public PassiveChargeModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }
        public PassiveChargeModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }
    }
}
