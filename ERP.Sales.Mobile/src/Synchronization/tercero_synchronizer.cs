/*
 * Finds the local tercero for a remote one: the first local row whose id equals the remote id, or
 * null when none matches.
 */
using ERP.DAL.Mobile.Repositories;
using Sale = ERP.Entities.Mobile.tercero;
using System;
using System.Linq;

namespace ERP.Sales.Mobile.Synchronization
{
    public class tercero_synchronizer : Synchronizer<Sale, Sale>
    {
        protected override Sale GetLocalEntity(Sale entRemota, UnitOfWorkSL dc)
        {
            var claveprimaria = entRemota.id;
            return dc.terceroRep.GetTableQuery().Where(o => o.id.Equals(claveprimaria)).FirstOrDefault();
        }
    }
}
