/*
 * Finds the local estadisticas2 row whose id equals the remote id, or null when none matches;
 * ShouldDelete returns true for every row, and the constructor registers id in FieldsToNotInsert.
 */
using ERP.DAL.Mobile.Repositories;
using Sale = ERP.Entities.Mobile.estadisticas2;
using System.Linq;

namespace ERP.Sales.Mobile.Synchronization
{
    public sealed class estadistica2_synchronizer : Synchronizer<Sale, Sale>
    {
        protected override Sale GetLocalEntity(Sale entRemota, UnitOfWorkSL dc)
        {
            var claveprimaria = entRemota.id;
            return dc.estadisticas2Rep.GetTableQuery().Where(o => o.id == claveprimaria).FirstOrDefault();
        }

        protected override bool ShouldDelete(Sale ent)
        {
            return true;
        }

        public estadistica2_synchronizer()
        {
            FieldsToNotInsert.Add("id");
        }
    }
}
