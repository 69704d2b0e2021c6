using ERP.DAL.Core;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;

namespace ERP.DAL
{
    /// <summary>
    /// Builds the ERPContext the programs work with, on SQL Server, from a connection string.
    /// </summary>
    public static class DCUtil
    {
        /// <summary>
        /// isBig gives its commands ten minutes instead of the provider's default; isPlain turns
        /// lazy loading of navigations off. The model is cached apart for the local POS model.
        /// </summary>
        public static ERPContext CrearOC(string connString, bool isBig = false, bool isPlain = false)
        {
            var options = new DbContextOptionsBuilder<ERPContext>()
                .UseSqlServer(connString, sql =>
                {
                    if (isBig)
                        sql.CommandTimeout(600);
                })
                .ReplaceService<IModelCacheKeyFactory, ERPModelCacheKeyFactory>()
                .Options;
            var oc = new ERPContext(options);
            if (isPlain)
                oc.ChangeTracker.LazyLoadingEnabled = false;
            return oc;
        }

        /// <summary>
        /// Creates the context and opens its connection with a first query, off the caller's thread.
        /// </summary>
        public static async Task<ERPContext> CreateOC2Async(string connString)
        {
            var oc = await Task.Run(() => CrearOC(connString));
            await oc.InitializeConnection();
            return oc;
        }
    }
}
