using System;
using System.Threading;

namespace Fennetix.Common.Core.Extensions
{
    public static class SynchronizationContextExtensions
    {
        /// <summary>
        /// Runs the action on the context's thread: at once when already there (or without a
        /// context), else posted to it.
        /// </summary>
        public static void InvokeIfRequired(this SynchronizationContext context, Action action)
        {
            if (context == null || context == SynchronizationContext.Current)
            {
                action();
                return;
            }
            context.Post(_ => action(), null);
        }
    }
}
