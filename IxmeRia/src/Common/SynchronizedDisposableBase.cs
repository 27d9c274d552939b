namespace IxmeRia.Common
{
    /// <summary>
    /// Disposal runs under a lock of its own, so two threads disposing at once dispose once.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class SynchronizedDisposableBase : DisposableBase
    {
        private readonly object _disposeSyncRoot = new object();

        protected override void Dispose(bool disposing)
        {
            lock (_disposeSyncRoot)
            {
                base.Dispose(disposing);
            }
        }
    }
}
