using ERP.Database;

namespace ERP.Core.Models
{
    /// <summary>
    /// A delivery of a production order row, as the production rows' delivery lists and their
    /// search list show it: a delivery model built from the delivery entity.
    /// </summary>
    public class ProductionOrderRowDeliveryModel : DeliveryModel
    {
        public ProductionOrderRowDeliveryModel() { }

        public ProductionOrderRowDeliveryModel(Delivery entity = null) : base(entity) { }
    }
}
