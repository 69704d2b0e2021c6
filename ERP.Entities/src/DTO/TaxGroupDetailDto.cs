/*
 * Links an int Id to one nested TaxCodeDto, which starts null.
 */
namespace ERP.Entities.DTO
{
    public class TaxGroupDetailDto
    {
        public int Id { get; set; }
        public TaxCodeDto TaxCode { get; set; }
    }
}
