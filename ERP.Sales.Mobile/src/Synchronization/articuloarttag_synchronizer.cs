/*
 * Finds the local articuloarttag for a remote one: the first local row whose id equals the remote
 * id, or null when none matches.
 */
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;
using System.Linq;

namespace ERP.Sales.Mobile.Synchronization
{
    public class articuloarttag_synchronizer : Synchronizer<articuloarttag, articuloarttag>
    {
        protected override articuloarttag GetLocalEntity(articuloarttag entRemota, UnitOfWorkSL dc)
        {
            var claveprimaria = entRemota.id;
            return dc.articuloarttagRep.GetTableQuery().Where(o => o.id == claveprimaria).FirstOrDefault();
        }
    }
}
