/*
 * Derived models get a one-shot disposal path: Dispose runs the overridable CleanUp hook at most
 * once, then suppresses finalization.
 */
using System;
using ERP.Domain.Services;

namespace ERP.Domain
{
    public abstract class BaseDrCorrModel : IDisposable
    {
        private bool _disposedValue;
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                    CleanUp();

                // Set even when disposing is false, so later Dispose calls skip CleanUp.
                _disposedValue = true;
            }
        }
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        public virtual void CleanUp() { }
    }
}
