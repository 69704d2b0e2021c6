/*
 * Pairs a vendedorid and its two name strings with one decimal saldocxc per row.
 */
namespace ERP.Entities.Mobile.DTO
{
    public class carteraporvendedorDTO
    {
        public string vendedorid { get; set; }
        public string nomvende { get; set; }
        public string nomrepvend { get; set; }
        public decimal saldocxc { get; set; }
    }
}
