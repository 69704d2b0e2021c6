/*
 * Pairs an itcontab entity with a name string, nomcuenta.
 */
namespace ERP.Entities.DTO.Document
{
    public class Itcontab2DTO
    {
        public itcontab itcontab { get; set; }
        public string nomcuenta { get; set; }
    }
}
