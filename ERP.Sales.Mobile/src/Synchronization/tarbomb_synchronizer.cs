/*
 * Finds the local tarbomb for a remote one: the first local row whose codigo equals the remote
 * codigo, or null when none matches.
 */
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;
using System;
using System.Linq;

namespace ERP.Sales.Mobile.Synchronization
{
    public class tarbomb_synchronizer : Synchronizer<tarbomb, tarbomb>
    {
        protected override tarbomb GetLocalEntity(tarbomb entRemota, UnitOfWorkSL dc)
        {
            var claveprimaria = entRemota.codigo;
            return dc.tarbombRep.GetTableQuery().Where(o => o.codigo.Equals(claveprimaria)).FirstOrDefault();
        }
    }
}
