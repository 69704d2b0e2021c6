/*
 * Wraps a single ittran entity under the property ittranx.
 */
namespace ERP.Entities.DTO.Document
{
    public class ItTranDTO
    {
        public ittran ittranx { get; set; }
    }
}
