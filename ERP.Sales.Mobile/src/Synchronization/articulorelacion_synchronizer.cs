/*
 * Finds the local articulorelacion for a remote one: the first local row whose id equals the
 * remote id, or null when none matches.
 */
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;
using System.Linq;

namespace ERP.Sales.Mobile.Synchronization
{
    public class articulorelacion_synchronizer : Synchronizer<articulorelacion, articulorelacion>
    {
        protected override articulorelacion GetLocalEntity(articulorelacion entRemota, UnitOfWorkSL dc)
        {
            var claveprimaria = entRemota.id;
            return dc.articulorelacionRep.GetTableQuery().Where(o => o.id == claveprimaria).FirstOrDefault();
        }
    }
}
