/*
 * Declares the gspedidoservicio repository contract keyed by long ids. It loads one record with
 * details, loads several filtered by a list of external keys, and deletes one or all records with
 * their details. It also lists header and item result rows.
 */
using Fennetix.Common.Data.Core.Repositories;
using ERP.Entities.Mobile;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ERP.DAL.Mobile.Repositories
{
    public interface IgsPedidoservicioRepository : IRepository<gspedidoservicio>
    {
        /// <summary>
        /// LoadNavigationProperties defaults to true in both the sync and the async overload.
        /// </summary>
        gspedidoservicio GetWithDetails(long id, bool LoadNavigationProperties = true);
        Task<gspedidoservicio> GetWithDetailsAsync(long id, bool LoadNavigationProperties = true);
        Task<List<gspedidoservicio>> GetAllWithDetailsAsync(List<long> filterExtenalkeys);
        Task<int> DeleteWithDetailsAsync(long id);
        Task<int> DeleteAllWithDetailsAsync();
        List<gsPedidoservicio_Result> GetListResult(long? pedidoservicioID = null, string estadolocal = null);
        List<gsItpedidoservicio_Result> GetItpedidoservicioListResult(int? tipotransaccion = null, long? pedidoservicioID = null);
    }
}
