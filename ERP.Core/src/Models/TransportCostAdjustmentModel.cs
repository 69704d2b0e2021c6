using System.Collections.Generic;
using System.Linq;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    /// <summary>
    /// Model of a transport cost adjustment: a condition on a carrier's or tariff's record that
    /// changes the cost, with the adjustments nested under it.
    /// </summary>
    public class TransportCostAdjustmentModel : BaseModel<TransportCostAdjustment, IGenericTable<ITableField>>
    {
        public TransportCostAdjustmentModel() : base() { }

        public TransportCostAdjustmentModel(TransportCostAdjustment entity) : base(entity ?? new TransportCostAdjustment()) { }

        public TransportCostAdjustmentModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }

        public TransportCostAdjustmentModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }

        /// <summary>
        /// The live adjustments nested under this one.
        /// </summary>
        public List<TransportCostAdjustment> ChildrenTransportCostAdjustments =>
            Entity.ChildrenTransportCostAdjustments.Where(x => !x.IsDeleted).ToList();
    }
}
