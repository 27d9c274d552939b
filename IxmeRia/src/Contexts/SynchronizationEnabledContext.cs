using System.ComponentModel;

namespace IxmeRia.Contexts
{
    /// <summary>
    /// Adds the lock shared by the objects using this context, and the AsyncOperation their
    /// events are raised through.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class SynchronizationEnabledContext : BaseContext
    {
        private readonly object _syncRoot = new object();
        private AsyncOperation _asyncOperation;

        internal object SyncRoot
        {
            get { return _syncRoot; }
        }

        internal virtual AsyncOperation AsyncOperation
        {
            get { return _asyncOperation; }
            set { _asyncOperation = value; }
        }
    }
}
