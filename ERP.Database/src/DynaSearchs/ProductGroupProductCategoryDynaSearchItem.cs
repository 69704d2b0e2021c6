/*
 * Pairs one product group id with one product category id; both are non-nullable, so an unassigned
 * one reads 0.
 */
namespace ERP.Database.DynaSearchs
{
    public class ProductGroupProductCategoryDynaSearchItem : BaseDynaSearchItem
    {
        public override int Id { get; set; }

        public int ProductGroupId { get; set; }

        public int ProductCategoryId { get; set; }
    }
}
