/*
 * Settable record tying one named attribute value, held as text, to an int ProductVariantId.
 */
namespace ERP.Entities.DTO
{
    public class ProductCustomAttributeValueDto
    {
        public int Id { get; set; }
        public int ProductVariantId { get; set; }
        public string AttributeName { get; set; }
        public string AttributeValue { get; set; }
    }
}
