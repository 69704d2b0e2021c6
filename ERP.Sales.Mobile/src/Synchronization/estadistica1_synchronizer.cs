/*
 * Finds the local estadisticas1 row whose vendedorID equals the remote row's, or null when none
 * matches, so vendedorID serves as the matching key.
 */
using ERP.DAL.Mobile.Repositories;
using Sale = ERP.Entities.Mobile.estadisticas1;
using System;
using System.Linq;

namespace ERP.Sales.Mobile.Synchronization
{
    public class estadistica1_synchronizer : Synchronizer<Sale, Sale>
    {
        protected override Sale GetLocalEntity(Sale entRemota, UnitOfWorkSL dc)
        {
            var claveprimaria = entRemota.vendedorID;
            return dc.estadisticas1Rep.GetTableQuery().Where(o => o.vendedorID.Equals(claveprimaria)).FirstOrDefault();
        }
    }
}
