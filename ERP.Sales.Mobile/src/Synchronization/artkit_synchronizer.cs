/*
 * Finds the local artkit for a remote one: the first local row whose id equals the remote id, or
 * null when none matches.
 */
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;
using System.Linq;

namespace ERP.Sales.Mobile.Synchronization
{
    public class artkit_synchronizer : Synchronizer<artkit, artkit>
    {
        protected override artkit GetLocalEntity(artkit entRemota, UnitOfWorkSL dc)
        {
            var claveprimaria = entRemota.id;
            return dc.artkitRep.GetTableQuery().Where(o => o.id == claveprimaria).FirstOrDefault();
        }
    }
}
