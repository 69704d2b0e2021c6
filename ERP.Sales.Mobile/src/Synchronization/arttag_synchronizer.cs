/*
 * Finds the local arttag for a remote one: the first local row whose id equals the remote id, or
 * null when none matches.
 */
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;
using System.Linq;

namespace ERP.Sales.Mobile.Synchronization
{
    public class arttag_synchronizer : Synchronizer<arttag, arttag>
    {
        protected override arttag GetLocalEntity(arttag entRemota, UnitOfWorkSL dc)
        {
            var claveprimaria = entRemota.id;
            return dc.arttagRep.GetTableQuery().Where(o => o.id == claveprimaria).FirstOrDefault();
        }
    }
}
