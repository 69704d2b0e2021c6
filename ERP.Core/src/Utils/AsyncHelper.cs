/*
 * Blocks the caller until an async delegate finishes; the delegate starts on the thread-pool
 * scheduler, so its awaits don't resume on the caller's synchronization context.
 */
using System;
using System.Threading.Tasks;
using System.Threading;
namespace ERP.Core.Utils
{
    public static class AsyncHelper
    {
        private static readonly TaskFactory _taskFactory = new(CancellationToken.None, TaskCreationOptions.None, TaskContinuationOptions.None, TaskScheduler.Default);
        /// <summary>
        /// Unwrap gives the inner task from StartNew, and GetResult rethrows its exception directly
        /// instead of as an AggregateException.
        /// </summary>
        public static TResult RunSync<TResult>(Func<Task<TResult>> func) =>_taskFactory.StartNew(func).Unwrap().GetAwaiter().GetResult();
        public static void RunSync(Func<Task> func) => _taskFactory.StartNew(func).Unwrap().GetAwaiter().GetResult();
    }
}
