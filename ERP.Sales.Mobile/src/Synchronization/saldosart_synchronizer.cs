/*
 * Synchronizes article stock balances. It matches each received row by article and warehouse,
 * registers cantidad and fupdate as the fields to update, and treats a row whose action is DELETE
 * as a removal.
 */
using System;
using System.Linq;
using ERP.Entities.Mobile;
using ERP.DAL.Mobile.Repositories;

namespace ERP.Sales.Mobile.Synchronization
{
	public class saldosart_synchronizer : Synchronizer<saldosart, saldosart>
	{
		const string INSERT = "INSERT";
		const string DELETE = "DELETE";
		const string UPDATE = "UPDATE";
	
		public saldosart_synchronizer () : base()
		{
			FieldsToUpdate.Add ("cantidad");
			FieldsToUpdate.Add ("fupdate");
		}

		protected override saldosart GetLocalEntity(saldosart entRemota, UnitOfWorkSL dc)
		{
			// The key is article ID together with warehouse ID, each compared on its own.
			return dc.saldosartRep.GetTableQuery().Where(o => o.articuloID == entRemota.articuloID && o.bodegaID == entRemota.bodegaID).FirstOrDefault();
		}

		protected override bool ShouldDelete(saldosart ent)
        {
			// The match is exact and case-sensitive, so only the value "DELETE" removes a row; any
			// other value is added or updated.
			return ent.action == DELETE;
        }
    }
}
