/*
 * Holds one product category search row: id, code, external code and description, with Id
 * overriding the base member.
 */
namespace ERP.Database.DynaSearchs
{
    public class ProductCategoryDynaSearchItem : BaseDynaSearchItem
    {
        public override int Id { get; set; }

        public string Code { get; set; }

        public string ExternalCode { get; set; }

        public string Description { get; set; }
    }
}
