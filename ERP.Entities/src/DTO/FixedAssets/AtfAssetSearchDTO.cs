/*
 * Search row for a fixed asset: id, code, name, its parent atfactivo and whether it is a main
 * asset.
 */
using Fennetix.Common.Core;

namespace ERP.Entities.DTO.FixedAssets
{
    public class AtfAssetSearchDTO
    {
        public long id { get; set; }
        public string codigo { get; set; }
        public string nombre { get; set; }
        public atfactivo atfactivopadre { get; set; }
        public bool esactivoprincipal { get; set; }
    }
}
