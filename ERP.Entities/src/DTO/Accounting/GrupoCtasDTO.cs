/*
 * Wraps a single grupoctas instance in one settable property, nothing more.
 */
namespace ERP.Entities.DTO.Accounting
{
    public class GrupoCtasDTO
    {
        public grupoctas grupoctas { get; set; }
    }
}
