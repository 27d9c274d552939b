using System;

namespace IxmeRia.Common
{
    /// <summary>
    /// Disposes once: managed resources first, then unmanaged ones. The object counts as disposed
    /// only after both, so the overrides can still use it while they run.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class DisposableBase : IDisposable
    {
        private bool _isDisposed;

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_isDisposed)
            {
                return;
            }

            if (disposing)
            {
                DisposeManagedResources();
            }
            DisposeUnmanagedResources();
            _isDisposed = true;
        }

        protected virtual void DisposeManagedResources()
        {
        }

        protected virtual void DisposeUnmanagedResources()
        {
        }

        protected void EnsureNotDisposed()
        {
            if (_isDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }
        }
    }
}
