/*
 * Finds the local grupo for a remote one: the first local row whose codigo equals the remote
 * codigo, or null when none matches.
 */
using Ent = ERP.Entities.Mobile.grupo;
using ERP.DAL.Mobile.Repositories;
using System;
using System.Linq;

namespace ERP.Sales.Mobile.Synchronization
{
    public class grupo_synchronizer : Synchronizer<Ent, Ent>
    {
        protected override Ent GetLocalEntity(Ent entRemota, UnitOfWorkSL dc)
        {
            var claveprimaria = entRemota.codigo;
            return dc.grupoRep.GetTableQuery().Where(o => o.codigo.Equals(claveprimaria)).FirstOrDefault();
        }
    }
}
