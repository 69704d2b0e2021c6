/*
 * Three synchronizers for promotion tables, each overriding how a row received from the server is
 * matched to the stored row by its integer id. The base synchronizer calls this lookup only in
 * changes-only mode, to choose between removing, adding and updating that row.
 */
using System.Linq;
using ERP.Entities.Mobile;
using ERP.DAL.Mobile.Repositories;

namespace ERP.Sales.Mobile.Synchronization
{
	public class condicionpromo_synchronizer : Synchronizer<condicionpromo, condicionpromo>
	{
		protected override condicionpromo GetLocalEntity(condicionpromo entRemota, UnitOfWorkSL dc)
		{
			int clave = entRemota.id;
			// A null result means no stored row has this id, so ProccesRow adds the remote row as
			// new, or skips it if it is marked for deletion.
			return dc.condicionpromoRep.GetTableQuery().Where(o => o.id == clave).FirstOrDefault();
		}
	}

    public class grupopromo_synchronizer : Synchronizer<grupopromo, grupopromo>
    {
        protected override grupopromo GetLocalEntity(grupopromo entRemota, UnitOfWorkSL dc)
        {
            int clave = entRemota.id;
            return dc.grupopromoRep.GetTableQuery().Where(o => o.id == clave).FirstOrDefault();
        }
    }

    public class promocion_synchronizer : Synchronizer<promocion, promocion>
    {
        protected override promocion GetLocalEntity(promocion entRemota, UnitOfWorkSL dc)
        {
            int clave = entRemota.id;
            return dc.promocionRep.GetTableQuery().Where(o => o.id == clave).FirstOrDefault();
        }
    }
}
