/*
 * Finds the local paramconfig row whose id equals the remote row's id, or null when none matches;
 * ShouldDelete returns true for every paramconfig row.
 */
using ERP.DAL.Mobile.Repositories;
using Sale = ERP.Entities.Mobile.paramconfig;
using System;
using System.Linq;

namespace ERP.Sales.Mobile.Synchronization
{
    public class paramconfig_synchronizer : Synchronizer<Sale, Sale>
    {
        protected override Sale GetLocalEntity(Sale entRemota, UnitOfWorkSL dc)
        {
            return dc.paramconfigRep.GetTableQuery().Where(o => o.id.Equals(entRemota.id)).FirstOrDefault();
        }

        protected override bool ShouldDelete(Sale ent)
        {
            return true;
        }
    }
}
