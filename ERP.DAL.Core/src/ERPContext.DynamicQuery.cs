/*
 * Runs a query whose entity type is known only at run time. It builds a DbSet query from SQL-text
 * filter, select, order and include pieces, then materializes it asynchronously through
 * reflection.
 */
using ERP.Constants;
using ERP.Entities;
using ERP.Entities.Mobile;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace ERP.DAL.Core
{
    public partial class ERPContext : IERPContext
    {
        public async Task<IList> DynamicQuery(
            Type typeEntity,
            string WhereSQL,
            string Selects,
            string OrderBy = null,
            bool Top0 = false,
            IEnumerable<string> Include = null
            )
        {
            try
            {
                var query = BuildDbSetQueryDynamic(typeEntity, WhereSQL, Selects, OrderBy, Top0, Include);

                // ToListAsync is generic, so reflection closes it over typeEntity. As a static
                // method it ignores the Invoke target; query goes in as its first argument and a
                // Task of List<T> comes back.
                object firstQuery = typeof(EntityFrameworkQueryableExtensions).GetMethod("ToListAsync").MakeGenericMethod(typeEntity).Invoke(query, new Object[] { query, default(System.Threading.CancellationToken) });
                // Awaiting through dynamic unwraps the Task whatever its T, and List<T> implements
                // IList.
                IList resultQuery = await (dynamic)firstQuery;
                return resultQuery;
            }
            catch (Exception ex)
            {
                // A failure in building or in running the query surfaces as this one exception,
                // with the cause kept as InnerException.
                throw new Exception("Error creando y enumerando consulta dinamica", ex);
            }
        }
    }
}
