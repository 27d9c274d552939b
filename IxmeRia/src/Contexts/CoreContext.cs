namespace IxmeRia.Contexts
{
    /// <summary>
    /// The core's own context: the box library core, and the AsyncOperation created with the core,
    /// which disposing ends.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    internal class CoreContext : SynchronizationEnabledContext
    {
        private SMBridge.SBILBridge.Core _sbilCore;

        internal SMBridge.SBILBridge.Core SBILCore
        {
            get { return _sbilCore; }
            set { _sbilCore = value; }
        }

        public override void Dispose()
        {
            lock (SyncRoot)
            {
                if (AsyncOperation != null)
                {
                    AsyncOperation.OperationCompleted();
                    AsyncOperation = null;
                }
            }
            base.Dispose();
        }
    }
}
