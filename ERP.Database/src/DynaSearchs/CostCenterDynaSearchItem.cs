/*
 * Holds one cost center search row for DYNASEARCH_CostCenters, with FatherCostCenterDescription
 * carried as text and not as a reference.
 */
namespace ERP.Database.DynaSearchs
{
    public class CostCenterDynaSearchItem : BaseDynaSearchItem
    {
        public override int Id { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public string Department { get; set; }
        public string Plant { get; set; }
        public string FatherCostCenterDescription { get; set; }
    }
}
