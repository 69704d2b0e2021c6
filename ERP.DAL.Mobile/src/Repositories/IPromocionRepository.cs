/*
 * Adds to IRepository<promocion> one asynchronous query that takes the date and the time of day as
 * separate arguments and returns PromocionResult objects.
 */
using Fennetix.Common.Data.Core.Repositories;
using ERP.Entities.Mobile;
using System;
using ERP.Entities.Mobile.Results.Sales.Promotions;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ERP.DAL.Mobile.Repositories
{
    public interface IPromocionRepository : IRepository<promocion>
    {
        Task<List<PromocionResult>> GetPromocionesVigentesAsync(DateTime fecha, TimeSpan hora);
    }
}
