// Stand-in for the BulkSaveChanges extensions of Z.EntityFramework.Extensions, which NuGet does not serve here: it saves the tracked changes through EF Core's state manager.
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore.ChangeTracking.Internal;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Z.BulkOperations;

namespace Microsoft.EntityFrameworkCore
{
    /// <summary>
    /// Saves every tracked change of a context and accepts it. The save goes to the context's state
    /// manager, as DbContext's own SaveChanges does, and never to the context's SaveChanges: a
    /// context whose SaveChanges override calls back into a bulk save would otherwise never return.
    /// </summary>
    public static class DbContextExtensions
    {
        public static void BulkSaveChanges(this DbContext context, Action<BulkOperation> options)
        {
            var operation = Configure(options);
            var previousTimeout = context.Database.GetCommandTimeout();
            if (operation.BatchTimeout > 0)
                context.Database.SetCommandTimeout(operation.BatchTimeout);
            try
            {
                context.ChangeTracker.DetectChanges();
                context.GetService<IStateManager>().SaveChanges(true);
            }
            finally
            {
                context.Database.SetCommandTimeout(previousTimeout);
            }
        }

        public static async Task BulkSaveChangesAsync(this DbContext context, Action<BulkOperation> options, CancellationToken cancellationToken = default)
        {
            var operation = Configure(options);
            var previousTimeout = context.Database.GetCommandTimeout();
            if (operation.BatchTimeout > 0)
                context.Database.SetCommandTimeout(operation.BatchTimeout);
            try
            {
                context.ChangeTracker.DetectChanges();
                await context.GetService<IStateManager>().SaveChangesAsync(true, cancellationToken);
            }
            finally
            {
                context.Database.SetCommandTimeout(previousTimeout);
            }
        }

        private static BulkOperation Configure(Action<BulkOperation> options)
        {
            var operation = new BulkOperation();
            options?.Invoke(operation);
            return operation;
        }
    }
}
