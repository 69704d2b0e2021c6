/*
 * Finds the local precio for a remote one: the first local row whose id equals the remote id, or
 * null when none matches.
 */
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;
using System.Linq;

namespace ERP.Sales.Mobile.Synchronization
{
    public class precio_synchronizer : Synchronizer<precio, precio>
    {
        protected override precio GetLocalEntity(precio entRemota, UnitOfWorkSL dc)
        {
            var claveprimaria = entRemota.id;
            return dc.precioRep.GetTableQuery().Where(o => o.id == claveprimaria).FirstOrDefault();
        }

    }
}
