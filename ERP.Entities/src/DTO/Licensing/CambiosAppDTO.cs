/*
 * Records an application change: its id, an integer version, comments and the module it belongs
 * to.
 */
using Fennetix.Common.Core;

namespace ERP.Entities.DTO.Licensing
{
    public class CambiosAppDTO
    {
        //Entidad de la base de datos
        public int cambiosappID { get; set; }
        public int version { get; set; }
        public string comentarios { get; set; }
        public string modulo { get; set; }
        
    }
}
