/*
 * Adds to IRepository<separacionmercancia> a query for the rows whose status is among the given
 * codes.
 */
using Fennetix.Common.Data.Core.Repositories;
using ERP.Entities.Mobile;
using System.Collections.Generic;

namespace ERP.DAL.Mobile.Repositories
{
    public interface ISeparacionMercanciaRepository : IRepository<separacionmercancia>
    {
        List<separacionmercancia> GetDocumentsByStatus(int[] estados);
    }
}
