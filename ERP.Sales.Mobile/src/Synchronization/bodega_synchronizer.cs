/*
 * Finds the local bodega for a remote one: the first local row whose codigo equals the remote
 * codigo, or null when none matches.
 */
using Ent = ERP.Entities.Mobile.bodega;
using ERP.DAL.Mobile.Repositories;
using System;
using System.Linq;

namespace ERP.Sales.Mobile.Synchronization
{
    public class bodega_synchronizer : Synchronizer<Ent, Ent>
    {
        protected override Ent GetLocalEntity(Ent entRemota, UnitOfWorkSL dc)
        {
            var claveprimaria = entRemota.codigo;
            return dc.bodegaRep.GetTableQuery().Where(o => o.codigo.Equals(claveprimaria)).FirstOrDefault();
        }
    }
}
