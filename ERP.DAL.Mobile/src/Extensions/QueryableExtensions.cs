using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace ERP.DAL.Mobile.Extensions
{
    public static class QueryableExtensions
    {

        /// <summary>
        /// Convierte a List el resultado de un query, de forma síncrona si el query se evalúa en memoria.
        /// </summary>
        /// <typeparam name="TSource"></typeparam>
        /// <param name="source"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public static async Task<List<TSource>> ToListAsync<TSource> (
            this IQueryable<TSource> source, CancellationToken cancellationToken = default )
        {           
            // Results already in memory, such as those from QueryFromSqlRaw, are listed
            // synchronously and the cancellation token is ignored.
            if ( source is EnumerableQuery )
                return source.ToList();

            var list = new List<TSource>();
            // Any other source has to implement IAsyncEnumerable, or AsAsyncEnumerable throws.
            await foreach ( var entity in source.AsAsyncEnumerable().WithCancellation( cancellationToken ) )
                list.Add( entity );

            return list;

        }

        public static IAsyncEnumerable<TSource> AsAsyncEnumerable<TSource> ( this IQueryable<TSource> source )
        {
            if ( source is IAsyncEnumerable<TSource> enumerable )
                return enumerable;
            // Fails fast rather than falling back to synchronous enumeration, so a provider that
            // is not async is reported instead of silently blocking.
            throw new InvalidOperationException( $"IQueryableNotAsync: {typeof(TSource)}" );
        }

        /// <summary>
        /// Convertir a List<TEntity> una entidad que provienen de un query.
        /// </summary>
        /// <typeparam name="TEntity">Entidad de la aplicación.</typeparam>
        /// <param name="query">Query de la base de datos.</param>
        /// <returns>List de Entidades <see cref="TEntity"/></returns>
        public static Task<List<TEntity>> ToListSQLiteAsync<TEntity>(this IQueryable<TEntity> query,
            CancellationToken cancellationToken = default)
            where TEntity : new()
        {
            // Enumerates synchronously on the calling thread; the task is already complete when
            // returned, and the token is never observed.
            return Task.FromResult(query.ToList());
                
        }
    }
}
