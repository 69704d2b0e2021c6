/*
 * Finds the local tergrupo for a remote one: the first local row whose id equals the remote id, or
 * null when none matches.
 */
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;
using System.Linq;

namespace ERP.Sales.Mobile.Synchronization
{
    public class tergrupo_synchronizer : Synchronizer<tergrupo, tergrupo>
    {
        protected override tergrupo GetLocalEntity(tergrupo entRemota, UnitOfWorkSL dc)
        {
            var claveprimaria = entRemota.id;
            return dc.tergrupoRep.GetTableQuery().Where(o => o.id == claveprimaria).FirstOrDefault();
        }
    }
}
