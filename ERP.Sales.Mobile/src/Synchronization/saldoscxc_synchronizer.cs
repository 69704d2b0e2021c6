/*
 * Synchronizes receivable balances by document, instalment and third party, and leaves id out of
 * inserted and updated fields.
 */
using System;
using System.Linq;
using ERP.Entities.Mobile;
using ERP.DAL.Mobile.Repositories;
using ERP.Core.Mobile;

namespace ERP.Sales.Mobile.Synchronization
{
	public class saldoscxc_synchronizer : Synchronizer<saldoscxc, saldoscxc>
	{
		public saldoscxc_synchronizer() : base()
		{
			FieldsToNotInsert.Add("id");
			FieldsToNotUpdate.Add("id");
		}

        protected override saldoscxc GetLocalEntity(saldoscxc entRemota, UnitOfWorkSL dc)
		{
			return dc.saldoscxcRep.GetTableQuery().Where(o => o.docrelaID == entRemota.docrelaID & o.cuota.Equals(entRemota.cuota) & o.terceroID.Equals(entRemota.terceroID)).FirstOrDefault();
		}

        protected override bool ShouldDelete(saldoscxc ent)
        {
			// Because this always returns true, in changes-only mode each received row only
			// removes its local match and nothing is added.
			return true;
        }
    }
}
