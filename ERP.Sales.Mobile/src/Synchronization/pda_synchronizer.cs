/*
 * Finds the local pda row whose codigo equals the remote codigo, or null when none matches.
 * ShouldDelete returns true for every row, and the constructor registers vendedorID,
 * enviadocsauto, bodegaID and empresaID in FieldsToUpdate.
 */
using ERP.DAL.Mobile.Repositories;
using Sale = ERP.Entities.Mobile.pda;
using System;
using System.Linq;

namespace ERP.Sales.Mobile.Synchronization
{
    public class pda_synchronizer : Synchronizer<Sale, Sale>
    {
        protected override Sale GetLocalEntity(Sale entRemota, UnitOfWorkSL dc)
        {
            var claveprimaria = entRemota.codigo;
            return dc.pdaRep.GetTableQuery().Where(o => o.codigo.Equals(claveprimaria)).FirstOrDefault();
        }

        protected override bool ShouldDelete(Sale ent)
        {
            return true;
        }

        public pda_synchronizer()
        {
            FieldsToUpdate.Add("vendedorID");
            FieldsToUpdate.Add("enviadocsauto");
            FieldsToUpdate.Add("bodegaID");
            FieldsToUpdate.Add("empresaID");
        }
    }
}
