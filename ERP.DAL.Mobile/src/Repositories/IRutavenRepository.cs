/*
 * Extends IRepository<rutaven> with a query that takes a day and a route id and returns
 * Rutaven_result rows, a boolean check for a vendedor with an optional date, and an update that
 * takes a seguimientoruta and returns an int.
 */
using Fennetix.Common.Data.Core.Repositories;
using System;
using ERP.Entities.Mobile;
using ERP.Entities.Mobile.Results;
using System.Collections.Generic;

namespace ERP.DAL.Mobile.Repositories
{
    public interface IRutavenRepository : IRepository<rutaven>
    {
        List<Rutaven_result> GetRouteDay(DateTime fechadiaseleccionado, int rutavenseleccionadaID);
        bool IsVendorWithoutTrackingRoute(string vendedorID, DateTime? fecha = null);
        int UpdateTrackingRouteForVendor(seguimientoruta seguimientoruta);
    }
}
