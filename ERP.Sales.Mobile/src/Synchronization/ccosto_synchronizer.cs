/*
 * Finds the local ccosto for a remote one: the first local row whose codigo equals the remote
 * codigo, or null when none matches.
 */
using ERP.DAL.Mobile.Repositories;
using Sale = ERP.Entities.Mobile.ccosto;
using System;
using System.Linq;

namespace ERP.Sales.Mobile.Synchronization
{
    public class ccosto_synchronizer : Synchronizer<Sale, Sale>
    {
        protected override Sale GetLocalEntity(Sale entRemota, UnitOfWorkSL dc)
        {
            var claveprimaria = entRemota.codigo;
            return dc.ccostoRep.GetTableQuery().Where(o => o.codigo.Equals(claveprimaria)).FirstOrDefault();
        }
    }
}
