/*
 * Finds the local articulobase for a remote one: the first local row whose id equals the remote
 * id, or null when none matches.
 */
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;
using System.Linq;

namespace ERP.Sales.Mobile.Synchronization
{
    public class articulobase_synchronizer : Synchronizer<articulobase, articulobase>
    {
        protected override articulobase GetLocalEntity(articulobase entRemota, UnitOfWorkSL dc)
        {
            var claveprimaria = entRemota.id;
            return dc.articulobaseRep.GetTableQuery().Where(o => o.id == claveprimaria).FirstOrDefault();
        }
    }
}
