using System;
using System.Threading.Tasks;

namespace DynaConnect
{
    /// <summary>
    /// Runs an asynchronous call to its end from synchronous code (property getters, save paths),
    /// on the thread pool so a caller holding a UI context cannot deadlock it.
    /// </summary>
    public static class AsyncHelpers
    {
        public static void RunSync(Func<Task> task) =>
            Task.Run(task).GetAwaiter().GetResult();

        public static T RunSync<T>(Func<Task<T>> task) =>
            Task.Run(task).GetAwaiter().GetResult();
    }
}
