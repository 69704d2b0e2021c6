/*
 * Finds the local tipodoc for a remote one: the first local row whose codigo equals the remote
 * codigo, or null when none matches; the constructor registers consec in FieldsToNotUpdate.
 */
using ERP.DAL.Mobile.Repositories;
using ERP.Entities.Mobile;
using System;
using System.Linq;

namespace ERP.Sales.Mobile.Synchronization
{
    public class tipodoc_synchronizer : Synchronizer<tipodoc, tipodoc>
    {
        protected override tipodoc GetLocalEntity(tipodoc entRemota, UnitOfWorkSL dc)
        {
            var claveprimaria = entRemota.codigo;
            return dc.tipodocRep.GetTableQuery().Where(o => o.codigo.Equals(claveprimaria)).FirstOrDefault();
        }

        public tipodoc_synchronizer()
        {
            FieldsToNotUpdate.Add("consec");
        }
    }
}
