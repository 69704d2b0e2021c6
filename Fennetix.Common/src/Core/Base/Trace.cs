namespace Fennetix.Common.Core.Base
{
    public interface ITracer
    {
        void WDebug(string message);
    }

    /// <summary>
    /// The trace sink of the application; by default it writes to the debug listeners.
    /// </summary>
    public static class Trace
    {
        public static ITracer Tracer { get; } = new DebugTracer();

        private class DebugTracer : ITracer
        {
            public void WDebug(string message)
            {
                System.Diagnostics.Debug.WriteLine(message);
            }
        }
    }
}
