/*
 * Holds one link between a product id and a cost center id, with Id overriding the base member.
 */
namespace ERP.Database.DynaSearchs
{
    public class ProductCostCenterItem : BaseDynaSearchItem
    {
        public override int Id { get; set; }

        public int ProductId { get; set; }

        public int CostCenterId { get; set; }
    }
}
