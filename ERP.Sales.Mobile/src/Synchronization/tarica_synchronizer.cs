/*
 * Finds the local tarica for a remote one: the first local row whose codigo equals the remote
 * codigo, or null when none matches.
 */
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;
using System;
using System.Linq;

namespace ERP.Sales.Mobile.Synchronization
{
    public class tarica_synchronizer : Synchronizer<tarica, tarica>
    {
        protected override tarica GetLocalEntity(tarica entRemota, UnitOfWorkSL dc)
        {
            var claveprimaria = entRemota.codigo;
            return dc.taricaRep.GetTableQuery().Where(o => o.codigo.Equals(claveprimaria)).FirstOrDefault();
        }
    }
}
