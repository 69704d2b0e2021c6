/*
 * Holds one product group search row, including its optional category id and description and a
 * non-nullable product type id that reads 0 when not assigned.
 */
namespace ERP.Database.DynaSearchs
{
    public class ProductGroupDynaSearchItem : BaseDynaSearchItem
    {
        public override int Id { get; set; }

        public string Code { get; set; }

        public string Description { get; set; }

        public int? ProductCategoryId { get; set; }

        public string ProductCategoryDescription { get; set; }

        public int ProductTypeId { get; set; }

        public string ExternalCode { get; set; }

        public bool IsUdcHandled { get; set; }
    }
}
