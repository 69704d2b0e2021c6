/*
 * Finds the local presentacion for a remote one: the first local row whose id equals the remote
 * id, or null when none matches.
 */
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;
using System.Linq;

namespace ERP.Sales.Mobile.Synchronization
{
    public class presentacion_synchronizer : Synchronizer<presentacion, presentacion>
    {
        protected override presentacion GetLocalEntity(presentacion entRemota, UnitOfWorkSL dc)
        {
            var claveprimaria = entRemota.id;
            return dc.presentacionRep.GetTableQuery().Where(o => o.id == claveprimaria).FirstOrDefault();
        }
    }
}
