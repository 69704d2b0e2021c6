/*
 * Pairs an itfpago entity with a name string, nomfpago.
 */
namespace ERP.Entities.DTO.Document
{
    public class Itfpago2DTO
    {
        public itfpago itfpago { get; set; }
        public string nomfpago { get; set; }
    }
}
