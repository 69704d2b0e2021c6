/*
 * Lean party search row: id, full name and a non-nullable retetodo flag that defaults to false.
 */
using Fennetix.Common.Core;

namespace ERP.Entities.DTO.ThirdParty
{
    public class TerceroSearchDTO
    {
        public string? id { get; set; }
        public string nombrecompleto { get; set; }
        public bool retetodo { get; set; }  
    }
}
