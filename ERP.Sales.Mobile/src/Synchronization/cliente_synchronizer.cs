/*
 * Finds the local cliente for a remote one: the first local row whose id equals the remote id, or
 * null when none matches.
 */
using Sale = ERP.Entities.Mobile.cliente;
using System;
using System.Linq;
using ERP.DAL.Mobile.Repositories;

namespace ERP.Sales.Mobile.Synchronization
{
    public class cliente_synchronizer : Synchronizer<Sale, Sale>
    {
        protected override Sale GetLocalEntity(Sale entRemota, UnitOfWorkSL dc)
        {
            var claveprimaria = entRemota.id;
            return dc.clienteRep.GetTableQuery().Where(o => o.id.Equals(claveprimaria)).FirstOrDefault();
        }
    }
}
