/*
 * Finds the local articulotiporelacion for a remote one: the first local row whose id equals the
 * remote id, or null when none matches.
 */
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;
using System.Linq;

namespace ERP.Sales.Mobile.Synchronization
{
    public class articulotiporelacion_synchronizer : Synchronizer<articulotiporelacion, articulotiporelacion>
    {
        protected override articulotiporelacion GetLocalEntity(articulotiporelacion entRemota, UnitOfWorkSL dc)
        {
            var claveprimaria = entRemota.id;
            return dc.articulotiporelacionRep.GetTableQuery().Where(o => o.id == claveprimaria).FirstOrDefault();
        }
    }
}
