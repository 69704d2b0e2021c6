/*
 * Finds the local empresa row whose id equals the remote row's id, or null when none matches;
 * ShouldDelete returns true for every empresa, whatever its contents.
 */
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;
using System.Linq;

namespace ERP.Sales.Mobile.Synchronization
{
    public class empresa_synchronizer : Synchronizer<empresa, empresa>
    {
        protected override empresa GetLocalEntity(empresa entRemota, UnitOfWorkSL dc)
        {
            var claveprimaria = entRemota.id;
            return dc.empresaRep.GetTableQuery().Where(o => o.id == claveprimaria).FirstOrDefault();
        }

        protected override bool ShouldDelete(empresa ent)
        {
            return true;
        }
    }
}
