/*
 * Minimal tax code record: an int Id with Code and Name strings.
 */
namespace ERP.Entities.DTO
{
    public class TaxCodeDto
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
