/*
 * Finds the local seguimientoimagen for a remote one: the first local row whose id equals the
 * remote id, or null when none matches.
 */
using ERP.DAL.Mobile.Repositories;
using Sale = ERP.Entities.Mobile.seguimientoimagen;
using System.Linq;

namespace ERP.Sales.Mobile.Synchronization
{
    public class seguimientoimagen_synchronizer : Synchronizer<Sale, Sale>
    {
        protected override Sale GetLocalEntity(Sale entRemota, UnitOfWorkSL dc)
        {
            var claveprimaria = entRemota.id;
            return dc.seguimientoimagenRep.GetTableQuery().Where(o => o.id == claveprimaria).FirstOrDefault();
        }
    }
}
