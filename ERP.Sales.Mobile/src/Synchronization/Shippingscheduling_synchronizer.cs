/*
 * Synchronizers for location and sales-route tables, each overriding how a received row is matched
 * to its stored row. Neighbourhood, city and department rows match on the string codigo; route
 * rows match on the integer id. The base synchronizer calls these lookups in changes-only mode to
 * decide whether each received row is removed, added or updated.
 */
using System;
using System.Linq;
using ERP.Entities.Mobile;
using ERP.DAL.Mobile.Repositories;

namespace ERP.Sales.Mobile.Synchronization
{
	public class barrio_synchronizer : Synchronizer<barrio, barrio>
	{
		protected override barrio GetLocalEntity (barrio entRemota, UnitOfWorkSL dc)
		{
			string clave = entRemota.codigo;
			// The code is captured into a local so the query compares against a plain string; if
			// no stored row has that code, null is returned and the row is treated as new.
			return dc.barrioRep.GetTableQuery ().Where (o => o.codigo.Equals (clave)).FirstOrDefault ();
		}
	}

	public class ciudad_synchronizer : Synchronizer<ciudad, ciudad>
	{
		protected override ciudad GetLocalEntity (ciudad entRemota, UnitOfWorkSL dc)
		{
			string clave = entRemota.codigo;
			return dc.ciudadRep.GetTableQuery ().Where (o => o.codigo.Equals (clave)).FirstOrDefault ();
		}
	}

	public class dpto_synchronizer : Synchronizer<dpto, dpto>
	{
		protected override dpto GetLocalEntity (dpto entRemota, UnitOfWorkSL dc)
		{
			string clave = entRemota.codigo;
			return dc.dptoRep.GetTableQuery ().Where (o => o.codigo.Equals (clave)).FirstOrDefault ();
		}
	}

	public class rutavendet_synchronizer : Synchronizer<rutavendet, rutavendet>
	{
		protected override rutavendet GetLocalEntity (rutavendet entRemota, UnitOfWorkSL dc)
		{
			int clave = entRemota.id;
			return dc.rutavendetRep.GetTableQuery ().Where (o => o.id == clave).FirstOrDefault ();
		}
	}

	public class Rutavenprogramaciondia_synchronizer : Synchronizer<rutavenprogramaciondia, rutavenprogramaciondia>
	{
		protected override rutavenprogramaciondia GetLocalEntity (rutavenprogramaciondia entRemota, UnitOfWorkSL dc)
		{
			int clave = entRemota.id;
			// Rows for this table come from a date-window request that ignores the stored version,
			// so this lookup only matters when the run is in changes-only mode.
			return dc.rutavenprogramaciondiaRep.GetTableQuery ().Where (o => o.id == clave).FirstOrDefault ();
		}
	}

	public class rutaven_synchronizer : Synchronizer<rutaven, rutaven>
	{
		protected override rutaven GetLocalEntity (rutaven entRemota, UnitOfWorkSL dc)
		{
			int clave = entRemota.id;
			return dc.rutavenRep.GetTableQuery ().Where (o => o.id == clave).FirstOrDefault ();

		}
	}

}
