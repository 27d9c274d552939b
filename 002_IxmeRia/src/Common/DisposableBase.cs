using System;

namespace IxmeRia.Common
{
    /// <summary>
    /// Disposes once: managed resources first, then unmanaged ones. IsDisposed turns true only
    /// after both, so the overrides can still use the object while they run.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class DisposableBase : IDisposable
    {
        private bool _isDisposed;

        public void Dispose()
        {
            Dispose(true);
        }

        public bool IsDisposed
        {
            get { return _isDisposed; }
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
