/*
 * Finds the local linea for a remote one: the first local row whose codigo equals the remote
 * codigo, or null when none matches.
 */
using ERP.DAL.Mobile.Repositories;
using Ent = ERP.Entities.Mobile.linea;
using System;
using System.Linq;

namespace ERP.Sales.Mobile.Synchronization
{
    public class linea_synchronizer : Synchronizer<Ent, Ent>
    {
        protected override Ent GetLocalEntity(Ent entRemota, UnitOfWorkSL dc)
        {
            var claveprimaria = entRemota.codigo;
            return dc.lineaRep.GetTableQuery().Where(o => o.codigo.Equals(claveprimaria)).FirstOrDefault();
        }
    }
}
