using Fennetix.Common.Core;

namespace ERP.Entities.DTO.Commissions
{
    /// <summary>
    /// Commission result row with the id of its parent group node for tree display.
    /// </summary>
    public class ResulComiDTO 
    {
        public resulcomi resulcomi { get; set; }//Entidad de la base de datos
        public string idpadre { get; set; }//id del nodo padre grupo
    }
}
