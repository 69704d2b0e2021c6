/*
 * Finds the local concepto for a remote one: the first local row whose codigo equals the remote
 * codigo, or null when none matches.
 */
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;
using System;
using System.Linq;

namespace ERP.Sales.Mobile.Synchronization
{
    public class concepto_synchronizer : Synchronizer<concepto, concepto>
    {
        protected override concepto GetLocalEntity(concepto entRemota, UnitOfWorkSL dc)
        {
            var claveprimaria = entRemota.codigo;
            return dc.conceptoRep.GetTableQuery().Where(o => o.codigo.Equals(claveprimaria)).FirstOrDefault();
        }
    }
}
