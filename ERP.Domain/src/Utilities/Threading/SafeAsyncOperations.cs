using System.Collections.Concurrent;
using System.Threading;

namespace ERP.Domain.Utilities.Threading
{
    /// <summary>
    /// Background operations grouped by name, so that a screen can stop all of a group at once
    /// (an export the user gives up). A group cancelled starts afresh on its next operation.
    /// </summary>
    public static class SafeAsyncOperations
    {
        private static readonly ConcurrentDictionary<string, CancellationTokenSource> _groups = new ConcurrentDictionary<string, CancellationTokenSource>();

        public static CancellationToken GetToken(string groupName) =>
            _groups.GetOrAdd(groupName, _ => new CancellationTokenSource()).Token;

        public static void CancelGroup(string groupName)
        {
            if (groupName != null && _groups.TryRemove(groupName, out var source))
                source.Cancel();
        }
    }
}
