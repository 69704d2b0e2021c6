/*
 * IPrintSocket for desktop, where every operation does nothing. Both Write overloads discard their
 * data. FlushSocket and WriteAsync return tasks that complete without sending anything. Disposal
 * only sets a flag.
 */
using Fennetix.Common.Core;
using System;
using System.Threading.Tasks;

namespace Fennetix.Common.Desktop
{
    public class PrintSocketWindowsDesktop : IPrintSocket
    {        
        public PrintSocketWindowsDesktop()
        {
           
        }       

        public Task FlushSocket()
        {
            // Returns a completed task; there is nothing to flush.
            return Task.FromResult(0);
        }

        public void Write(string data)
        {
            
        }

        public void Write(byte[] data)
        {
            
        }

        public Task WriteAsync(string data)
        {
            // StartNew queues an empty delegate on the default scheduler, so this task finishes
            // asynchronously. FlushSocket's task, by contrast, is already complete when returned.
            return Task.Factory.StartNew(() => {});
        }

        public Task WriteAsync(byte[] data)
        {
            return Task.Factory.StartNew(() => { });
        }

        #region IDisposable Support
        /// <summary>
        /// Becomes true on the first Dispose call and stays true afterwards.
        /// </summary>
        private bool disposedValue = false; // Para detectar llamadas redundantes

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                
            }
            disposedValue = true;
        }       

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
