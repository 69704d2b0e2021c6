/*
 * Finds the local tarete for a remote one: the first local row whose codigo equals the remote
 * codigo, or null when none matches.
 */
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;
using System;
using System.Linq;

namespace ERP.Sales.Mobile.Synchronization
{
    public class tarete_synchronizer : Synchronizer<tarete, tarete>
    {
        protected override tarete GetLocalEntity(tarete entRemota, UnitOfWorkSL dc)
        {
            var claveprimaria = entRemota.codigo;
            return dc.tareteRep.GetTableQuery().Where(o => o.codigo.Equals(claveprimaria)).FirstOrDefault();
        }
    }
}
