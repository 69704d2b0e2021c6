/*
 * Finds the local artspromo for a remote one: the first local row whose id equals the remote id,
 * or null when none matches.
 */
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;
using System.Linq;

namespace ERP.Sales.Mobile.Synchronization
{
    public class artspromo_synchronizer : Synchronizer<artspromo, artspromo>
    {
        protected override artspromo GetLocalEntity(artspromo entRemota, UnitOfWorkSL dc)
        {
            var claveprimaria = entRemota.id;
            return dc.artspromoRep.GetTableQuery().Where(o => o.id == claveprimaria).FirstOrDefault();
        }
    }
}
